namespace GameLibraries
{
    /// <summary>Tile sizes in pixels.</summary>
    public static class Settings
    {
        public const int TILE_WIDTH = 32;
        public const int TILE_HEIGHT = 32;
        public const int TILE_HALF_WIDTH = 16;
    }

    /// <summary>Tile sizes in pixels, as the enemies read them.</summary>
    public static class TileMap
    {
        public const int TILEWIDTH = 32;
        public const int TILEHEIGHT = 32;
    }

    /// <summary>
    /// Frames-per-second display; Game1 declares a field of it and uses no member.
    /// </summary>
    public class FPS
    {
    }
}
