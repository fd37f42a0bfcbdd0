/*
 * Sets a tile's sprite from its terrain or base type. Since the enum starts at 1, sprites[0] must
 * be the MyBase sprite and sprites[6] the Fortress one, in enum order.
 */
using UnityEngine;

namespace StageScene {

    [RequireComponent(typeof(SpriteRenderer))]
    public class TileProp : MonoBehaviour {

        public enum PropType {
            MyBase = 1,
            EnemyBase = 2,
            Field = 3,
            Mountain = 4,
            Forest = 5,
            River = 6,
            Fortress = 7
        }

        private PropType type;

        public PropType Type {
            get {
                return this.type;
            }
            set {
                this.type = value;
                var sr = this.GetComponent<SpriteRenderer>();
                sr.sprite = this.sprites[(int)this.type - 1];
            }
        }

        public Sprite[] sprites;
    }
}
