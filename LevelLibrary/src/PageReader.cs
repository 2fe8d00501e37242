/*
 * Reads a Page from a compiled content stream in a fixed order: file name, position, size, time
 * span, shake and fade flags, then shake speed and strength. The page still needs Init before it
 * can be drawn.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
namespace LevelLibrary
{
    public class PageReader : ContentTypeReader<Page>
    {
        protected override Page Read(ContentReader input, Page existingInstance)
        {
            Page tPage = new Page();

            tPage.FileName = input.ReadString();
            tPage.Position = input.ReadVector2();
            tPage.Size = input.ReadVector2();

            tPage.TimeSpan = input.ReadInt32();
            tPage.Shake = input.ReadBoolean();
            tPage.Fade = input.ReadBoolean();
            tPage.ShakeSpeed = input.ReadSingle();
            tPage.ShakeStrength = input.ReadSingle();

            return tPage;                
        }
    }
}
