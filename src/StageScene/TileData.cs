/*
 * Holds one tile's stage state: its id, position text and area type, the units standing on it, the
 * units that may move there, and the scene object it is bound to. Units on a tile are stacked by z
 * depth, so each placement or removal re-spaces them from the tile's position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StageScene {

    public class TileData {

        public int TileId;
        public string Pos;
        public int AreaType;
        private bool isSelectable = false;
        private List<UnitData> units = new List<UnitData>();
        private List<UnitData> movableUnits = new List<UnitData>();
        private UnityEngine.GameObject gameObject;

        public List<UnitData> Units {
            get {
                return units;
            }
        }

        public List<UnitData> MovableUnits {
            get {
                return movableUnits;
            }
        }

        public bool IsSelectable {
            get {
                return isSelectable;
            }
        }

        public GameObject GameObject {
            get {
                return this.gameObject;
            }
            // The assigned object must carry a StageTile, which receives this tile's id so the
            // scene object can be matched back to its data.
            set {
                this.gameObject = value;
                var stageTile = value.GetComponent<StageTile>();
                stageTile.TileId = this.TileId;
            }
        }

        public TileData(int tileId, string pos, int areaType) {
            TileId = tileId;
            Pos = pos;
            AreaType = areaType;
        }

        /// <summary>
        /// GameObject must already be assigned, since its StageTile shows or hides the target
        /// marker.
        /// </summary>
        public void SetSelectable(bool isSelectable) {
            this.isSelectable = isSelectable;
            var stageTile = this.GameObject.GetComponent<StageTile>();
            stageTile.SetTargetAnimation(isSelectable);
        }

        public void AddMovableUnit(UnitData unit) {
            this.movableUnits.Add(unit);
        }

        public void ResetMovableUnits() {
            this.movableUnits.Clear();
        }

        public Vector3 GetUnitPosition() {
            var position = this.GameObject.transform.position;
            // Depth steps 0.01 lower per unit already present; with two units on the tile the next
            // goes at z -4.02.
            return new Vector3(position.x, position.y, -4f - this.units.Count * 0.01f);
        }

        public void RemoveUnit(UnitData unit) {
            this.units.Remove(unit);
            this.RefreshUnitOrder();
        }

        public void SetUnit(UnitData unit) {
            // The position is set even for a unit already on the tile; only the list add and the
            // re-spacing are skipped.
            unit.GameObject.transform.position = this.GetUnitPosition();
            if (this.units.Contains(unit)) {
                return;
            }
            this.units.Add(unit);
            this.RefreshUnitOrder();
        }

        public void RefreshUnitOrder() {
            var position = this.GameObject.transform.position;
            for (var i = 0; i < this.units.Count; i++) {
                this.Units[i].GameObject.transform.position = new Vector3(position.x, position.y, -4f - i * 0.01f);
            }
        }
    }
}
