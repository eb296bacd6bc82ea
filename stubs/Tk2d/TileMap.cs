// Stand-in for the 2D Toolkit plug-in (tk2d): the tile-map namespace, imported but unused by the game.
namespace tk2dRuntime.TileMap
{
    internal static class TileMapPlaceholder
    {
    }
}
