/*
 * Player partial that defines its state and tuning-value enumerations and its drawing. Draw forces
 * rotation to zero and calls the base draw. It then updates the invincibility flash colour and
 * draws skull markers. Next it picks one player animation, choosing a per-state offset and
 * flipping horizontally when playerDirection is true. It finishes with overlays for fainting and
 * the exclamation mark, then draws the rope projectiles. PlayerTurn reverses the facing and enters
 * the turn state.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using GameLibraries;
using LevelLibrary;

namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {
        /// <summary>
        /// Member names are joined into animation keys, such as "Player" + PlayerState.idle giving
        /// "Playeridle". Renaming a member therefore changes which animation Draw looks up.
        /// </summary>
        public enum PlayerState
        {
            nothing,
            idle,
            walk,
            run,
            brake,
            turn,
            jump,
            wallslide,
            ledge,
            wallrun,
            walljump,
            ledgejump,
            roll,
            rollstart,
            rollend,
            climb,
            tightledge,
            ring,
            death,
            flipup,
            balloonstart,
            balloon,
            balloonend,
            shootrope,
            initiateassist,
            assistledge,
            pull,
            playergrab,
            damage,
            victory,
            door,
            finishgrab,
            doh,
            nice,
            bounce,
            faintend,
            faintstart,
            respawn,
            doorspawn,
            openlock,
            doublejump,
            wallJumpJump,
            wallJump,
            grab,
            bigassistledge,
            faint,
            deathend,
            electrocute,
            electrocutestart,
            electrocutestop
        }

        /// <summary>
        /// Names the player's movement tuning values. NONE comes after all of them.
        /// </summary>
        enum PlayerValue
        {
            playerWalkVelocity,
            playerJumpVelocity,
            playerVelocityToRoll,
            playerWallRunSpeed,
            playerMaxSpeed,
            playerWeight,
            playerFriction,
            playerRopeJump,
            playerAssistJump,
            playerSpringJump,
            playerBubbleJump,
            playerRunJumpVelocity,
            playerJumpVertical,
            playerAcceleration,
            playerTightLedgeMovement,
            playerRingMovement,
            playerWallRunVertSpeed,
            playerWallJumpWeight,
            playerRunJumpWeight,
            playerRunJumpVertVelocity,
            playerWallRunHoriSpeed,
            NONE,
        }

        public override void Draw(GameTime gameTime, SpriteBatch inSpriteBatch)
        {
            // Rotation is reset before the base draw and every animation call below, so the player
            // always renders upright.
            _rectangleBody.Rotation = 0.0f;

            base.Draw(gameTime, inSpriteBatch);

            // While invincible, the colour toggles between half-transparent red and opaque white
            // each time the accumulated timeElapsed passes 0.1. Leaving invincibility restores
            // opaque white.
            if (m_Invincible)
            {
                timeSinceLastUpdate4 += timeElapsed;
                if (timeSinceLastUpdate4 > 0.1f)
                {
                    if (renderColor == Color.White)
                    {
                        // Color.Red is assigned before the alpha is set, because the assignment
                        // replaces all four channels.
                        renderColor = Color.Red;
                        renderColor.A = 128;
                    }
                    else
                    {
                        renderColor.A = 255;
                        renderColor = Color.White;
                    }
                    timeSinceLastUpdate4 = 0.0f;
                }
            }
            else
            {
                renderColor.A = 255;
                renderColor = Color.White;
            }

            // Skulls are drawn only when m_SkullList is non-empty. One skull is drawn at each
            // entry of m_RenderSkullPosition.
            if (m_SkullList.Count > 0)
            {
                for (int i = 0; i < m_RenderSkullPosition.Count; i++)
                {
                    m_AnimationManager.Draw(gameTime, "skull", inSpriteBatch,
                     m_RenderSkullPosition.ElementAt(i), Color.White,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), 0);
                }
            }

            // Ledge jump and flip-up use a raised offset that differs by facing: (14, -36) when
            // flipped and (-28, -36) otherwise.
            if (currentPlayerState == PlayerState.ledgejump ||
                currentPlayerState == PlayerState.flipup)
            {
                if (playerDirection == true)
                {
                    m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                     _rectangleBody.Position + new Vector2(14.0f, -36.0f), renderColor,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
                }
                else
                {
                    m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                     _rectangleBody.Position + new Vector2(-28.0f, -36.0f), renderColor,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
                }
            }
            else if (currentPlayerState == PlayerState.wallJumpJump)
            {
                if (playerDirection == true)
                {
                    m_AnimationManager.Draw(gameTime, "Player" + m_WallJumpState, inSpriteBatch,
                     _rectangleBody.Position + new Vector2(0, -4), renderColor,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
                }
                else
                {
                    m_AnimationManager.Draw(gameTime, "Player" + m_WallJumpState, inSpriteBatch,
                     _rectangleBody.Position + new Vector2(0, -4), renderColor,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
                }
            }
            else if (currentPlayerState == PlayerState.faintstart ||
                     currentPlayerState == PlayerState.faintend)
            {
                if (playerDirection == true)
                {
                    m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                     new Vector2(_rectangleBody.Position.X, _rectangleBody.Position.Y + 14.0f), renderColor,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
                }
                else
                {
                    m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                     new Vector2(_rectangleBody.Position.X, _rectangleBody.Position.Y + 14.0f), renderColor,
                     _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
                }
            }
            else
            {
                // Every state other than wall slide and the balloon states is drawn 4 units up.
                // Climb and death are never flipped, whatever the facing.
                if (currentPlayerState != PlayerState.wallslide &&
                    currentPlayerState != PlayerState.balloon &&
                    currentPlayerState != PlayerState.balloonstart &&
                    currentPlayerState != PlayerState.balloonend)
                {
                    if (playerDirection == true &&
                        currentPlayerState != PlayerState.climb &&
                        currentPlayerState != PlayerState.death)
                    {
                        m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                         _rectangleBody.Position + new Vector2(0, -4), renderColor,
                         _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
                    }
                    else
                    {
                        m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                         _rectangleBody.Position + new Vector2(0, -4), renderColor,
                         _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
                    }
                }
                else if (currentPlayerState == PlayerState.balloon || currentPlayerState == PlayerState.balloonstart ||
                    currentPlayerState == PlayerState.balloonend)
                {
                    if (playerDirection == true)
                    {
                        m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                         _rectangleBody.Position + new Vector2(0, -38), renderColor,
                         _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
                    }
                    else
                    {
                        m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                         _rectangleBody.Position + new Vector2(0, -38), renderColor,
                         _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
                    }
                }
                else
                {
                    if (playerDirection == true &&
                        currentPlayerState != PlayerState.climb &&
                        currentPlayerState != PlayerState.death)
                    {
                        m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                         _rectangleBody.Position + new Vector2(-14.0f, 0.0f), renderColor,
                         _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
                    }
                    else
                    {
                        m_AnimationManager.Draw(gameTime, "Player" + currentPlayerState, inSpriteBatch,
                         _rectangleBody.Position + new Vector2(14.0f, 0.0f), renderColor,
                         _rectangleBody.Rotation, _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.None);
                    }
                }
            }

            // The star loop is drawn over fainting states at the body position, always flipped and
            // untinted.
            if (currentPlayerState == PlayerState.faintstart ||
                currentPlayerState == PlayerState.faintend)
            {
                m_AnimationManager.Draw(gameTime, "starloop", inSpriteBatch,
                     _rectangleBody.Position, Color.White, _rectangleBody.Rotation,
                     _rectangleOrigin, new Vector2(1.0f, 1.0f), SpriteEffects.FlipHorizontally);
            }

            // The exclamation mark sits 42 units up and 28 units to the side, mirrored with the
            // facing, and is not tinted by the flash colour.
            if (m_ExclaimationMark)
            {
                if (!playerDirection)
                {
                    m_AnimationManager.Draw(gameTime, "exclaimationmark", inSpriteBatch,
                     _rectangleBody.Position + new Vector2(-28.0f, -42.0f), Color.White, _rectangleBody.Rotation,
                     _rectangleOrigin, new Vector2(1, 1), SpriteEffects.None);
                }
                else
                {
                    m_AnimationManager.Draw(gameTime, "exclaimationmark", inSpriteBatch,
                     _rectangleBody.Position + new Vector2(28.0f, -42.0f), Color.White, _rectangleBody.Rotation,
                     _rectangleOrigin, new Vector2(1, 1), SpriteEffects.FlipHorizontally);
                }
            }

            // Null entries are skipped. Each projectile draws itself with the player's animation
            // manager.
            for (int i = 0; i < ropeProjectile.Count; i++)
            {
                if (ropeProjectile.ElementAt(i) != null)
                {
                    ropeProjectile.ElementAt(i).Draw(gameTime, inSpriteBatch, m_AnimationManager);
                }   
            }
        }

        /// <summary>
        /// The facing is flipped before the state change, so Draw renders the turn animation with
        /// the new flip.
        /// </summary>
        private void PlayerTurn()
        {
            playerDirection = !playerDirection;
            ChangeState(PlayerState.turn);
        }
    }
}
