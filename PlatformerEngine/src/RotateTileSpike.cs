/*
 * Groups up to four child spikes around one tile and lays them out as if the tile were turned
 * toward one of four directions. AddSpike fills numbered slots and marks them in m_ListOfBools.
 * Every other method touches only marked slots, so empty slots are skipped. Move and MoveTo pass
 * the same shift on to each child, InitSpikes sets the starting angle and collision box per slot,
 * and HandleRotate applies the angle, nudge and box for m_CurrentDirection.
 */
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace PlatformerEngine
{
    class RotateTileSpike : Obstacles
    {
        protected float m_Speed = .1f;
        protected int m_DelayChangeTime = 1000;

        protected DIRECTION m_CurrentDirection;
        protected bool m_Triggered = true;
        /// <summary>
        /// The array's runtime type is TurnSpikes[]. Storing any other Obstacles subtype through
        /// AddSpike throws ArrayTypeMismatchException.
        /// </summary>
        protected Obstacles[] m_SpikeKids = new TurnSpikes[4];
        protected float m_CurrentTime;
        /// <summary>
        /// Slot i is used only when entry i is true. AddSpike sets the entries and nothing here
        /// clears them.
        /// </summary>
        protected bool[] m_ListOfBools = new bool[4];
        protected bool m_IsActivated;

        #region Move
        public override void Move(Vector2 inHowMuchToMove)
        {
            base.Move(inHowMuchToMove);

            // Each filled slot moves by the same amount as the parent, in slot order, so the group
            // stays together.
            if (m_ListOfBools[0])
            {
                m_SpikeKids[0].Move(inHowMuchToMove);
            }
            if (m_ListOfBools[1])
            {
                m_SpikeKids[1].Move(inHowMuchToMove);
            }
            if (m_ListOfBools[2])
            {
                m_SpikeKids[2].Move(inHowMuchToMove);
            }
            if (m_ListOfBools[3])
            {
                m_SpikeKids[3].Move(inHowMuchToMove);
            }

        }

        public override void MoveTo(Vector2 inNewPoint, Vector2 inPosition)
        {
            base.MoveTo(inNewPoint, inPosition);

            if (m_ListOfBools[0])
            {
                m_SpikeKids[0].MoveTo(inNewPoint, inPosition);
            }
            if (m_ListOfBools[1])
            {
                m_SpikeKids[1].MoveTo(inNewPoint, inPosition);
            }
            if (m_ListOfBools[2])
            {
                m_SpikeKids[2].MoveTo(inNewPoint, inPosition);
            }
            if (m_ListOfBools[3])
            {
                m_SpikeKids[3].MoveTo(inNewPoint, inPosition);
            }
        }
        #endregion
        /// <summary>
        /// inSpeed is truncated into m_DelayChangeTime, so 1500.9 becomes 1500. m_Speed keeps its
        /// 0.1 default.
        /// </summary>
        public RotateTileSpike(Game inGame, ref Camera inCamera, Vector2 inWPosition, Rectangle inWRectangle, ref PhysicsSimulator inPhysicsSimulator, Point inGridLengths, Vector2 inGridSize, Vector2 inTexturePosition, Texture2D inSpriteTextureP1, Texture2D inSpriteTextureP2, float inSpeed)
            : base(inGame, ref inCamera, inWPosition, inWRectangle, ref inPhysicsSimulator, inGridLengths, inGridSize, inTexturePosition, inSpriteTextureP1, inSpriteTextureP2)
        {
            m_DelayChangeTime = (int)inSpeed;
        }

        public override void Activate()
        {
            m_IsActivated = true;
        }

        public override void Deactivate()
        {
            m_IsActivated = false;
        }

        /// <summary>
        /// Each direction turns every slot by a further 90. Slot i gets angle ((i + d) × 90) mod
        /// 360, with d = 0 for UP, 1 for RIGHT, 2 for DOWN and 3 for LEFT; RIGHT, for example,
        /// gives slot 2 the angle 270. The nudge and box depend only on the angle: 0 uses
        /// MoveTemp(1,-1) and a 10×6 box at (0,-8); 90 uses (1,1) and 6×10 at (8,0); 180 uses
        /// (-1,1) and 10×6 at (0,8); 270 uses (-1,-1) and 6×10 at (-8,0).
        /// </summary>
        public void HandleRotate()
        {

            if (m_CurrentDirection == DIRECTION.UP)
            {
                if (m_ListOfBools[0])
                {
                    m_SpikeKids[0].OBM.SetRotate(0);
                    m_SpikeKids[0].MoveTemp(new Vector2(1, -1));
                    // Unlike InitSpikes, the box sits 8 units from the centre rather than 4, and
                    // the spike is also nudged one unit diagonally by MoveTemp.
                    m_SpikeKids[0].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, -8));
                }
                if (m_ListOfBools[1])
                {
                    m_SpikeKids[1].OBM.SetRotate(90);
                    m_SpikeKids[1].MoveTemp(new Vector2(1, 1));
                    m_SpikeKids[1].ChangeBoxSize(new Vector2(6, 10), new Vector2(8, 0));
                }
                if (m_ListOfBools[2])
                {
                    m_SpikeKids[2].OBM.SetRotate(180);
                    m_SpikeKids[2].MoveTemp(new Vector2(-1, 1));
                    m_SpikeKids[2].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, 8));
                }
                if (m_ListOfBools[3])
                {
                    m_SpikeKids[3].OBM.SetRotate(270);
                    m_SpikeKids[3].MoveTemp(new Vector2(-1, -1));
                    m_SpikeKids[3].ChangeBoxSize(new Vector2(6, 10), new Vector2(-8, 0));
                }


                return;
            }
            else if (m_CurrentDirection == DIRECTION.RIGHT)
            {
                if (m_ListOfBools[0])
                {
                    m_SpikeKids[0].OBM.SetRotate(90);
                    m_SpikeKids[0].MoveTemp(new Vector2(1, 1));
                    m_SpikeKids[0].ChangeBoxSize(new Vector2(6, 10), new Vector2(8, 0));
                }
                if (m_ListOfBools[1])
                {
                    m_SpikeKids[1].OBM.SetRotate(180);
                    m_SpikeKids[1].MoveTemp(new Vector2(-1, 1));
                    m_SpikeKids[1].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, 8));
                }
                if (m_ListOfBools[2])
                {
                    m_SpikeKids[2].OBM.SetRotate(270);
                    m_SpikeKids[2].MoveTemp(new Vector2(-1, -1));
                    m_SpikeKids[2].ChangeBoxSize(new Vector2(6, 10), new Vector2(-8, 0));   
                }
                if (m_ListOfBools[3])
                {
                    m_SpikeKids[3].OBM.SetRotate(0);
                    m_SpikeKids[3].MoveTemp(new Vector2(1, -1));
                    m_SpikeKids[3].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, -8));
                }
                return;
            }
            else if (m_CurrentDirection == DIRECTION.DOWN)
            {
                if (m_ListOfBools[0])
                {
                    m_SpikeKids[0].OBM.SetRotate(180);
                    m_SpikeKids[0].MoveTemp(new Vector2(-1, 1));
                    m_SpikeKids[0].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, 8));
                }
                if (m_ListOfBools[1])
                {
                    m_SpikeKids[1].OBM.SetRotate(270);
                    m_SpikeKids[1].MoveTemp(new Vector2(-1, -1));
                    m_SpikeKids[1].ChangeBoxSize(new Vector2(6, 10), new Vector2(-8, 0));
                }
                if (m_ListOfBools[2])
                {
                    m_SpikeKids[2].OBM.SetRotate(0);
                    m_SpikeKids[2].MoveTemp(new Vector2(1, -1));
                    m_SpikeKids[2].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, -8));
                }
                if (m_ListOfBools[3])
                {
                    m_SpikeKids[3].OBM.SetRotate(90);
                    m_SpikeKids[3].MoveTemp(new Vector2(1, 1));
                    m_SpikeKids[3].ChangeBoxSize(new Vector2(6, 10), new Vector2(8, 0));
                }

                return;
            }
            else if (m_CurrentDirection == DIRECTION.LEFT)
            {
                // The LEFT branch ends without return. A direction value that matches none of the
                // four branches changes nothing.
                if (m_ListOfBools[0])
                {
                    m_SpikeKids[0].OBM.SetRotate(270);
                    m_SpikeKids[0].MoveTemp(new Vector2(-1, -1));
                    m_SpikeKids[0].ChangeBoxSize(new Vector2(6, 10), new Vector2(-8, 0));
                }
                if (m_ListOfBools[1])
                {
                    m_SpikeKids[1].OBM.SetRotate(0);
                    m_SpikeKids[1].MoveTemp(new Vector2(1, -1));
                    m_SpikeKids[1].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, -8));
                }
                if (m_ListOfBools[2])
                {
                    m_SpikeKids[2].OBM.SetRotate(90);
                    m_SpikeKids[2].MoveTemp(new Vector2(1, 1));
                    m_SpikeKids[2].ChangeBoxSize(new Vector2(6, 10), new Vector2(8, 0));
                }
                if (m_ListOfBools[3])
                {
                    m_SpikeKids[3].OBM.SetRotate(180);
                    m_SpikeKids[3].MoveTemp(new Vector2(-1, 1));
                    m_SpikeKids[3].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, 8));
                }
            }

        }

        public override bool Update(GameTime gameTime)
        {
            m_OBM.Update(gameTime);
            // Builds up each frame's elapsed milliseconds. Nothing here resets it.
            m_CurrentTime += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            m_RenderPosition = m_WorldPosition - m_Camera.Offset;
            m_Body.Position = m_RenderPosition;
            // Tests visibility against m_WorldRectangle as stored; this Update doesn't recentre
            // it.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            return false;

        }

        /// <summary>
        /// index must be 0 to 3, or an IndexOutOfRangeException is thrown. Adding to a filled slot
        /// replaces the spike already there.
        /// </summary>
        public void AddSpike(Obstacles inDoor, int index)
        {
            m_SpikeKids[index] = inDoor;
            m_ListOfBools[index] = true;
        }





        /// <summary>
        /// Sets the starting layout, with slot i at angle i × 90. The box shapes match
        /// HandleRotate, but the offsets are 4 instead of 8 and there is no MoveTemp nudge. Call
        /// this after the spikes are added, since empty slots are skipped.
        /// </summary>
        public void InitSpikes()
        {
            if (m_ListOfBools[0])
            {
                m_SpikeKids[0].OBM.SetRotate(0);
                m_SpikeKids[0].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, -4));
            }
            if (m_ListOfBools[1])
            {
                m_SpikeKids[1].OBM.SetRotate(90);
                m_SpikeKids[1].ChangeBoxSize(new Vector2(6, 10), new Vector2(4, 0));
            }
            if (m_ListOfBools[2])
            {
                m_SpikeKids[2].OBM.SetRotate(180);
                m_SpikeKids[2].ChangeBoxSize(new Vector2(10, 6), new Vector2(0, 4));
            }
            if (m_ListOfBools[3])
            {
                m_SpikeKids[3].OBM.SetRotate(270);
                m_SpikeKids[3].ChangeBoxSize(new Vector2(6, 10), new Vector2(-4, 0));
            }
        }



    }
}
