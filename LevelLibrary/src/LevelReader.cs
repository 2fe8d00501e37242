/*
 * Reads an ObstacleData from a compiled content stream in a fixed field order: sprite effect,
 * animation flag, texture sequence, timing sequence, name, rotation, grid count, rectangle, grid
 * position, speed, offset, child names, texture position grid and depth. Each array is read as a
 * count or dimensions followed by its values. It is then repacked into the flat layout of the
 * matching helper property on ObstacleData, whose setter builds the real array; the Init calls
 * before them allocate arrays that those setters replace.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
namespace LevelLibrary
{
    public class LevelReader : ContentTypeReader<ObstacleData>
    {
        protected override ObstacleData Read(ContentReader input, ObstacleData existingInstance)
        {
            ObstacleData tObstacleData= new ObstacleData();
            tObstacleData.SpriteEffectString = input.ReadString();
            tObstacleData.IsAnimated = input.ReadBoolean();

            // Gets the texture sequence
            int tTextureSequenceArraySize;
            int[] tAnimationHelperSequencePos;

            // Two ints follow per frame position, so the helper is [count, x0, y0, ...]; a count
            // of 3 reads six ints.
            tTextureSequenceArraySize = input.ReadInt32();
           tAnimationHelperSequencePos = new int[tTextureSequenceArraySize * 2 + 1];
            tObstacleData.InitAnimationTextureSequence(tTextureSequenceArraySize);

            tAnimationHelperSequencePos[0] = tTextureSequenceArraySize;
            int tTextureSequenceCurrent = 1;
            for (int i = 0; i < tAnimationHelperSequencePos.Length - 1; i++)
            {
                tAnimationHelperSequencePos[tTextureSequenceCurrent] = input.ReadInt32();
                tTextureSequenceCurrent++;
            }
            tObstacleData.AnimationTextureSequenceHelper = tAnimationHelperSequencePos;

           // Gets the timing sequence
            int tTimingSequenceArraySize;
            int[] tTimingHelperSequencePos;

            // Timing values are single ints, so this helper is [count, t0, t1, ...] with no
            // pairing.
            tTimingSequenceArraySize = input.ReadInt32();
            tTimingHelperSequencePos = new int[tTimingSequenceArraySize + 1];
            tObstacleData.InitAnimationTimingSequence(tTimingSequenceArraySize);

            tTimingHelperSequencePos[0] = tTimingSequenceArraySize;
            for (int i = 1; i < tTimingHelperSequencePos.Length; i++)
            {
                tTimingHelperSequencePos[i] = input.ReadInt32();
            }
            tObstacleData.AnimationTimingSequenceHelper = tTimingHelperSequencePos;

            // Texture array-creation helper values
            Vector2 tGridSizeMinHelper;
            Vector4 tRectangleSizesHelper;

            // Obstacle-name and rotation
            tObstacleData.ObstacleName = input.ReadString();
            tObstacleData.Rotation = input.ReadSingle();
            // These two are read through vector helpers.
            tGridSizeMinHelper = input.ReadVector2();
            tObstacleData.GridCount = new Point((int)tGridSizeMinHelper.X,(int)tGridSizeMinHelper.Y);
            tRectangleSizesHelper = input.ReadVector4();
            tObstacleData.Rect = new Rectangle((int)tRectangleSizesHelper.X, (int)tRectangleSizesHelper.Y, (int)tRectangleSizesHelper.Z, (int)tRectangleSizesHelper.W);

            tObstacleData.GridPosition = input.ReadVector2();
            tObstacleData.Speed = input.ReadSingle();
            tObstacleData.VectorOffset = input.ReadVector2();

            tObstacleData.ChildNamesHelper = input.ReadString();

            // Creates the array.
            int tXValue;
            int tYValue;
            int[] tTexturePositionHelperPos;

            // The texture grid is stored as its two dimensions followed by x * y position pairs,
            // ordered by the first index and then the second. A 2 by 3 grid reads 12 more ints
            // into a helper of length 14.
            tXValue = input.ReadInt32();
            tYValue = input.ReadInt32();

            tTexturePositionHelperPos = new int[tXValue * tYValue * 2 + 2];

            // Initializes the texture positions.
            tObstacleData.InitTexturePositionArray(tXValue, tYValue);


            tTexturePositionHelperPos[0] = tXValue;
            tTexturePositionHelperPos[1] = tYValue;
            int tCurrentValue = 2;

            for (int i = 0; i < tXValue ; i++)
            {
                for (int s = 0; s < tYValue * 2; s++)
                {
                    tTexturePositionHelperPos[tCurrentValue] = input.ReadInt32();
                    tCurrentValue++;
                }
            }

            tObstacleData.TexturePositionHelper = tTexturePositionHelperPos;

            tObstacleData.DepthLevel = input.ReadSingle();

            return tObstacleData;
        }
    }
}
