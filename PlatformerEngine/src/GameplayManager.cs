#region File Description
//-----------------------------------------------------------------------------
// GameplayManager.cs
// Purpose: Manage gameplay between special stages and Normal descending level stage
//-----------------------------------------------------------------------------
#endregion

namespace PlatformerEngine
{
    /// <summary>
    /// Holds the current gameplay state; the constructor starts it at DESCENDING and nothing in
    /// this class assigns it afterwards.
    /// </summary>
    class GameplayManager
    {
        private GamePlayStates m_CurrentGamePlayStates;

        /// <summary>
        /// Read-only: callers can inspect the state but this class offers no setter.
        /// </summary>
        public GamePlayStates CurrentGamePlayState
        {
            get { return m_CurrentGamePlayStates; }
        }

        public GameplayManager()
        {
            m_CurrentGamePlayStates = GamePlayStates.DESCENDING;
        }
    }
}
