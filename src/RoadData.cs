/*
 * Holds a road's two end tiles, fixed at construction, and a settable GameObject for its scene
 * object.
 */
using ThriftMasterData;
using UnityEngine;

public class RoadData
{
    public readonly TileData StartTile;
    public readonly TileData EndTile;
    public GameObject GameObject;

    public RoadData(TileData startTile, TileData endTile)
    {
        StartTile = startTile;
        EndTile = endTile;
    }
}
