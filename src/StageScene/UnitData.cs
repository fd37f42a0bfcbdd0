/*
 * Pairs a stage unit's data with its scene object. Assigning the object immediately refreshes its
 * StageUnitIcon with the unit's total HP, team halo and leader portrait, and UpdateObject does
 * nothing while no object is assigned.
 */
using UnityEngine;

namespace StageScene {
    public class UnitData {

        public readonly GamerCurrentStage.GamerStageUnit Data;
        private GameObject gameObject;

        public UnitData(GamerCurrentStage.GamerStageUnit gamerStageUnit) {
            this.Data = gamerStageUnit;
        }

        public GameObject GameObject {
            get {
                return this.gameObject;
            }
            set {
                this.gameObject = value;
                this.UpdateObject();
            }
        }

        public void UpdateObject() {
            if (this.GameObject != null) {
                var unitIcon = this.GameObject.GetComponent<StageUnitIcon>();
                unitIcon.SetHp(this.Data.GetTotalHp());
                unitIcon.SetTeam((Const.Team)this.Data.Team);
                unitIcon.SetPortrait(this.Data.Leader.CharId);
            }
        }
    }
}
