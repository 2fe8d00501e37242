#region Using Directives
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

using GameLibraries;
using System.Windows.Forms;
using FarseerGames.FarseerPhysics.Collisions;
#endregion

namespace PlatformerEngine
{
    public partial class Player : ScreenObject
    {

        #region Attributes

        
        //newly added values, too lazy to go thru the codes to check rectangle from body,
        float playerWallRunSpeed = 0.17f;
        float playerMaxSpeed = 0.36f;
        float playerWeight = 0.0009f;

        float playerWallRunHoriSpeed = 0.53f;
        float playerFriction = 0.04f;

        Vector2 m_OffsetMoved;
        Vector2 m_PostionBeforeSim;
        
        public List<Vector2> testPoints = new List<Vector2>();
        private List<Vector2> testPoints2 = new List<Vector2>();
        public bool neverBeenHit = true; 

        //inventory class that the player has
        private Inventory m_Inventory;

        //Simple Physics Variables

        //Body and Geomtery of the Rectangle

        private Body _rectangleBody;
        private Geom _rectangleGeom;

        //Orgin and Texture for rectangle

        private Vector2 _rectangleOrigin;
        private Texture2D _rectangleTexture;

        // our various movements
        private PlayerJump m_PlayerJump;
        private PlayerWallJump m_PlayerWallJump;
        private PlayerWalk m_PlayerWalk;
        private PlayerClimb m_PlayerClimb;

        Player.PlayerValue m_CurrentPlayerTweakValue = PlayerValue.playerWeight;

        private int playerNo = 1;
        //tile  Categories

        public int TextureNumber = 1;              //which super duper ultra picture does player decide to play with?

        private string tileCat = "Cat1";
        private string spikesCat = "Cat2";
        private string shootingCat = "Cat3";
        private string fallingCat = "Cat5";

        private string ropeCat = "Cat6";
        private string ropeHeadCat = "Cat7";
        private string ropeBreakCat = "Cat8";

        private string ringCat = "Cat9";
        private string disappearingTileCat = "Cat10";
        private string thinLedgeCat = "Cat11";

        private string pressureSwitchCat = "Cat12";
        private string plugSwitchCat = "Cat13";

        private string doorCat = "Cat14";
        public string gateCat = "Cat15";

        private string crumblingTileCat = "Cat16";
        private string narrowLedgeObjectTileCat = "Cat17";

        private string crushingBGCat = "Cat18";
        private string crushingBlockCat = "Cat19";

        private string springCat = "Cat20";
        private string bearTrapCat = "Cat21";

        private string bubbleCat = "Cat22";
        private string thornCat = "Cat23";

        private string category;
        
        
        //clock time 
        
        private float timeIntervalForBalloon = 3.0f;
        private float timeElapsed;

        //powerups
        private bool isTutorial;
        private bool isSwitch;

        // invincibility
        private float m_InvincibleTime = 1.5f;

        private float m_NoOfFramePerSecond = 1.0f / 15.0f;

        // animation name
        private string animationName;

        // rendering color
        Color renderColor = Color.White;

        // rendering	
        public bool playerInAir = true;
        Player.PlayerState currentPlayerState = PlayerState.balloon;
        Player.PlayerState previousPlayerState = PlayerState.balloon;
        Player.PlayerState m_WallJumpState = PlayerState.roll;

        //GENERAL values
        float playerWalkVelocity = 0.2f;
        float playerWallRunMaxSpeed = 0.15f;
        float playerJumpVelocity = 0.17f;
        float playerRunJumpVelocity = 0.2f;
        float playerVelocityToRoll = 0.2f;
        float playerWallJumpWeight = 0.0014f;
        float playerRunJumpWeight = 0.0013f;
        int playerHealth = 3;
        int ropeCount = 0;

     

        float m_DeathHeight = 480.0f;
        float m_DamageHeight = 352.0f;
        float BeforeDamagePosition;
        
        float deathFallDistance = 480.0f;
        float maxSafeFallDistance = 352.0f;

        Vector2 tempVector = Vector2.Zero;

        float playerRollOffset = 30.0f;
        float playerWallRunDistance = 80.0f;
        float playerJumpWallRunDistance = 80.0f;
        float playerRollDistance = 224.0f;

        Vector2 oldPlayerPositionBeforeChange = Vector2.Zero;

        int m_CurrentContinue = 0;

        Vector2 animationLedgeOffset = new Vector2(16.0f, 20.0f);
        Vector2 animationLJumpOffsetStart = new Vector2(-0.0f, -40.0f);
        float animationLJumpOffsetStartY = 40.0f;
        float animationLJumpOffsetStartXLeft = 28.0f;
        float animationLJumpOffsetStartXRight = 12.0f;
        Vector2 animationLJumpOrigin = new Vector2(41.0f, 45.0f);
        Vector2 animationLJumpOffsetEnd = new Vector2(20.0f, 0.0f);
        Vector2 animationLJumpPos = Vector2.Zero;
        float timeSinceLastUpdate;
        int animationLJumpGeom = -1;

        bool m_ThrownRope;
        private List<RopeProjectile> ropeProjectile;

        Vector2 ropePosition;

        bool playerDirection;
        bool oldPlayerDirection;

        bool m_IsAssist;
      
        //newly added for the object and platform movement
       
        bool WasWallJumping = false;
        bool WasWallRunning = false;
        bool playerSetFriction = false;
        bool playerRunning = false;
        bool m_IsPaused;

        bool m_Invincible;
        bool m_ExclaimationMark;
        bool m_PrevDirection;

        Vector2 oldPlayerPosition = new Vector2(0, 0);
        public Vector2 playerPosition = new Vector2(0, 0);
        Vector2 playerPositionWithTime = new Vector2(0, 0);
        Vector2 playerRect = new Vector2(64, 68);

        // do we call it death?
        bool m_Respawn = true;
        bool doorAnimationEnd = false;

        bool floorHit;

        //physic similulator
        PhysicsSimulator m_PhysicSimulator;

        //Player attributes
        bool playerShiftRope;
        Geom ropeGeom;

        List<RopeItem> ropeList;
        List<Geom> newList;
        int playerScore;
        float timeSinceLastUpdate4;
        float timeSinceLastUpdate3;
        float timeSinceLastUpdate2;
        float xOffset;

        bool wallSlideEnable;
        bool wallRunEnable;
        bool ledgeClimbEnable;
        bool playerIsClimbing;

        bool climbObject;

        RopeItem ropeItem;

        bool animationToggled;

        bool ledgeJumpable;

        bool playerClimbButtonDown;

        Geom tightLedgeGeom;
        bool playerShiftTightLedge;
        bool playerIsOnTightLedge;
        Vector2 tightLedgePosition;
        bool playerOnTightLedgeButtonDown;

        bool playerDownButtonPressed;

        Geom ringGeom;
        bool playerShiftRing;
        bool playerIsOnRing;
        bool ringObject;
        Vector2 ringPosition;
        bool playerOnRingButtonDown;

        int shootRopeSpace;

        bool m_OpenLock;


        Vector2 spawnPoint;
        Vector2 cameraSpawn;
        int animationFrame;
        int starFrame;

        Player m_NextPlayer;

        GamePadState m_GamePadState;
        GamePadState m_PreviousGamePadState;
        bool playerButtonPress;
        bool playerLeftButtonPress;
        bool playerRightButtonPress;
        bool playerDownPressed;
        bool regainControlForWallJump;

        Player.PlayerState nextPlayerState;
        bool nextStateEnabled = false;

        SpriteFont writefont;

        GamePlayMode m_CurrentGamePlayMode;
        GameMode m_CurrentGameMode;
        SpawnPoint m_CurrentSpawnPoint;

        List<Vector2> m_SkullList;
        List<Vector2> m_RenderSkullPosition;

        public bool m_PlayerGrabbed;

        bool playerStop;

        PlayerIndex m_PlayerIndex;
        int controllerNo;

        bool runJumpable;

        bool playerCloseToWall;

       

        Vector2 centerPosition;

        bool isDoubleJump;
        CelAnimationManager m_AnimationManager;
        bool m_playerIsDead = false;
        bool slidePlayed =false ;

        List<Geom> m_GeomList;

        Vector2 checkPoint1;
        Vector2 checkPoint2;
        Vector2 checkPoint3;
        Vector2 checkPoint4;
        Vector2 checkPoint5;
        Vector2 checkPoint6;
        Vector2 checkPoint7;
        Vector2 checkPoint8;
        Vector2 checkPoint9;
        Vector2 checkPoint10;
        Vector2 checkPoint11;
        Vector2 checkPoint12;

        Geom ledgeGeom;

        protected double m_CurrentJumpDelayTime;
        protected double m_CurrentWallHitDelayTime;
        bool m_HasHitObstacle;

        public bool IsToby;
        float m_PlayerXPosBeforeWallJump;
        public void SetPlayStats(bool isToby)
        {
            // The isToby flag takes priority over playerNo. Toby gets higher jump, run-jump, max
            // speed and wall-run vertical values. Player 1 and player 2 get the same values in
            // both branches.
            if (isToby)
            {
                playerWeight = 0.0009f;
                playerWalkVelocity = 0.2f;
                playerVelocityToRoll = 0.2f;
                playerRunJumpVelocity = 0.2f;
                // m_PlayerJump and m_PlayerWalk are created in the constructor, so this method
                // must only be called after construction.
                m_PlayerJump.playerJump = 0.38f;
                m_PlayerWalk.playerTightLedgeMovement = 0.004f;
                m_PlayerJump.playerSpringJump = 0.59f;
                m_PlayerJump.playerRopeJump = 0.18f;
                m_PlayerWalk.playerRingMovement = 0.0039f;
                playerMaxSpeed = 0.36f;
                playerJumpVelocity = 0.17f;
                playerFriction = 0.04f;
                m_PlayerJump.playerBubbleJump = 0.45f;
                m_PlayerJump.playerAssistJump = 0.45f;
                m_PlayerWalk.playerAcceleration = 0.06f;
                playerWallJumpWeight = 0.0006f;
                playerRunJumpWeight = 0.0013f;
                m_PlayerJump.playerRunJump = 0.38f;

                playerWallRunHoriSpeed = 0.45f;
                playerWallRunMaxSpeed = 0.134f;
                m_PlayerJump.playerWallRunVertSpeed = 0.55f;
            }
            else if (playerNo == 1)
            {
                playerWeight = 0.0009f;
                playerWalkVelocity = 0.2f;
                playerVelocityToRoll = 0.2f;
                playerRunJumpVelocity = 0.15f;
                m_PlayerJump.playerJump = 0.32f;
                m_PlayerWalk.playerTightLedgeMovement = 0.004f;
                m_PlayerJump.playerSpringJump = 0.59f;
                m_PlayerJump.playerRopeJump = 0.18f;
                m_PlayerWalk.playerRingMovement = 0.0039f;
                playerMaxSpeed = 0.24f;
                playerJumpVelocity = 0.15f;
                playerFriction = 0.04f;
                m_PlayerJump.playerBubbleJump = 0.45f;
                m_PlayerJump.playerAssistJump = 0.45f;
                m_PlayerWalk.playerAcceleration = 0.06f;
                playerWallJumpWeight = 0.0006f;
                playerRunJumpWeight = 0.0013f;
                m_PlayerJump.playerRunJump = 0.32f;

                playerWallRunHoriSpeed = 0.45f;
                playerWallRunMaxSpeed = 0.134f;
                m_PlayerJump.playerWallRunVertSpeed = 0.3f;
            }
            else
            {
                playerWeight = 0.0009f;
                playerWalkVelocity = 0.2f;
                playerVelocityToRoll = 0.2f;
                playerRunJumpVelocity = 0.15f;
                m_PlayerJump.playerJump = 0.32f;
                m_PlayerWalk.playerTightLedgeMovement = 0.004f;
                m_PlayerJump.playerSpringJump = 0.59f;
                m_PlayerJump.playerRopeJump = 0.18f;
                m_PlayerWalk.playerRingMovement = 0.0039f;
                playerMaxSpeed = 0.24f;
                playerJumpVelocity = 0.15f;
                playerFriction = 0.04f;
                m_PlayerJump.playerBubbleJump = 0.45f;
                m_PlayerJump.playerAssistJump = 0.45f;
                m_PlayerWalk.playerAcceleration = 0.06f;
                playerWallJumpWeight = 0.0006f;
                playerRunJumpWeight = 0.0013f;
                m_PlayerJump.playerRunJump = 0.32f;

                playerWallRunHoriSpeed = 0.45f;
                playerWallRunMaxSpeed = 0.134f;
                m_PlayerJump.playerWallRunVertSpeed = 0.3f;
            }
            // Health is reset to the shared maximum each time the stats are set. Health only
            // blocks decreases, so this equal-or-higher value is always stored.
            SetHealth(LevelHelper.CurrentPlayerInformation.m_MaxHealth);
        }

        
        #endregion

        #region Properties
        /// <summary>
        /// player property is death
        /// </summary>
        public bool PlayerIsDead
        {
            get
            {
                return m_playerIsDead;
            }
            set
            {
                m_playerIsDead = value;
            }
        }

        public SpawnPoint CurrentSpawnPoint
        {
            get
            {
                return m_CurrentSpawnPoint;
            }
            set
            {
                m_CurrentSpawnPoint = value;
            }
        }

        /// <summary>
        /// Gets the next player by having a linked list
        /// </summary>
        /// <returns></returns>
        public Player GetNextPlayer()
        {
            return m_NextPlayer;
        }
        
        /// <summary>
        /// get and gets the current game mode
        /// </summary>
        public GameMode GameMode
        {
            get
            {
                return m_CurrentGameMode;
            }
            set
            {
                m_CurrentGameMode = value;
            }
        }

        /// <summary>
        /// Get's the player's geometry
        /// </summary>
        public Geom Geom
        {
            get { return _rectangleGeom; }
        }
        /// <summary>
        /// get's and set the player's inventory
        /// </summary>
        public Inventory Inventory
        {
            get
            {
                return m_Inventory;
            }
            set
            {
                m_Inventory = value;
            }
        }

        /// <summary>
        /// Get and set the player's score
        /// </summary>
        public int Score
        {
            get
            {
                return playerScore;
            }
            set
            {
                playerScore = value;
            }
        }

        /// <summary>
        /// Get and set the player's gameplay mode
        /// </summary>
        public GamePlayMode GamePlayMode
        {
            get
            {
                return m_CurrentGamePlayMode;
            }
            set
            {
                m_CurrentGamePlayMode = value;
            }
        }

        #endregion

        /// <summary>
        /// Determines if the objects has moved
        /// </summary>
        /// <returns>A boolean determining whether the object has moved</returns>
        public override bool HasObjectMoved()
        {
            // Exact vector equality is used, so any change at all in world position, wrap jumps
            // included, counts as movement.
            if (oldPlayerPosition != m_WorldPosition)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Wraps the player to the other side when it leaves the boundary
        /// </summary>
        /// <param name="x1">right boundary, the player is placed here when passing x2</param>
        /// <param name="x2">left boundary, the player is placed here when passing x1</param>
        public void SetPlayerPositionByBoundary(float x1, float x2)
        {
            // Wraps horizontally: past the right bound x1 the player reappears at x2, and past the
            // left bound x2 at x1. Y is kept. With Update's values of 1280 and 0, an X of 1290
            // becomes 0 and an X of -5 becomes 1280.
            if (m_WorldPosition.X > x1)
            {
                // The pre-wrap position goes into oldPlayerPosition, so HasObjectMoved reports the
                // jump and CalculateOffset measures it, for example 0 - 1290 = -1290.
                oldPlayerPosition = m_WorldPosition;
                m_WorldPosition = new Vector2(x2, m_WorldPosition.Y);
                // The body lives in screen space, so the camera offset is taken off the world
                // position to keep body and world position in step after the jump.
                _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
                
            }
            else if (m_WorldPosition.X < x2)
            {
                oldPlayerPosition = m_WorldPosition;
                m_WorldPosition = new Vector2(x1, m_WorldPosition.Y);
                _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;
            }
        }

        public void ResetToSpawnPoint()
        {
            m_CurrentWallHitDelayTime = 0;
        }

        /// <summary>
        /// Get offset moved
        /// </summary>
        public Vector2 OffsetMoved
        {
            get { return m_OffsetMoved; }
        }

        public Vector2 BodyPosition
        {
            get
            {
                return _rectangleBody.Position;
            }
              
        }

        /// <summary>
        /// Destroys the rope geoms created by the rope items and clears the list
        /// </summary>
        public void ClearRopeGeom()
        {
            // Items are destroyed in order and null entries are skipped. Clear and the ropeCount
            // reset then always run, even on an empty list, so the count stays at zero after this
            // returns.
            if (ropeList.Count > 0)
            {
                for (int i = 0; i < ropeList.Count; i++)
                {

                    if (ropeList.ElementAt(i) != null)
                    {
                        ropeList.ElementAt(i).Destroy();
                    }
                }
            }

                ropeList.Clear();
                ropeCount = 0;
            

        }

        public void ActivateGeom()
        {
            _rectangleGeom.CollisionEnabled = true;
        }

        public void DeactivateGeom()
        {
            _rectangleGeom.CollisionEnabled = false;
        }
     

        #region Methods

        #region Constructor
        /// <summary>
        /// Constructor to create a player
        /// </summary>
        /// <param name="inGame">
        /// Game variable to access different properties
        /// </param>
        /// <param name="inCamera">
        /// Camera variable to know which position should it be rendering at
        /// </param>
        /// <param name="inWRectangle">
        /// World Rectangle of the player so that it knows when it should be rendered
        /// </param>
        /// <param name="inWPosition">
        /// World Position of the player so that i knows where it should be
        /// </param>
        /// <param name="inSpecs">
        /// The player's widht and height
        /// </param>
        /// <param name="inPhysicsSimulator">
        /// physic simulator to be added to the physic engine
        /// </param>
        /// <param name="inAnimationManager">
        /// animation manager to add the animation
        /// </param>
        /// <param name="inplayerNo">
        /// values of either 1 or 2 (for toby or swiggens respectively)
        /// </param>
        /// <param name="spritesheetname">
        /// file name of the spritesheet
        /// </param>
        /// <param name="ledgeclimbname"></param>
        public Player(Game inGame, ref Camera inCamera,
            Rectangle inWRectangle, Vector2 inWPosition, Vector2 inSpecs,
            ref PhysicsSimulator inPhysicsSimulator, ref CelAnimationManager inAnimationManager, int inplayerNo, string spritesheetname, string ledgeclimbname, bool iscoop)
            : base(inGame, ref inCamera, inWPosition, inWRectangle)
        {
            // Any player number other than 1 is mapped to controller two and index 1.
            if (inplayerNo == 1)
            {
                m_PlayerIndex = PlayerIndex.One;
                controllerNo = 0;
            }
            else
            {
                m_PlayerIndex = PlayerIndex.Two;
                controllerNo = 1;
            }

            ropeProjectile = new List<RopeProjectile>();

            m_PlayerJump = new PlayerJump();
            m_PlayerWallJump = new PlayerWallJump();
            m_PlayerWalk = new PlayerWalk();
            m_PlayerClimb = new PlayerClimb();
            m_Camera = inCamera;

            ropeList = new List<RopeItem>();

            newList = new List<Geom>();
            m_SkullList = new List<Vector2>();
            m_RenderSkullPosition = new List<Vector2>();

            m_GeomList = new List<Geom>();
            // Only player 1 gets an Inventory built with true; every other player number gets
            // false.
            if (inplayerNo == 1)
            {
                m_Inventory = new Inventory(true);
            }
            else
            {
                m_Inventory = new Inventory(false);
            }
            //Gets physicsSimulator in refrence so the simulator inside the engine can updates this object
            m_PhysicSimulator = inPhysicsSimulator;

            //Gets the texture of the rectanagle
            _rectangleTexture =
                FarseerGames.GettingStarted.DrawingSystem.DrawingHelper.CreateRectangleTexture(inGame.GraphicsDevice,
                    (int)inSpecs.X, (int)inSpecs.Y, Color.Gold, Color.Red);

            playerNo = inplayerNo;          //initialise playerNo

            //////////////////////////////////////////////////////////////////////////
            ///                                                                    ///
            /// Initialise players body with the rectanglebodys                    ///
            /// requires the simulator, the rectangle attribute and mass           ///
            ///                                                                    ///
            //////////////////////////////////////////////////////////////////////////

            _rectangleBody =
                BodyFactory.Instance.CreateRectangleBody(inPhysicsSimulator, inSpecs.X, inSpecs.Y, 0.001f);

            //////////////////////////////////////////////////////////////////////////
            ///                                                                    ///
            /// Initialise players geom with the rectanglebodys geoms              ///
            /// requires the body, the rectangle attribute                         ///
            ///                                                                    ///
            //////////////////////////////////////////////////////////////////////////

            _rectangleGeom =
                GeomFactory.Instance.CreateRectangleGeom(inPhysicsSimulator, _rectangleBody, inSpecs.X, inSpecs.Y);





            // The origin is half the size, for example (32, 34) for 64 by 68 specs, so the texture
            // is drawn around its center.
            _rectangleOrigin = new Vector2(inSpecs.X / 2, inSpecs.Y / 2);   //origin is the middle of the image

            m_WorldPosition = inWPosition;
            centerPosition = inWPosition;
            oldPlayerPosition = m_WorldPosition; //the starting position of the player is your old position

            //////////////////////////////////////////////////////////////////////////
            ///                                                                    ///
            /// For Reference Geoms will also move the body itsel                  ///
            /// so we need to make sure that geometry will not move                ///
            ///                                                                    ///
            //////////////////////////////////////////////////////////////////////////


            _rectangleGeom.CollisionResponseEnabled = false;

            //////////////////////////////////////////////////////////////////////////
            ///                                                                    ///
            /// For reference Body has no effect on the simulator                  ///
            /// Therefore we need to turn on ignore gravity                        ///
            ///                                                                    ///
            //////////////////////////////////////////////////////////////////////////

            _rectangleBody.IgnoreGravity = true;

            m_WorldPosition = inWPosition;
            m_WorldPosition = m_WorldPosition;
            
            // The spawn point and camera spawn are captured from the starting positions, so a
            // later respawn can bring back both.
            spawnPoint = m_WorldPosition;
            cameraSpawn = m_Camera.WorldPosition;
            TextureNumber = inplayerNo;
            #region loading the proper character's spritesheet to the player object.
            // Each animation key is "Player" plus the state name, so any code that plays a state
            // has to build its key the same way. The other animations load sheets named from
            // spritesheetname plus a suffix, such as "climb", "grab", "_part2" or "Balloon", and
            // those sheets must be loaded too.
            inAnimationManager.AddAnimation("Player" + PlayerState.idle.ToString(), spritesheetname,
                    new CelRange(1, 1, 4, 1), 68, 68, 0, 1);
            inAnimationManager.AddAnimation("Player" + PlayerState.walk.ToString(), spritesheetname,
                new CelRange(1, 2, 12, 2), 68, 68, 0, 1);
            inAnimationManager.AddAnimation("Player" + PlayerState.run.ToString(), spritesheetname,
                new CelRange(1, 3, 8, 3), 68, 68, 8, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.brake.ToString(), spritesheetname,
                new CelRange(1, 4, 7, 4), 68, 68, 7, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.turn.ToString(), spritesheetname,
                new CelRange(1, 4, 7, 4), 68, 68, 7, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.jump.ToString(), spritesheetname,
                new CelRange(1, 9, 4, 9), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.wallslide.ToString(), spritesheetname,
                new CelRange(1, 10, 5, 10), 68, 68, 1, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.wallrun.ToString(), spritesheetname,
                new CelRange(1, 12, 6, 12), 68, 68, 6, 4);
            inAnimationManager.AddAnimation("Player" + PlayerState.ledge.ToString(), spritesheetname,
                new CelRange(1, 11, 1, 11), 68, 68, 1, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.roll.ToString(), spritesheetname,
                new CelRange(1, 7, 8, 7), 68, 68, 8, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.rollstart.ToString(), spritesheetname,
                new CelRange(1, 6, 2, 6), 68, 68, 2, 8);
            inAnimationManager.AddAnimation("Player" + PlayerState.wallJumpJump.ToString(), spritesheetname,
                new CelRange(1, 6, 2, 6), 68, 68, 2, 8);
            inAnimationManager.AddAnimation("Player" + PlayerState.rollend.ToString(), spritesheetname,
                new CelRange(1, 8, 4, 8), 68, 68, 4, 8);
            inAnimationManager.AddAnimation("Player" + PlayerState.climb.ToString(), spritesheetname,
                new CelRange(1, 17, 8, 17), 68, 68, 0, 0);
            // Ledge-jump and flip-up use the larger 82 by 86 frames from the climb sheet. A
            // different frame size changes how the sprite lines up.
            inAnimationManager.AddAnimation("Player" + PlayerState.ledgejump.ToString(), spritesheetname + "climb",
                new CelRange(1, 1, 6, 1), 82, 86, 6, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.tightledge.ToString(), spritesheetname,
                new CelRange(1, 13, 7, 13), 68, 68, 7, 4);
            inAnimationManager.AddAnimation("Player" + PlayerState.ring.ToString(), spritesheetname,
                new CelRange(1, 19, 4, 19), 68, 68, 4, 4);
            inAnimationManager.AddAnimation("Player" + PlayerState.death.ToString(), spritesheetname,
                new CelRange(1, 5, 12, 5), 68, 68, 12, 5);
            inAnimationManager.AddAnimation("skull", spritesheetname,
                new CelRange(10, 5, 10, 5), 68, 68, 1, 5);
            inAnimationManager.AddAnimation("Player" + PlayerState.flipup.ToString(), spritesheetname + "climb",
                new CelRange(1, 1, 6, 1), 82, 86, 6, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.shootrope.ToString(), spritesheetname,
                new CelRange(1, 16, 7, 16), 68, 68, 7, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.damage.ToString(), spritesheetname,
                new CelRange(1, 20, 4, 20), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.bounce.ToString(), spritesheetname,
                new CelRange(1, 28, 4, 28), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.victory.ToString(), spritesheetname,
                new CelRange(1, 24, 4, 24), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.doh.ToString(), spritesheetname,
                new CelRange(1, 29, 4, 29), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.nice.ToString(), spritesheetname,
                new CelRange(1, 23, 3, 23), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.door.ToString(), spritesheetname,
                new CelRange(1, 22, 10, 22), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.finishgrab.ToString(), spritesheetname + "grab",
                new CelRange(1, 1, 4, 1), 68, 76, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.respawn.ToString(), spritesheetname,
                new CelRange(1, 30, 11, 30), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.doorspawn.ToString(), spritesheetname + "_part2",
                new CelRange(1, 1, 4, 1), 68, 68, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.openlock.ToString(), spritesheetname + "_part2",
                new CelRange(1, 3, 3, 3), 68, 68, 4, 9);
            //balloon stuff
            inAnimationManager.AddAnimation("Player" + PlayerState.balloonstart.ToString(), spritesheetname + "Balloon",
                new CelRange(1, 1, 4, 1), 68, 106, 1, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.balloon.ToString(), spritesheetname + "Balloon",
                new CelRange(1, 2, 1, 2), 68, 106, 1, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.balloonend.ToString(), spritesheetname + "Balloon",
                new CelRange(1, 3, 5, 3), 68, 106, 1, 9);

            inAnimationManager.AddAnimation("Player" + PlayerState.initiateassist.ToString(), spritesheetname,
                new CelRange(1, 25, 4, 25), 68, 68, 1, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.assistledge.ToString(), spritesheetname,
                new CelRange(1, 26, 1, 26), 68, 68, 1, 9);

            inAnimationManager.AddAnimation("Player" + PlayerState.pull.ToString(), spritesheetname,
                new CelRange(1, 27, 3, 27), 68, 68, 1, 9);


            inAnimationManager.AddAnimation("Player" + PlayerState.playergrab.ToString(), spritesheetname + "grab",
                new CelRange(1, 1, 4, 1), 68, 76, 4, 9);

            // The faint, star and exclamation animations use fixed sheet names, so both players
            // share the same art for them.
            inAnimationManager.AddAnimation("Player" + PlayerState.faintend.ToString(), "faint",
                new CelRange(1, 2, 4, 2), 70, 54, 4, 9);
            inAnimationManager.AddAnimation("Player" + PlayerState.faintstart.ToString(), "faint",
                new CelRange(1, 1, 4, 1), 70, 54, 4, 9);
            inAnimationManager.AddAnimation("starloop", "faintStar",
                new CelRange(1, 2, 4, 2), 42, 24, 4, 9);

            inAnimationManager.AddAnimation("exclaimationmark", "tutorial",
                new CelRange(1, 1, 4, 1), 54, 52, 4, 9);
            #endregion
            // The diagnostic font must be in the content under Fonts, or Load throws when the
            // player is built.
            writefont = inGame.Content.Load<SpriteFont>("Fonts\\diagnosticFont");
            
            m_AnimationManager = inAnimationManager;
        }
        public CelAnimationManager AnimationManager
        {
            get
            {
                return m_AnimationManager;
            }
            set
            {
                m_AnimationManager = value;
            }
        }
        public int ContinuesLeft
        {
            get
            {
                return m_CurrentContinue;
            }
            set
            {
                m_CurrentContinue = value;
            }
        }

        /// <summary>
        /// Sets which of the four controllers the player uses
        /// </summary>
        /// <param name="ControllerIndex"></param>
        public void SetControllerIndex(int ControllerIndex)
        {
            // Indices outside 0 to 3 fall to the default case and leave the current controller
            // unchanged.
            switch (ControllerIndex)
            {
                default:
                    {
                        break;
                    }
                case 0:
                    {
                        m_PlayerIndex = PlayerIndex.One;
                        controllerNo = 0;
                        break;
                    }
                case 1:
                    {
                        m_PlayerIndex = PlayerIndex.Two;
                        controllerNo = 1;
                        break;
                    }
                case 2:
                    {
                        m_PlayerIndex = PlayerIndex.Three;
                        controllerNo = 2;
                        break;
                    }
                case 3:
                    {
                        m_PlayerIndex = PlayerIndex.Four;
                        controllerNo = 3;
                        break;
                    }
            }
        }

        /// <summary>
        /// Flag a variable so the level knows to raise the exclamation mark
        /// </summary>
        public void PlayerExclaimationMark()
        {
            // The flag is only raised while the continue count is zero or more.
            if (m_CurrentContinue >= 0)
            {
                m_ExclaimationMark = true;
            }
        }

        /// <summary>
        /// A separate function for setting the player's rectangle.
        /// This is required because the sceneviewer requires the player to be updated seperately
        /// First, sceneview updates the fixed elements: decoration and tiles
        /// Then it updates the dynamic geoms
        /// After they all update, we will update the player to be in their correct offset from world position
        /// this will flag the previous offset parameter so the objects dont correct themselves by having a jump
        /// Now they move at Uniform speed along with the player when jumping
        /// </summary>
        public void CalculatePlayersRect()
        {

            // The world position is set before this call, and the body position is derived from it
            // by taking off the camera offset. Calling this after the other geoms update keeps
            // them moving at the same speed as the player.
            _rectangleBody.Position = m_WorldPosition - m_Camera.Offset;








        }

        /// <summary>
        /// Calculate offset moved by the player based on the old position and new position
        ///  THIS IS A CONSTANT FUNCTION FOR RETRIVE PURPOSES
        /// If you have to calculate the offset during the simulator, it will be incorrect
        /// This is because it puts the rectangle to the left or right based on the mini step taken.
        /// This is crazy if the player if far away from a structure and it jumps ther way
        /// It will readjust the rectangles so they all snap back
        /// </summary>
        public void CalculateOffset()
        {
            // Gives the distance moved since oldPlayerPosition was last stored. If it is called
            // partway through the simulation it picks up sub-step positions, so it is only right
            // once the step has finished.
            m_OffsetMoved = m_WorldPosition - oldPlayerPosition;

        }

        /// <summary>
        /// Updates the player for every frame of the game
        /// </summary>
        /// <param name="gameTimer">
        /// Get's the current game time of the game
        /// </param>
        public bool Update(GameTime gameTimer)
        {
            // Visibility is taken from the world rectangle before the ropes update, so it reflects
            // the rectangle as it stood at the start of the frame.
            m_IsVisible = m_Camera.IsObjectRenderable(m_WorldRectangle);
            
            if (ropeList.Count > 0)
            {
                for (int i = 0; i < ropeList.Count; i++)
                {
                    // Every rope item gets the current camera offset, so ropes stay placed right
                    // in screen space while the camera moves.
                    ropeList.ElementAt(i).Update(m_Camera.Offset, m_AnimationManager, gameTimer);
                }


            }
            m_PostionBeforeSim = m_WorldPosition;

            // The wrap runs after m_PostionBeforeSim is saved, so that field keeps the position
            // from before any wrap this frame.
            SetPlayerPositionByBoundary(1280.0f, 0.0f);
            // This always returns false on the paths shown here.
            return false;
        }

        public void SetPlayerPosition(Vector2 position)
        {
            m_WorldPosition = (position);
        }

        public void CenterPlayer()
        {
            m_WorldPosition = centerPosition;
        }

        /// <summary>
        /// Allows you to gets how much lives your player has
        /// Allows you to gets to plyers health
        /// </summary>
        public int Health
        {
            get { return playerHealth; }
            set
            {
                // A lower value counts as damage: it only applies when the player is not already
                // in the damage or death state and not invincible; otherwise the decrease is
                // dropped and health stays as it was.
                if (playerHealth > value)
                {
                    if (currentPlayerState != PlayerState.damage && currentPlayerState != PlayerState.death && !m_Invincible)
                    {
                        PauseScreen.SoundManager.Play("FX - damage");
                        neverBeenHit = false;
                        // The X position is saved before the state changes, so the damage reaction
                        // has the pre-hit position to work from.
                        oldPlayerPosition.X = m_WorldPosition.X;
                        BeforeDamagePosition = m_WorldPosition.X;
                        playerStop = false;
                        ChangeState(PlayerState.damage);

                        playerHealth = value;
                        // Invincibility is set after the health change, so further hits in the
                        // same frame are ignored; the 1.5 second window is held in
                        // m_InvincibleTime.
                        m_Invincible = true;
                    }

                

                }
                else
                {
                    // Equal or higher values, such as healing or a reset, are always stored, even
                    // during damage, death or invincibility.
                    playerHealth = value;
                }
            }
        }
        #endregion



        #endregion
    }
}
