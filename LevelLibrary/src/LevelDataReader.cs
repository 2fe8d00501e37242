/*
 * Reads a LevelData from a compiled content stream field by field, in a fixed order the stream
 * must follow. Spawn points come first, then level name, section names, sprite sheet, description,
 * movement maximum, next level, lava position, finish rope position, background image and
 * background sound.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
namespace LevelLibrary
{
    public class LevelDataReader : ContentTypeReader<LevelData>
    {
        protected override LevelData Read(ContentReader input, LevelData existingInstance)
        {
            LevelData tLevelData = new LevelData();

            int tSpawnSize;
            int[] tLevelHelperPos;

            // The spawn count is followed by two ints per point. They are rebuilt into the [count,
            // x, y, ...] layout that SpawnPointsHelper expects, so a count of 2 reads four more
            // ints.
            tSpawnSize = input.ReadInt32();
            tLevelHelperPos = new int[tSpawnSize * 2 + 1];
            tLevelData.InitSpawnPoints(tSpawnSize);

            tLevelHelperPos[0] = tSpawnSize;
            int tCurrent = 1;
            for (int i = 0; i < tLevelHelperPos.Length - 1; i++)
            {
                tLevelHelperPos[tCurrent] = input.ReadInt32();
                tCurrent++;
            }
            tLevelData.SpawnPointsHelper = tLevelHelperPos;
            // Retrieve the strings.
            tLevelData.LevelName = input.ReadString();
            tLevelData.SectionNamesHelper = input.ReadString();
            tLevelData.SpriteSheetName = input.ReadString();
            tLevelData.LevelDescription = input.ReadString();
            // Retrieve the values.
            tLevelData.MovementMaximum = input.ReadVector2();
            tLevelData.NextLevelName = input.ReadString();
            tLevelData.LavaPos = input.ReadInt32();
            tLevelData.FinishRopePosition = input.ReadVector2();
            tLevelData.BackgroundFileName = input.ReadString();
            tLevelData.BackgroundSoundFileName = input.ReadString();
            return tLevelData;
        }
    }
}
