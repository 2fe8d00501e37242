/*
 * CutSceneHelper keeps a static table of CutScene objects keyed by name, plus the name of the one
 * now playing and a copy of its playback state. AddCutScene builds and loads a scene, and
 * CallCutScene starts it and sets the state to PLAYING. While the state is PLAYING, Update and
 * Draw each frame pass work to the current scene, and Update copies that scene's own state back so
 * the helper stops once the scene does. Init must run before Update, because Update reads the
 * keyboard through m_IHandler.
 */
namespace PlatformerEngine
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using GameLibraries;
    using Microsoft.Xna.Framework.Input;

    public enum CutscenePlayerState
	{
		WALK_TO_WALK_RIGHT = 0,
		WALK_TO_RUN_RIGHT,
		RUN_TO_WALK_RIGHT,
		WALK_TO_MIDDLE_WALK_RIGHT,
		WALK_TO_MIDDLE_RUN_RIGHT,
		HIT,
		JUMP,
		STOP,
        SWORD_ATTACK,
        ITEM_USE,
        INTRO,
        ITEM_USE_COMPLETE,
        BOSS_SLAY
	};

    public enum CutsceneAction
    {
        CUTSCENE_BEGIN = 0,
        CUTSCENE_END,
        SHOW_TEXT,
        SHOW_BUBBLE,
        FADEIN,
        FADEOUT,
        MOVE_SCENE_SLOW,
        MOVE_SCENE_FAST,
        MOVE_SCENE_REGULAR,
        PLAYER_ANIMATION,
        SET_TIME,
        MOVE_SCENE_SLOW_BACK,
        FORCE_CLEAR,
        SHIP_MOVE,
        FLOAT_UP_CLAM_BOUNCE,
        CLAM_FALL,
        MOVE_CLAMS,
        INSTRUCTION_DISPLAY,
        BOSS_DEATH_ANIMATION,
        MOVE_SCENES_CUSTOM_VALUE
    };

    public enum CutsceneState
    {
        STOPED = 0,
        PLAYING,
        PAUSED,
    };

    static class CutSceneHelper
    {
        /// <summary>
        /// Mirrors the current scene's state; Update and Draw do nothing unless this is PLAYING.
        /// </summary>
        public static CutsceneState CurentCutsceneState = CutsceneState.STOPED;
        public static Dictionary<string, CutScene> m_CutScenes = new Dictionary<string, CutScene>();
        public static string m_CurrentCutSceneName = "";
        public static Texture2D m_MenuTextureTwo;
        public static IInputHandler m_IHandler; 

        public static bool IsFade()
        {
            return m_CutScenes[m_CurrentCutSceneName].IsFade();
        }

        public static void Init(Game inGame)
        { 
            m_IHandler = (IInputHandler)(inGame.Services.GetService(typeof(IInputHandler)));
            m_MenuTextureTwo = inGame.Content.Load<Texture2D>("menu_element2");
        }

        /// <summary>
        /// Adding a name that already exists replaces that scene with a newly built and loaded one.
        /// </summary>
        public static void AddCutScene(Game inGame, string inCutSceneName)
        {
            m_CutScenes[inCutSceneName] = new CutScene(inGame, inCutSceneName);
            m_CutScenes[inCutSceneName].Load();
        }

        public static void CallCutScene(string inCutSceneName)
        {
            m_CutScenes[inCutSceneName].CallCutScene();
            m_CurrentCutSceneName = inCutSceneName;
            CurentCutsceneState = CutsceneState.PLAYING;
        }

        public static void RemoveCutScene(string inCutSceneName)
        {
            // The key stays in the table with a null value, which Draw's null check allows for; if
            // this was the current scene, the state drops to STOPED so Update and Draw stop using
            // it.
            m_CutScenes[inCutSceneName] = null;
            if (inCutSceneName == m_CurrentCutSceneName)
            {
                CurentCutsceneState = CutsceneState.STOPED;
            }
        }

        public static void StopCurrentScene()
        {
            m_CutScenes[m_CurrentCutSceneName].Stop();
            // Takes the scene's own state after Stop instead of forcing STOPED.
            CurentCutsceneState = m_CutScenes[m_CurrentCutSceneName].CurentCutsceneState;
        }

        public static void Update(GameTime inGameTime)
        {
            if(CurentCutsceneState == CutsceneState.PLAYING)
            {
                // The gamepad checks fire only on the frame Run goes from released to pressed, so
                // holding the button does not stop a scene called up later.
                if (m_IHandler.KeyboardState.WasKeyPressed(Keys.Escape) || m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerOneControlStruct.Run) || m_IHandler.KeyboardState.WasKeyPressed(PlayerControl.PlayerTwoControlStruct.Run) || PlayerControl.WasGamePadKeyPress("Run", true) || PlayerControl.WasGamePadKeyPress("Run", false))
                {
                    // The intro and both ending scenes ignore these keys and keep playing.
                    if (m_CurrentCutSceneName != "CutScene/IntroScene" && m_CurrentCutSceneName != "CutScene/Ending" && m_CurrentCutSceneName != "CutScene/EndingNana")
                    {
                        StopCurrentScene();
                        return;
                    }
                }

                m_CutScenes[m_CurrentCutSceneName].Update(inGameTime);
                // Copying the scene's state back each frame ends the helper's PLAYING state when
                // the scene finishes by itself.
                CurentCutsceneState = m_CutScenes[m_CurrentCutSceneName].CurentCutsceneState;
            }
        }

        public static void Draw(SpriteBatch inSpriteBatch)
        {
            if(CurentCutsceneState == CutsceneState.PLAYING)
            {
                if (m_CutScenes[m_CurrentCutSceneName] != null)
                {
                    m_CutScenes[m_CurrentCutSceneName].Draw(inSpriteBatch);
                }
            }
        }
    }
}
