namespace PlatformerEngine
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using GameLibraries;
    using Soopah.Xna.Input;
    using LevelLibrary;
}
