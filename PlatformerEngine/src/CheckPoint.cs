/*
 * Runs a level checkpoint. On the first contact during play, it plays a reaction animation and a
 * sound and gives the players new respawn points. It then loops an activated animation until
 * Trigger closes it again. InitCheckPoint builds the spawn points from the object's grid cell, and
 * Move and MoveTo rebuild them. The flag m_IsOpen links the stages: OnCollision sets it, Update
 * reads it to change animations, and Trigger clears it so that a later collision can fire again.
 */
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using GameLibraries;
using Microsoft.Xna.Framework.Input;

namespace PlatformerEngine
{
    class CheckPoint : Obstacles
    {
        #region Declarations
        protected Player m_Player;
        /// <summary>
        /// Each Vector2 sequence goes to AllowAnimation together with its int timing array. The
        /// reaction set plays on the first contact, the activated set while open, and the
        /// deactivated set on Trigger.
        /// </summary>
        protected Vector2[] m_ReactionSequence;
        protected int[] m_ReactionTiming;
        protected Vector2[] m_ActivatedSequence;
        protected int[] m_ActivatedTiming;
        protected Vector2[] m_DeActivatedSequence;
        protected int[] m_DeActivatedTiming;
        /// <summary>
        /// True from the first qualifying collision until Trigger. While it is true, further
        /// collisions do nothing and Update keeps the activated animation running.
        /// </summary>
        protected bool m_IsOpen;
        protected bool m_Empty;
        protected bool m_IsDelaying;
        protected int m_CurrentHitPoint = 5;
        protected int m_CurrentTimeDelay = 1000;
        protected IInputHandler m_IHandler;
        protected SpawnPoint m_SpawnPointPlayerOne;
        protected SpawnPoint m_SpawnPointPlayerTwo;
        #endregion

        #region Method
        /// <summary>
        /// Closes the checkpoint so that the next collision in PLAY mode sets the spawn points
        /// again. The deactivated sequence is started with the same false flag as the reaction.
        /// </summary>
        public override void Trigger()
        {
            m_IsOpen = false;
            AllowAnimation(m_DeActivatedSequence, m_DeActivatedTiming, false);
        }


        /// <summary>
        /// Runs the base move before InitCheckPoint, so the spawn points are rebuilt from
        /// LevelGridPosition as it stands after the move.
        /// </summary>
        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);
            InitCheckPoint();
        }

        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);
            InitCheckPoint();
        }


        /// <summary>
        /// The constructors don't call this. Until Move, MoveTo or a direct call runs it, both
        /// spawn point fields are unset when OnCollision hands them to the players.
        /// </summary>
        public void InitCheckPoint()
        {
            // Player two spawns two grid cells to the right of player one, e.g. grid (10, 4) gives
            // (10, 4) and (12, 4), counted in the whole level.
            m_SpawnPointPlayerOne = new SpawnPoint(LevelGridPosition);
            m_SpawnPointPlayerTwo = new SpawnPoint(LevelGridPosition + new Vector2(2, 0));
        }
        #endregion
        /// <summary>
        /// The two constructors differ only in the base call. This one passes a single texture
        /// position; the next passes a Vector2[,] of positions plus inVectorOffset. Both store the
        /// animation sets, turn on multi-frame mode in m_OBM and start m_Sequence with the flag
        /// true.
        /// </summary>
        public CheckPoint(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming, Vector2[] inRSequence, int[] inRTiming, Vector2[] inASequence, int[] inATiming, Vector2[] inDASequence, int[] inDATiming, Vector2 inVectorOffset) : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {

            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            m_ReactionSequence = inRSequence;
            m_ReactionTiming = inRTiming;
            m_ActivatedSequence = inASequence;
            m_ActivatedTiming = inATiming;
            m_DeActivatedTiming = inDATiming;
            m_DeActivatedSequence = inDASequence;
            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }

        public CheckPoint(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2[,] inTexturePosition, InventoryItem inInventoryItem, ref Player inPlayer, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, Vector2[] inSequence, int[] inTiming, Vector2[] inRSequence, int[] inRTiming, Vector2[] inASequence, int[] inATiming, Vector2[] inDASequence, int[] inDATiming, Vector2 inVectorOffset) : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inVectorOffset, inSpriteTextureP1, inSpriteTextureP2)
        {


            m_Player = inPlayer;
            m_Sequence = inSequence;
            m_SequenceTiming = inTiming;
            m_ReactionSequence = inRSequence;
            m_ReactionTiming = inRTiming;
            m_ActivatedSequence = inASequence;
            m_ActivatedTiming = inATiming;
            m_DeActivatedTiming = inDATiming;
            m_DeActivatedSequence = inDASequence;
            m_OBM.IsMultiFrameAnimationForByFourGridSize = true;
            AllowAnimation(m_Sequence, m_SequenceTiming, true);
            m_IHandler = (IInputHandler)inGame.Services.GetService(typeof(IInputHandler));
        }

        public override bool Update(GameTime gameTime)
        {
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_OBM.Update(gameTime);
            // The physics body sits at the camera-relative render position, so it is rewritten
            // every frame as the camera offset changes.
            m_Body.Position = m_RenderPosition;

            // Once the reaction sequence started by OnCollision reports finished, the activated
            // sequence starts with the flag true and is rewound to frame 0. This test runs again
            // on any later frame where IsAnimationFinished is true.
            if (m_IsOpen && IsAnimationFinished)
            {
                AllowAnimation(m_ActivatedSequence, m_ActivatedTiming, true);
                AnimationIndex = 0;
            }
            return false;
        }
        public override bool OnCollision(Geom geom1, Geom geom2, ContactList contactList)
        {
            // Acts only in PLAY mode and only while closed, so further contact with an open
            // checkpoint doesn't replay the sound or reset the spawn points.
            if (m_GameMode == GameMode.PLAY && !m_IsOpen)
            {
                AllowAnimation(m_ReactionSequence, m_ReactionTiming, false);
                PauseScreen.SoundManager.Play("checkpoint");
                m_Player.CurrentSpawnPoint = m_SpawnPointPlayerOne;
                // Player two gets the spawn point two cells to the right only in a two-player
                // camera setup. Otherwise that player's spawn point is left as it was.
                if (m_Camera.IsTwoPlayer)
                {
                    m_Camera.PlayerTwo.CurrentSpawnPoint = m_SpawnPointPlayerTwo;
                }

                m_IsOpen = true;
            }

            // Returns true in every case, including when the contact was ignored.
            return true;
        }

    }
}
