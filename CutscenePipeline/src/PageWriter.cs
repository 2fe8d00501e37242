/*
 * Serializes a Page into compiled XNA content at build time and names the runtime reader type that
 * loads it back.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using LevelLibrary;

namespace CutscenePipeline
{
    [ContentTypeWriter]
    class PageWriter : ContentTypeWriter<Page>
    {
        protected override void Write(ContentWriter output, Page value)
        {
            // These eight writes define the binary layout, so the reader has to read the fields in
            // exactly this order.
            output.Write(value.FileName);
            output.Write(value.Position);
            output.Write(value.Size);
            output.Write(value.TimeSpan);
            output.Write(value.Shake);
            output.Write(value.Fade);
            output.Write(value.ShakeSpeed);
            output.Write(value.ShakeStrength);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // The assembly-qualified name lets the runtime locate PageReader when the content
            // loads.
            return typeof(PageReader).AssemblyQualifiedName;
        }
    }
}
