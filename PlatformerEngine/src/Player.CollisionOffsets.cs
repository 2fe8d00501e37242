/*
 * Works out where the player's box should sit once it overlaps level geometry. Each helper places
 * three probe points along one edge of the box, using inOrigin as half its width and height. It
 * then steps those points one unit at a time away from the geometry until none of them collide.
 * Finally it converts the edge coordinate back into a centre coordinate. The file also holds small
 * state queries and forced state changes that other objects can call.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using LevelLibrary;
using GameLibraries;

namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {
        public bool GrabbingPlayer()
        {
            // Returns true while the player is in the grab state and also when the grab state was
            // the previous state.
            if (currentPlayerState == PlayerState.playergrab || previousPlayerState == PlayerState.playergrab)
            {
                return true;
            }

            else return false;
        }

        public bool PlayerIsIdle()
        {
            if (currentPlayerState == PlayerState.idle)
            {
                return true;
            }

            else return false;
        }

        //use in conjunction with methods in enemy classes
        public void ChangeToBounce()
        {
            // The state change is skipped while m_CurrentContinue is negative.
            if (m_CurrentContinue >= 0)
            {
                this.ChangeState(PlayerState.bounce);
            }
        }

        public void ChangeToIdle()
        {
            if (m_CurrentContinue >= 0)
            {
                this.ChangeState(PlayerState.idle);
                // Clearing the flag here keeps GetPlayerInAir consistent with the idle state.
                this.playerInAir = false;
            }
        }

        public bool GetPlayerInAir
        {
            get
            {
                return this.playerInAir;
            }
        }

        //Find distance from left of ledge to edge of actual clifff/wall rather than use calculated
        //value
        private float GetNewXFromRightLedge(List<Geom> inGeomList, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // The probes start on the box's right edge, at its bottom, middle and top.
            Vector2 tempBottomOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y + inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y);
            Vector2 tempTopOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y - inOrigin.Y);

            for (int i = 0; i < inGeomList.Count; i++)
            {
                // Only geoms whose CollisionCategories text matches one of the three tile category
                // strings can push the probes.
                if (inGeomList.ElementAt(i).CollisionCategories.ToString() == tileCat || inGeomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || inGeomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                {
                    // The probes are shared across the loop, so each matching geom pushes further
                    // left from wherever the earlier ones left them. An earlier geom is not
                    // checked again after a later one moves the probes.
                    while ((inGeomList.ElementAt(i).Collide(tempBottomOrigin)) || (inGeomList.ElementAt(i).Collide(tempMidOrigin)) || (inGeomList.ElementAt(i).Collide(tempTopOrigin)))
                    {
                        tempBottomOrigin.X -= 1;
                        tempMidOrigin.X -= 1;
                        tempTopOrigin.X -= 1;
                    }
                }
            }
            // This turns the edge back into a centre X and adds 20. For example, with position X
            // 100 and origin X 16, the probes start at 116. A tile covering X 110 and above stops
            // them at 109, so the result is 109 - 16 + 20 = 113.
            return tempBottomOrigin.X - inOrigin.X + 20;
        }

        private float GetNewXFromLeftLedge(List<Geom> inGeomList, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // This mirrors GetNewXFromRightLedge: the probes start on the left edge, move right,
            // and 20 is subtracted at the end.
            Vector2 tempBottomOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y + inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y);
            Vector2 tempTopOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y - inOrigin.Y);

            for (int i = 0; i < inGeomList.Count; i++)
            {
                if (inGeomList.ElementAt(i).CollisionCategories.ToString() == tileCat || inGeomList.ElementAt(i).CollisionCategories.ToString() == crumblingTileCat || inGeomList.ElementAt(i).CollisionCategories.ToString() == disappearingTileCat)
                {
                    while ((inGeomList.ElementAt(i).Collide(tempBottomOrigin)) || (inGeomList.ElementAt(i).Collide(tempMidOrigin)) || (inGeomList.ElementAt(i).Collide(tempTopOrigin)))
                    {
                        tempBottomOrigin.X += 1;
                        tempMidOrigin.X += 1;
                        tempTopOrigin.X += 1;
                    }
                }
            }
            return tempBottomOrigin.X + inOrigin.X - 20;
        }

        private float GetNewYFromFloorFromLedge(Geom inCollidedGeom, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // These probes sit 10 units above the position across the full width, not on an edge
            // of the box. They move toward smaller Y while any of them is inside the geom.
            Vector2 tempLeftOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y - 10);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X, inOriginalPosition.Y - 10);
            Vector2 tempRightOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y - 10);

            while ((inCollidedGeom.Collide(tempLeftOrigin)) || (inCollidedGeom.Collide(tempMidOrigin)) || (inCollidedGeom.Collide(tempRightOrigin)))
            {
                tempLeftOrigin.Y -= 1;
                tempMidOrigin.Y -= 1;
                tempRightOrigin.Y -= 1;
            }
            // Subtracting inOrigin.Y from the free probe row gives the new centre Y.
            return tempLeftOrigin.Y - inOrigin.Y;

        }

        private float GetNewYFromFloor(Geom inCollidedGeom, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // The probes start on the bottom edge. The two side probes are inset 18 units so that
            // a wall touching a corner does not lift the player.
            Vector2 tempLeftOrigin = new Vector2(inOriginalPosition.X - inOrigin.X + 18, inOriginalPosition.Y + inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X, inOriginalPosition.Y + inOrigin.Y);
            Vector2 tempRightOrigin = new Vector2(inOriginalPosition.X + inOrigin.X - 18, inOriginalPosition.Y + inOrigin.Y);

            while ((inCollidedGeom.Collide(tempLeftOrigin)) || (inCollidedGeom.Collide(tempMidOrigin)) || (inCollidedGeom.Collide(tempRightOrigin)))
            {
                tempLeftOrigin.Y -= 1;
                tempMidOrigin.Y -= 1;
                tempRightOrigin.Y -= 1;
            }
            // This leaves the bottom edge on the first free row. For example, with position Y 200
            // and origin Y 32, the bottom edge is at 232. A floor reaching up to 225 stops the
            // probes at 224, so the result is 224 - 32 = 192.
            return tempLeftOrigin.Y - inOrigin.Y;

        }



        private float GetNewYFromTop(Geom inCollidedGeom, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // This is the ceiling version: the probes start on the top edge, with the same 18-unit
            // side inset, and move toward larger Y.
            Vector2 tempLeftOrigin = new Vector2(inOriginalPosition.X - inOrigin.X + 18, inOriginalPosition.Y - inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X, inOriginalPosition.Y - inOrigin.Y);
            Vector2 tempRightOrigin = new Vector2(inOriginalPosition.X + inOrigin.X - 18, inOriginalPosition.Y - inOrigin.Y);

            while ((inCollidedGeom.Collide(tempLeftOrigin)) || (inCollidedGeom.Collide(tempMidOrigin)) || (inCollidedGeom.Collide(tempRightOrigin)))
            {
                tempLeftOrigin.Y += 1;
                tempMidOrigin.Y += 1;
                tempRightOrigin.Y += 1;
            }
            // Adding inOrigin.Y moves from the freed top edge back to the centre.
            return tempLeftOrigin.Y + inOrigin.Y;

        }

        private float GetNewXFromLeft(Geom inCollidedGeom, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // Unlike the ledge version, only the one geom passed in is tested, there is no
            // category filter, and there is no 20-unit adjustment.
            Vector2 tempBottomOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y + inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y);
            Vector2 tempTopOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y - inOrigin.Y);

            while ((inCollidedGeom.Collide(tempBottomOrigin)) || (inCollidedGeom.Collide(tempMidOrigin)) || (inCollidedGeom.Collide(tempTopOrigin)))
            {
                tempBottomOrigin.X += 1;
                tempMidOrigin.X += 1;
                tempTopOrigin.X += 1;
            }
            // This adds half the width so that the left edge rests on the first column clear of
            // the geom.
            return tempBottomOrigin.X + inOrigin.X;


        }

        private float GetNewXFromRight(Geom inCollidedGeom, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // The probes start on the right edge at the bottom, middle and top, and step toward
            // smaller X.
            Vector2 tempBottomOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y + inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y);
            Vector2 tempTopOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y - inOrigin.Y);

            while ((inCollidedGeom.Collide(tempBottomOrigin)) || (inCollidedGeom.Collide(tempMidOrigin)) || (inCollidedGeom.Collide(tempTopOrigin)))
            {
                tempBottomOrigin.X -= 1;
                tempMidOrigin.X -= 1;
                tempTopOrigin.X -= 1;
            }
            // This subtracts half the width so that the right edge rests on the first column clear
            // of the geom.
            return tempBottomOrigin.X - inOrigin.X;
        }

        private float GetNewOffsetFromLedge(Geom inCollidedGeom, Vector2 inOriginalPosition, Vector2 inOrigin)
        {
            // This works the same way as GetNewYFromTop, except the side probes sit exactly on the
            // box's left and right edges with no 18-unit inset.
            Vector2 tempLeftOrigin = new Vector2(inOriginalPosition.X - inOrigin.X, inOriginalPosition.Y - inOrigin.Y);
            Vector2 tempMidOrigin = new Vector2(inOriginalPosition.X, inOriginalPosition.Y - inOrigin.Y);
            Vector2 tempRightOrigin = new Vector2(inOriginalPosition.X + inOrigin.X, inOriginalPosition.Y - inOrigin.Y);

            while ((inCollidedGeom.Collide(tempLeftOrigin)) || (inCollidedGeom.Collide(tempMidOrigin)) || (inCollidedGeom.Collide(tempRightOrigin)))
            {
                tempLeftOrigin.Y += 1;
                tempMidOrigin.Y += 1;
                tempRightOrigin.Y += 1;
            }
            // The result is the centre Y that puts the top edge just below the geom.
            return tempLeftOrigin.Y + inOrigin.Y;

        }
    }
}
