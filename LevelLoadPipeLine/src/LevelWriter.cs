/*
 * Serializes ObstacleData into compiled XNA content at build time, writing its fields in one fixed
 * order, and names LevelReader as the runtime reader that must read them back in that same order.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

using LevelLibrary;
#endregion

namespace LevelLoadPipeLine
{
    [ContentTypeWriter]
    class LevelWriter : ContentTypeWriter<ObstacleData>
    {
        protected override void Write(ContentWriter output, ObstacleData value)
        {
            output.Write(value.SpriteEffectString);

            output.Write(value.IsAnimated);

            // No element count is written before these integer sequences, so the stream itself
            // carries no lengths.
            foreach (int i in value.AnimationTextureSequenceHelper)
            {
                output.Write(i);
            }

            foreach (int i in value.AnimationTimingSequenceHelper)
            {
                output.Write(i);
            }

            output.Write(value.ObstacleName);
            output.Write(value.Rotation);
            // GridCount becomes a Vector2, and Rect becomes a Vector4 holding X, Y, Width, Height,
            // which the reader must unpack.
            output.Write(new Vector2(value.GridCount.X, value.GridCount.Y));
            output.Write(new Vector4(value.Rect.X, value.Rect.Y, value.Rect.Width,
                value.Rect.Height));
            output.Write(value.GridPosition);
            output.Write(value.Speed);
            output.Write(value.VectorOffset);
            output.Write(value.ChildNamesHelper);

            foreach (int i in value.TexturePositionHelper)
            {
                output.Write(i);
            }

            output.Write(value.DepthLevel);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return typeof(LevelReader).AssemblyQualifiedName;
        }
    }
}
