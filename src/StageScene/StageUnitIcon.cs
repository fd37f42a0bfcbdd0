/*
 * Fills a unit icon on the stage with its HP text, a halo showing player or enemy side, and a face
 * portrait located by character id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StageScene {

    public class StageUnitIcon : MonoBehaviour {

        public const float HpChangeTime = 0.5f;

        public UILabel hpLabel;

        public GameObject haloPlayer;
        public GameObject haloEnemy;

        public TextureReplaceProxy portrait;

        public const float UnitAppearTime = 0.25f;
        public const float UnitDisappearTime = 0.25f;

        public void SetHp(int hp) {
            hpLabel.text = hp.ToString();
        }

        public void SetTeam(Const.Team team) {
            // A team other than Player or Enemy leaves both halos as they were.
            switch (team) {
            case Const.Team.Player:
                haloPlayer.SetActive(true);
                haloEnemy.SetActive(false);
                break;
            case Const.Team.Enemy:
                haloPlayer.SetActive(false);
                haloEnemy.SetActive(true);
                break;
            }
        }

        public void SetPortrait(int characterId) {
            // Icons without a portrait proxy skip the asset change.
            if (portrait != null) {
                var portraitPath = this.GetPortraitPath(characterId);
                portrait.ChangeAsset(portraitPath);
            }
        }

        public void UpdateStatus(List<GamerCurrentStage.GamerStageUnit> units) {
            var innerText = string.Empty;
            // Walks the list backwards, so HP totals 10, 20, 30 become the label "30,20,10"; an
            // empty list clears the label.
            for (var i = units.Count - 1; i >= 0; i--) {
                innerText += units[i].GetTotalHp();
                if (i > 0) {
                    innerText += ",";
                }
            }
            hpLabel.text = innerText;
        }

        private string GetPortraitPath(int characterId) {
            // The character id is used as the folder name under the character asset bundles
            // directory.
            var path = string.Format("Assets/AssetBundles/Characters/{0}/face_ab.png", characterId);
            return path;
        }
    }
}
