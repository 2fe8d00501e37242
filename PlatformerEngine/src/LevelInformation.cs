/*
 * Holds one act's saved results as a serializable value type: score, animals collected, timings
 * and unlock state, alongside the per-act maximums and the world/act indices that name its save
 * file.
 */
using System;

namespace PlatformerEngine
{
    [Serializable]
    public struct LevelInformation
    {
        public int m_TimeFinished;

        // Reward
        public int m_Score;
        public int m_AnimalsCollected;

        // Completion Status
        public int m_WorldIndex;
        public int m_ActIndex;

        // Max allowed in the act
        public int m_ScoreMax;
        public int m_AnimalsMax;

        public double m_TimeTakenToFinish;
        public double m_TimeTakenToEscape;

        // Unlocked Status
        public bool m_IsUnlocked;

        public bool m_HasPlayerNeverBeenHit;

        public string m_FileName;

        public LevelInformation(int inTimeFinished, int inScore, int inAnimalsCollected, int inWorldIndex, int inActIndex, bool inIsUnlocked, int inMaxAnimals, int inMaxScore, double inTimeTakenToFinish, double inTimeTakenToEscape)
        {
            m_TimeFinished = inTimeFinished;

            // Reward
            m_Score = inScore;
            m_AnimalsCollected = inAnimalsCollected;

            // Max allowed in the act
            m_ScoreMax = inMaxScore;
            m_AnimalsMax = inMaxAnimals;

            // Completion Status
            m_WorldIndex = inWorldIndex;
            m_ActIndex = inActIndex;

            m_IsUnlocked = inIsUnlocked;

            // Built from the indices, e.g. world 2, act 3 gives "World2Act3".
            m_FileName = "World" + m_WorldIndex + "Act" + m_ActIndex;

            m_TimeTakenToFinish = inTimeTakenToFinish;
            m_TimeTakenToEscape = inTimeTakenToEscape;

            // Every record starts true because the constructor takes no parameter for it; callers
            // must clear it themselves.
            m_HasPlayerNeverBeenHit = true;
        }
    }
}
