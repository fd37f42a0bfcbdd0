/*
 * Holds a growing set of revealed tile IDs. Tiles are only ever added, so a revealed tile stays
 * visible until the set is replaced through the property, and repeated IDs are absorbed by the
 * HashSet.
 */
namespace BB2.FogOfWar
{
    using System.Collections.Generic;

    public class TiledMapInstance
    {
        public TiledMapInstance()
        {
            CurrentRevealedTiles = new HashSet<int>();
        }

        public HashSet<int> CurrentRevealedTiles { get; set; }

        public bool IsVisible(int tileId)
        {
            return CurrentRevealedTiles.Contains(tileId);
        }

        public void UpdateRevealedTileMapPosition(params int[] tileIds)
        {
            foreach (var tileId in tileIds)
            {
                this.CurrentRevealedTiles.Add(tileId);
            }
        }
    }
}
