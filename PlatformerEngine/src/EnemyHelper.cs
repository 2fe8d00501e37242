/*
 * Keeps a fixed catalogue of enemy definitions keyed by name, plus the enemy textures, behind
 * static lookups. The static constructor fills the ObstacleData map and, in the same order, the
 * name list. InitAllEnemiesTexture later loads the textures through the game's ContentManager, and
 * it must run before any texture lookup. A shared cursor, m_CurrentIndex, walks the name list:
 * SetCurrentIndex moves it with clamping, and the two GivenIndex methods read the entry under it.
 * Lookups by name go straight to dictionary indexers, so an unknown name throws
 * KeyNotFoundException.
 */
#region Using Directives

using System.Collections.Generic;

using LevelLibrary;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace PlatformerEngine
{
	/// <summary>
	/// Static class, so all state is shared by every caller; the static constructor runs once,
	/// before the first use of any member, and after the field initializers have created the empty
	/// collections.
	/// </summary>
	internal static class EnemyHelper
	{
		/// <summary>
		/// Dictionary based on the name of the Enemy to lookup the ObstacleData used for data input to create an Enemy
		/// </summary>
		static Dictionary<string, ObstacleData> m_ObstacleMap = new Dictionary<string, ObstacleData>();

		/// <summary>
		/// Name list of enemies
		/// </summary>
		static List<string> m_NameList = new List<string>();

		/// <summary>
		/// Current index of enemy we are referring to
		/// </summary>
		static int m_CurrentIndex = 0;

		/// <summary>
		/// Dictionary of enemies and their respective textures
		/// </summary>
		static Dictionary<string, Texture2D> m_AllTexturesMap = new Dictionary<string, Texture2D>();

		#region MOVELIST TEXTURES

		/// <summary>
		/// These three are loaded together with the enemy textures in InitAllEnemiesTexture, so
		/// they stay null until that method has run; as public fields, callers read them directly.
		/// </summary>
		public static Texture2D m_FaintTexture;
		public static Texture2D m_MoveListTextureP1;
		public static Texture2D m_MoveListTextureP2;

		#endregion

		/// <summary>
		/// Get the NameList of all Enemies
		/// </summary>
		public static List<string> GetNameList()
		{
			// Returns the live list itself, in the order of the Add calls in the static
			// constructor, starting with Marker; a caller that adds names without matching map
			// entries makes the list longer than the map count SetCurrentIndex clamps against.
			return m_NameList;
		}

		/// <summary>
		/// Retrieve a ObstacleData of the Enemy, given its Name
		/// </summary>
		/// <param name="inName">Name of the Enemy</param>
		public static ObstacleData GetObstacleDataGivenType(string inName)
		{
			// Passes the stored entry to the ObstacleData constructor and returns that new object
			// rather than the map entry. An unknown name throws KeyNotFoundException, including
			// Bat, which has a texture but no data.
			ObstacleData obstacle = new ObstacleData(m_ObstacleMap[inName]);

			return obstacle;
		}

		/// <summary>
		/// Retrieve the texture associated with Enemy, given its Name
		/// </summary>
		/// <param name="inName">Name of the enemy</param>
		public static Texture2D GetTextureForEnemy(string inName)
		{ 
			// Reads only the texture map, which is empty until InitAllEnemiesTexture runs; Marker
			// has obstacle data but no texture key, so asking for it throws KeyNotFoundException,
			// as does any name before the textures are loaded.
			return m_AllTexturesMap[inName]; 
		}

		/// <summary>
		/// Get ObstacleData, given the current SelectedIndex
		/// </summary>
		public static ObstacleData GetObstacleDataGivenIndex()
		{
			// Resolves the cursor in two steps: index to name through m_NameList, then name to
			// data through m_ObstacleMap. Returns the map entry as stored, unlike
			// GetObstacleDataGivenType, which constructs a new ObstacleData from it. With the
			// cursor at 0 this yields the Marker entry.
			return m_ObstacleMap[m_NameList[m_CurrentIndex]];
		}

		/// <summary>
		/// Get the name of the ObstacleData, given the current SelectedIndex
		/// </summary>
		public static string GetObstacleDataStringGivenIndex()
		{
			// Gives the same name the previous method looks up, so a caller can show the name and
			// fetch the data for one cursor position.
			return m_NameList[m_CurrentIndex];
		}

		/// <summary>
		/// Set the current index
		/// </summary>
		/// <param name="inHowMuch">Amount to move the current index by</param>
		public static void SetCurrentIndex(int inHowMuch)
		{
			// Moves relative to the current position rather than setting an absolute index, then
			// clamps to the range 0 to Count-1 instead of wrapping around.
			m_CurrentIndex += inHowMuch;

			// Lower clamp: from 0, a step of -1 gives -1, which is pulled back to 0; the test also
			// matches 0 itself, where the assignment changes nothing.
			if (m_CurrentIndex <= 0)
			{
				m_CurrentIndex = 0;
			}

			// The upper clamp uses the map's count, which equals the name list's length only
			// because every block adds to both. With 17 entries, index 15 moved by +5 becomes 20
			// and is cut to 16.
			if (m_CurrentIndex > m_ObstacleMap.Count - 1)
			{
				m_CurrentIndex = m_ObstacleMap.Count - 1;
			}
		}

		/// <summary>
		/// Initialise all the textures of the enemies
		/// </summary>
		public static void InitAllEnemiesTexture(Game inGame)
		{
			// Keys here must be the same strings as the map keys for GetTextureForEnemy to find
			// them. The two sets differ in two places: Bat has a texture but no data, and Marker
			// has data but no texture. Running the method again reassigns each key rather than
			// adding duplicates.
			m_AllTexturesMap["Bat"] = inGame.Content.Load<Texture2D>("Enemies/M_Bat");
			m_AllTexturesMap["Boar"] = inGame.Content.Load<Texture2D>("Enemies/M_boar");
			m_AllTexturesMap["Cyclops"] = inGame.Content.Load<Texture2D>("Enemies/M_cyclop");
			m_AllTexturesMap["FlyingPea"] = inGame.Content.Load<Texture2D>("Enemies/M_flying");
			m_AllTexturesMap["IceBall"] = inGame.Content.Load<Texture2D>("Enemies/M_iceball");
			m_AllTexturesMap["FireBall"] = inGame.Content.Load<Texture2D>("Enemies/M_fireball");
			m_AllTexturesMap["JumpingPea"] = inGame.Content.Load<Texture2D>("Enemies/m_jump");
			m_AllTexturesMap["JumpingSnowPea"] = inGame.Content.Load<Texture2D>("Enemies/m_jump2");
			m_AllTexturesMap["LavaBall"] = inGame.Content.Load<Texture2D>("Enemies/m_lava");
			m_AllTexturesMap["RockBall"] = inGame.Content.Load<Texture2D>("Enemies/m_rock");
			m_AllTexturesMap["Skull"] = inGame.Content.Load<Texture2D>("Enemies/m_skull");
			m_AllTexturesMap["Tortoise"] = inGame.Content.Load<Texture2D>("Enemies/m_tortoise");
			m_AllTexturesMap["WalkingPea"] = inGame.Content.Load<Texture2D>("Enemies/m_walk");
			m_AllTexturesMap["WalkingSnowPea"] = inGame.Content.Load<Texture2D>("Enemies/m_walk2");
			m_AllTexturesMap["WalkingZombie"] = inGame.Content.Load<Texture2D>("Enemies/m_zomb");
			m_AllTexturesMap["WalkingLavaPea"] = inGame.Content.Load<Texture2D>("Enemies/m_walk3");
			m_AllTexturesMap["Pyramid"] = inGame.Content.Load<Texture2D>("Enemies/m_bounce");

			// These need the Game's ContentManager, which reaches this class only through this
			// method's parameter, so the parameterless static constructor cannot load them.
			m_FaintTexture = inGame.Content.Load<Texture2D>("SpriteSheets/TOBE_faint_star");
			m_MoveListTextureP1 = inGame.Content.Load<Texture2D>("movelist_part1");
			m_MoveListTextureP2 = inGame.Content.Load<Texture2D>("movelist_part2");

		}

		/// <summary>
		/// Constructor
		/// </summary>
		static EnemyHelper()
		{
			// One local is reused for every block; each block assigns a fresh ObstacleData before
			// setting fields, so no block writes into an entry already stored in the map.
			ObstacleData obstacle;

			#region Marker
			// Marker goes in first and so sits at index 0, where the cursor starts; it alone has
			// 15 in TexturePositionHelper and one-element animation arrays.
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 15, 0 };
			obstacle.VectorOffset = new Vector2(0, 0);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(32, 32);
			obstacle.ObstacleName = "Marker";
			obstacle.AnimationTextureSequenceHelper = new int[] { 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 0 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			// The map key, ObstacleName and list entry use the same string in every block. A
			// repeated key would overwrite the map entry while Add would still append a second
			// name, leaving the list longer than the map.
			m_ObstacleMap["Marker"] = obstacle;

			m_NameList.Add("Marker");
			#endregion

			#region Boar
			// Every block from here on keeps TexturePositionHelper at 1, 1, 0, 0 and GridSizeMin
			// at 1 by 1; entries differ in offsets, rectangle sizes, speed, rotation and the two
			// animation arrays, which are stored exactly as written.
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 14);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(54, 54);
			obstacle.ObstacleName = "Boar";
			obstacle.AnimationTextureSequenceHelper = new int[] { 7, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 0, 1, 0, 1 };
			obstacle.AnimationTimingSequenceHelper = new int[]{11, 66, 66, 66, 66, 66, 66, 66, 68, 68, 2, 5 };
			// IsAnimated is false in every entry this constructor creates.
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			// Rotation is 270 for most entries and 0 for Cyclops, FlyingPea, Pyramid and FireBall.
			obstacle.Rotation = 270;

			m_ObstacleMap["Boar"] = obstacle;

			m_NameList.Add("Boar");
			#endregion

			#region Cyclops
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "Cyclops";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 9, 66, 66, 66, 66, 66, 66, 38, 50, 6 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 0;

			m_ObstacleMap["Cyclops"] = obstacle;

			m_NameList.Add("Cyclops");
			#endregion

			#region FlyingPea
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);	
			obstacle.ObstacleName = "FlyingPea";
			obstacle.AnimationTextureSequenceHelper = new int[] {16, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0, 9, 0, 10, 0, 11, 0, 12, 0, 13, 0, 14, 0, 15, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 19, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 38, 50, 16 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 0;

			m_ObstacleMap["FlyingPea"] = obstacle;

			m_NameList.Add("FlyingPea");
			#endregion

			#region Pyramid
			// Pyramid is fourth in the name list although it is loaded last among the textures;
			// only the index-based lookups depend on order, and they follow m_NameList.
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 30);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(32, 49);
			obstacle.ObstacleName = "Pyramid";
			obstacle.AnimationTextureSequenceHelper = new int[] { 12, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0, 9, 0, 10, 0, 11, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 15, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 68, 68, 12 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 0;

			m_ObstacleMap["Pyramid"] = obstacle;

			m_NameList.Add("Pyramid");
			#endregion

			#region IceBall
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "IceBall";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 9, 66, 66, 66, 66, 66, 66, 38, 50, 6 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			m_ObstacleMap["IceBall"] = obstacle;

			m_NameList.Add("IceBall");
			#endregion

			#region Tortoise
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 14);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(68, 68);
			obstacle.ObstacleName = "Tortoise";
			obstacle.AnimationTextureSequenceHelper = new int[] {6, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 9, 66, 66, 66, 66, 66, 66, 68, 68, 6 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			m_ObstacleMap["Tortoise"] = obstacle;

			m_NameList.Add("Tortoise");
			#endregion

			#region WalkingPea
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "WalkingPea";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 0, 1, 0, 1 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 10, 66, 66, 66, 66, 66, 66, 38, 50, 2, 4 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			m_ObstacleMap["WalkingPea"] = obstacle;

			m_NameList.Add("WalkingPea");
			#endregion


			#region WalkingSnowPea

			// WalkingSnowPea, WalkingZombie and WalkingLavaPea repeat the WalkingPea values field
			// for field except for the name, so a change meant for all of them has to be made in
			// each block.
			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "WalkingSnowPea";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 0, 1, 0, 1 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 10, 66, 66, 66, 66, 66, 66, 38, 50, 2, 4 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			m_ObstacleMap["WalkingSnowPea"] = obstacle;

			m_NameList.Add("WalkingSnowPea");
			#endregion

			#region WalkingZombie

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "WalkingZombie";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 0, 1, 0, 1 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 10, 66, 66, 66, 66, 66, 66, 38, 50, 2, 4 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			m_ObstacleMap["WalkingZombie"] = obstacle;

			m_NameList.Add("WalkingZombie");
			#endregion

			#region JumpingPea

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "JumpingPea";
			obstacle.AnimationTextureSequenceHelper = new int[] { 21, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0, 9, 0, 10, 0, 11, 0, 0, 1, 1, 1, 2, 1, 3, 1, 0, 2, 1, 2, 2, 2, 0, 3, 0, 3 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 28, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 38, 50, 3000, 2, 3, 4, 12 };
			obstacle.IsAnimated = false;
			// JumpingPea is the first of five entries with Speed 1.15; the others are LavaBall,
			// JumpingSnowPea, RockBall and Skull, while every remaining entry uses 0.1.
			obstacle.Speed = 1.15f;
			obstacle.Rotation = 270;


			m_ObstacleMap["JumpingPea"] = obstacle;

			m_NameList.Add("JumpingPea");
			#endregion


			#region FireBall

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "FireBall";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 9, 66, 66, 66, 66, 66, 66, 38, 50, 6 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 0;

			m_ObstacleMap["FireBall"] = obstacle;

			m_NameList.Add("FireBall");
			#endregion

			#region WalkingLavaPea

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "WalkingLavaPea";
			obstacle.AnimationTextureSequenceHelper = new int[] { 6, 0, 0, 1, 0, 2, 0, 3, 0, 0, 1, 0, 1 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 10, 66, 66, 66, 66, 66, 66, 38, 50, 2, 4 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 0.1f;
			obstacle.Rotation = 270;

			m_ObstacleMap["WalkingLavaPea"] = obstacle;

			m_NameList.Add("WalkingLavaPea");
			#endregion

			#region LavaBall

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "LavaBall";
			obstacle.AnimationTextureSequenceHelper = new int[] { 12, 0, 0, 0, 0, 0, 0, 1, 0, 2, 0, 0, 2, 1, 2, 2, 2, 0, 1, 1, 1, 2, 1, 3, 1 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 19, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 38, 50, 3000, 4, 3, 3, 2};
			obstacle.IsAnimated = false;
			obstacle.Speed = 1.15f;
			obstacle.Rotation = 270;

			m_ObstacleMap["LavaBall"] = obstacle;

			m_NameList.Add("LavaBall");
			#endregion

			#region JumpingSnowPea

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "JumpingSnowPea";
			obstacle.AnimationTextureSequenceHelper = new int[] { 19, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0, 9, 0, 10, 0, 11, 0, 0, 1, 1, 1, 2, 1, 3, 1, 0, 2, 0, 3, 0, 3 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 26, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 38, 50, 3000, 2, 1, 4, 12 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 1.15f;
			obstacle.Rotation = 270;

			m_ObstacleMap["JumpingSnowPea"] = obstacle;

			m_NameList.Add("JumpingSnowPea");
			#endregion

			#region RockBall

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "RockBall";
			obstacle.AnimationTextureSequenceHelper = new int[] { 16, 0, 0, 0, 0, 0, 1, 1, 1, 2, 1, 3, 1, 0, 2, 1, 2, 0, 0, 0, 0, 0, 3, 1, 3, 2, 3, 3, 3, 4, 3, 0, 0 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 23, 66, 66, 66, 66, 66, 66, 66, 66, 66, 3000, 66, 66, 66, 66, 66, 66, 38, 50, 3000, 8, 2, 4, 2 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 1.15f;
			obstacle.Rotation = 270;

			m_ObstacleMap["RockBall"] = obstacle;

			m_NameList.Add("RockBall");
			#endregion

			#region Skull

			obstacle = new ObstacleData();

			obstacle.TexturePositionHelper = new int[] { 1, 1, 0, 0 };
			obstacle.VectorOffset = new Vector2(0, 22);
			obstacle.GridSizeMin = new Point(1, 1);
			obstacle.RectangleSizes = new Vector2(16, 26);
			obstacle.ObstacleName = "Skull";
			obstacle.AnimationTextureSequenceHelper = new int[] { 15, 0, 0, 0, 0, 1, 0, 2, 0, 3, 0, 0, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1, 0, 2, 0, 2 };
			obstacle.AnimationTimingSequenceHelper = new int[] { 22, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 66, 38, 50, 3000, 2, 8, 3, 2 };
			obstacle.IsAnimated = false;
			obstacle.Speed = 1.15f;
			obstacle.Rotation = 270;

			m_ObstacleMap["Skull"] = obstacle;

			// Skull is added last, so it sits at index 16, the upper bound SetCurrentIndex clamps
			// to.
			m_NameList.Add("Skull");
			#endregion
		}
	}
}
