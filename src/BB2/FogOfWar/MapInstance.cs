/*
 * Records which revealers cover which tiles of a grid, so the fog can ask whether a point is
 * visible or what state a tile is in. InitializeZones must run before InitializePositions, because
 * the boundary arrays are sized from the tile counts, and MapTransform must be set before any
 * position lookup. UpdateRevealedPosition turns a world position and radius into a tile rectangle
 * by binary search over the boundary arrays, removes the entity's ID from the tiles it held, and
 * adds the ID to every tile in the new rectangle. IsVisible and GetRevealedStatusForTile then read
 * each tile's ID list together with each entity's latest reveal type.
 */
namespace BB2.FogOfWar
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class MapInstance
    {
#pragma warning disable SA1401 // Disables check since direct access is semantically required
        /// <summary>
        /// _zones[x, y] lists the IDs of the entities covering tile (x, y); an ID appears at most
        /// once per tile, because each update first removes it from every tile it held.
        /// </summary>
        public List<int>[,] _zones;
#pragma warning restore SA1401 // Disables check since direct access is semantically required
 
        /// <summary>
        /// Keyed by the ID passed to UpdateRevealedPosition; an entry is created on its first
        /// update and is not removed anywhere in this class.
        /// </summary>
        private Dictionary<int, MapEntity> Entities;

        /// <summary>
        /// Tile boundary coordinates in map-local space; they ascend when the factors are positive,
        /// which Array.BinarySearch needs.
        /// </summary>
        public float[] _xPositions { get; private set; }

        public float[] _yPositions { get; private set; }

        public MapInstance()
        {
            Entities = new Dictionary<int, MapEntity>();
        }

        public Transform MapTransform;

        public class MapPosition
        {
            public int x;
            public int y;

            public MapPosition(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        protected class MapEntity
        {
            public RevealedStatus RevealType;

            public List<MapPosition> UsedTiles;

        }

        private int _horizontalTiles;
        private int _verticalTiles;

        public void InitializeZones(int horizontalTiles, int verticalTiles)
        {
            _horizontalTiles = horizontalTiles;
            _verticalTiles = verticalTiles;
            // One extra slot in each direction, so indices run from 0 to horizontalTiles and from
            // 0 to verticalTiles, matching the boundary arrays.
            _zones = new List<int>[_horizontalTiles + 1, _verticalTiles + 1];

            for (var x = 0; x <= _horizontalTiles; ++x)
            {
                for (var y = 0; y <= _verticalTiles; ++y)
                {
                    _zones[x, y] = new List<int>();
                }
            }
        }

        public void InitializePositions(float xFactor, float yFactor, float initialX, float initialY)
        {
            _xPositions = new float[_horizontalTiles + 1];
            _yPositions = new float[_verticalTiles + 1];

            _xPositions[0] = initialX;
            for (var x = 1; x <= _horizontalTiles; ++x)
            {
                // For example, initialX 0 with xFactor 2 and 3 tiles gives boundaries 0, 2, 4, 6.
                _xPositions[x] = _xPositions[0] + xFactor * x;
            }

            _yPositions[0] = initialY;
            for (var y = 1; y <= _verticalTiles; ++y)
            {
                _yPositions[y] = _yPositions[0] + yFactor * y;
            }
        }

        public ZoneLocation GetLocationFromPosition(Vector3 position, float radius)
        {
            var location = new ZoneLocation();

            // The radius is halved, so the box is radius wide and radius tall around the point.
            var r = radius * 0.5f;
            // Converts the point into the map's local space, where the boundary arrays are
            // compared.
            var mapPosition = MapTransform.InverseTransformPoint(position);
            var left = mapPosition.x - r;
            var right = mapPosition.x + r;
            var bottom = mapPosition.y - r;
            var top = mapPosition.y + r;

            // With boundaries 0, 2, 4, 6, point x 3 and radius 2, left is 2 and right is 4; both
            // hit boundaries exactly, giving tiles 1 to 2.
            location.minXTile = GetMinTile(_xPositions, left);
            location.minYTile = GetMinTile(_yPositions, bottom);
            location.maxXTile = GetMaxTile(_xPositions, right);
            location.maxYTile = GetMaxTile(_yPositions, top);

            return location;
        }

        public bool IsVisible(Vector3 position, float radius)
        {
            var location = GetLocationFromPosition(position, radius);

            // Returns on the first Visible entity in any covered tile; Revealed entities alone
            // never make a point visible.
            for (var x = location.minXTile; x <= location.maxXTile; ++x)
            {
                for (var y = location.minYTile; y <= location.maxYTile; ++y)
                {
                    var zoneArray = _zones[x, y];
                    for (int i = 0, len = zoneArray.Count; i < len; ++i)
                    {
                        if (Entities[zoneArray[i]].RevealType == RevealedStatus.Visible)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public void UpdateRevealedPosition(int unitId, Vector3 position, float radius, RevealedStatus status)
        {
            UpdateRevealedPosition(unitId, GetLocationFromPosition(position, radius), status);
        }

        private void UpdateRevealedPosition(int unitId, ZoneLocation location, RevealedStatus status)
        {
            // An ID seen for the first time gets a new entity with an empty tile list.
            MapEntity entity = Entities.TryGetValue(unitId, null);
            if (entity == null) {
                entity = new MapEntity();
                entity.UsedTiles = new List<MapPosition>();
                Entities[unitId] = entity;
            }

            // The status is overwritten on every update, so a change of type applies to all tiles
            // the entity covers.
            entity.RevealType = status;
            // The old tiles are cleared before the new rectangle is added, so a moving revealer
            // leaves no ID behind.
            for (int i = 0, len = entity.UsedTiles.Count; i < len; ++i)
            {
                var position = entity.UsedTiles[i];
                _zones[position.x, position.y].Remove(unitId);
            }
            entity.UsedTiles.Clear();

            for (var x = location.minXTile; x <= location.maxXTile; ++x)
            {
                for (var y = location.minYTile; y <= location.maxYTile; ++y)
                {
                    _zones[x, y].Add(unitId);
                    entity.UsedTiles.Add(new MapPosition(x, y));
                }
            }
        }

        private int GetMinTile(float[] positions, float position)
        {
            var result = Array.BinarySearch(positions, position);
            if (result < 0)
            {
                // ~result is the index of the first boundary larger than the position.
                var spotPosition = ~result;
                if (spotPosition == positions.Length)
                {
                    // A position beyond the last boundary clamps to the last index, and one below
                    // the first boundary clamps to 0.
                    return positions.Length - 1;
                }

                if (spotPosition == 0)
                {
                    return 0;
                }

                // Takes the boundary just below the position. For example, boundaries 0, 2, 4, 6
                // and position 3 give insertion index 2, so the result is 1.
                return spotPosition - 1;
            }

            return result;
        }

        private int GetMaxTile(float[] positions, float position)
        {
            var result = Array.BinarySearch(positions, position);
            if (result < 0)
            {
                var spotPosition = ~result;
                if (spotPosition == positions.Length)
                {
                    return positions.Length - 1;
                }

                if (spotPosition == 0)
                {
                    return 0;
                }

                // For example, boundaries 0, 2, 4, 6 and position 5 give insertion index 3, so the
                // result is 2.
                return Math.Max(0, spotPosition - 1);
            }

            return result;
        }

        public RevealedStatus GetRevealedStatusForTile(int x, int y)
        {
            // Indexes past the grid's far edge read as Hidden.
            if (_zones.GetLength(0) <= x || _zones.GetLength(1) <= y)
            {
                return RevealedStatus.Hidden;
            }

            var zone = _zones[x, y];
            if (zone == null || zone.Count == 0)
            {
                return RevealedStatus.Hidden;
            }

            var seen = false;

            // A Visible entity wins at once; otherwise any Revealed entity makes the tile
            // Revealed, and a tile holding only Hidden entities stays Hidden.
            foreach (var entityId in zone)
            {
                switch (Entities[entityId].RevealType)
                {
                    case RevealedStatus.Revealed:
                        seen = true;
                        break;
                    case RevealedStatus.Visible:
                        return RevealedStatus.Visible;
                    default:
                        break;
                }
            }

            return seen ? RevealedStatus.Revealed : RevealedStatus.Hidden;
        }
    }
}
