/*
 * Checks InputHandler's keyboard edges, CelAnimationManager's choice of cel and SoundManager's cue
 * handling on one shared DeviceGame that has a real graphics device but never runs its loop.
 * SheetContent replaces the game's content manager so the animation test draws a texture made in
 * code and learns which asset name was asked for; DrawnColour renders into a 2x2 target and reads
 * it back.
 */
using System.IO;
using GameLibraries;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PlatformerEngine.Tests
{
    /// <summary>
    /// The rules of the game's own library that the game leans on. Runs under xvfb-run with
    /// ALSOFT_DRIVERS=null (a window for the graphics device, a null output for sound).
    /// </summary>
    public class GameLibrariesTests
    {
        public class DeviceGame : Game
        {
            public DeviceGame()
            {
                // The GraphicsDeviceManager adds itself to Services as IGraphicsDeviceManager, and
                // CreateDevice makes the device now instead of when Run starts.
                new GraphicsDeviceManager(this);
                ((IGraphicsDeviceManager)Services.GetService(typeof(IGraphicsDeviceManager))).CreateDevice();
            }
        }

        /// <summary>Hands out one sheet made in code for any asset name, keeping the name asked for.</summary>
        class SheetContent : ContentManager
        {
            public Texture2D Sheet;
            public string AssetName;

            public SheetContent(Game game) : base(game.Services) { }

            /// <summary>
            /// The type argument is not checked: loading anything but a Texture2D, or a type it
            /// derives from, throws InvalidCastException.
            /// </summary>
            public override T Load<T>(string assetName)
            {
                AssetName = assetName;
                return (T)(object)Sheet;
            }
        }

        // Never disposed: a disposed Game closes OpenAL for the rest of the process.
        private static readonly DeviceGame m_Game = new DeviceGame();

        [Fact]
        public void KeyPressIsSeenOnceAndItsReleaseOnce()
        {
            new InputHandler(m_Game);
            // The test expects the InputHandler constructor to register the handler as the game's
            // IInputHandler service.
            KeyboardHandler keys = ((IInputHandler)m_Game.Services.GetService(typeof(IInputHandler))).KeyboardState;

            // Frames traced: J down (pressed), J down again (held, not pressed), J up (released),
            // J still up (not released again), so each edge is reported for one frame only.
            keys.Update(new KeyboardState(Keys.J));
            Assert.True(keys.WasKeyPressed(Keys.J));
            keys.Update(new KeyboardState(Keys.J));
            Assert.False(keys.WasKeyPressed(Keys.J));
            Assert.True(keys.IsHoldingKey(Keys.J));
            Assert.False(keys.HasReleasedKey(Keys.J));
            keys.Update(new KeyboardState());
            Assert.True(keys.HasReleasedKey(Keys.J));
            keys.Update(new KeyboardState());
            Assert.False(keys.HasReleasedKey(Keys.J));
        }

        [Fact]
        public void DrawShowsTheCelOfTheFrameSet()
        {
            // Two 2x2 cels side by side: red, then green.
            Texture2D sheet = new Texture2D(m_Game.GraphicsDevice, 4, 2);
            // Row-major data: each row is red, red, lime, lime, so pixel columns 0 and 1 are the
            // red cel and 2 and 3 the lime one.
            sheet.SetData(new[] { Color.Red, Color.Red, Color.Lime, Color.Lime, Color.Red, Color.Red, Color.Lime, Color.Lime });
            SheetContent content = new SheetContent(m_Game) { Sheet = sheet };
            m_Game.Content = content;
            CelAnimationManager manager = new CelAnimationManager(m_Game, @"SpriteSheets\Player");
            manager.AddAnimation("Playerrun", "player", new CelRange(1, 1, 2, 1), 2, 2, 2, 9);
            // Adding the same animation name a second time must not throw.
            manager.AddAnimation("Playerrun", "player", new CelRange(1, 1, 2, 1), 2, 2, 2, 9);
            Assert.Equal(@"SpriteSheets\Player\player", content.AssetName);

            // Frame numbers start at 0, so frame 1 is the second, lime cel and the last of the
            // two.
            manager.SetFrame("Playerrun", 1);
            Assert.Equal(Color.Lime, DrawnColour(manager));
            Assert.True(manager.IsLastFrame("Playerrun"));
            manager.SetFrame("Playerrun", 0);
            Assert.Equal(Color.Red, DrawnColour(manager));
            Assert.False(manager.IsLastFrame("Playerrun"));
        }

        private Color DrawnColour(CelAnimationManager manager)
        {
            GraphicsDevice device = m_Game.GraphicsDevice;
            using RenderTarget2D target = new RenderTarget2D(device, 2, 2);
            using SpriteBatch batch = new SpriteBatch(device);
            device.SetRenderTarget(target);
            device.Clear(Color.Black);
            // Opaque blending and point sampling keep the cel's colour exact, so it compares equal
            // to Color.Lime or Color.Red.
            batch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp);
            manager.Draw(new GameTime(), "Playerrun", batch, Vector2.Zero, Color.White, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None);
            batch.End();
            device.SetRenderTarget(null);
            Color[] pixels = new Color[4];
            target.GetData(pixels);
            // All four pixels must match, so the 2x2 cel drawn at the origin has to fill the
            // target with one colour.
            Assert.All(pixels, pixel => Assert.Equal(pixels[0], pixel));
            return pixels[0];
        }

        [Fact]
        public void CuePlaysUntilStoppedAndUnknownCuesDoNothing()
        {
            string folder = Directory.CreateTempSubdirectory().FullName + "/";
            WriteSilentWav(folder + "gate rising.wav");
            SoundManager sound = new SoundManager(m_Game, "soundLib", "soundLib.xap", folder);

            // Neither name has a sound file, so playing and stopping them must do nothing and not
            // throw.
            sound.Play(" 1");
            sound.Stop("");
            Assert.False(sound.IsPlaying(" 1"));
            sound.Play("gate rising");
            Assert.True(sound.IsPlaying("gate rising"));
            sound.Stop("gate rising");
            // IsPlaying is checked only after an Update that follows Stop.
            sound.Update(new GameTime());
            Assert.False(sound.IsPlaying("gate rising"));
            Directory.Delete(folder, true);
        }

        /// <summary>One second of silence: 16-bit mono PCM at 22050 Hz.</summary>
        private static void WriteSilentWav(string path)
        {
            const int rate = 22050, dataBytes = rate * 2;
            using BinaryWriter writer = new BinaryWriter(File.Create(path));
            // BinaryWriter writes these ASCII chars as one byte each and the integers
            // little-endian, as the WAV format needs.
            writer.Write("RIFF".ToCharArray());
            // The RIFF size counts everything after these 8 bytes: 36 header bytes plus 44100 data
            // bytes, 44136.
            writer.Write(36 + dataBytes);
            writer.Write("WAVEfmt ".ToCharArray());
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(rate);
            // Byte rate 44100 = 22050 samples times 2 bytes, then block align 2 bytes and 16 bits
            // per sample; the format tag and channel count above are 1 (PCM) and 1 (mono).
            writer.Write(rate * 2);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write("data".ToCharArray());
            writer.Write(dataBytes);
            writer.Write(new byte[dataBytes]);
        }
    }
}
