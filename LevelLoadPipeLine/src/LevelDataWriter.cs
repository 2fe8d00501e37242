#region Using Statements

using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

using LevelLibrary;
#endregion

namespace LevelLoadPipeLine
{
    [ContentTypeWriter]
    class LevelDataWriter : ContentTypeWriter<LevelData>
    {
        /// <summary>
        /// Field order here is the binary layout, so LevelDataReader must read the same values in
        /// this exact order.
        /// </summary>
        protected override void Write(ContentWriter output, LevelData value)
        {
            // The helper holds the count first, then the X,Y pairs.
            foreach (int i in value.SpawnPointsHelper)
            {
                output.Write(i);
            }

            output.Write(value.LevelName);
            output.Write(value.SectionNamesHelper);
            output.Write(value.SpriteSheetName);
            output.Write(value.LevelDescription);
            output.Write(value.MovementMaximum);
            output.Write(value.NextLevelName);
            output.Write(value.LavaPos);
            output.Write(value.FinishRopePosition);
            output.Write(value.BackgroundFileName);
            output.Write(value.BackgroundSoundFileName);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // Must name LevelDataReader's assembly-qualified type so the runtime can locate the
            // reader.
            return typeof(LevelDataReader).AssemblyQualifiedName;
        }
    }
}
