/*
 * Drives the settings screen's SE and BGM switches. Each SettingItem slides its switch image to
 * the on or off position and saves its type's volume as exactly 1 or 0. The controller seeds both
 * items from Config when the scene starts.
 */
using UnityEngine;

namespace SettingsScene {
	public class SettingItem : MonoBehaviour {

		public GameObject switchImage;
		public Vector3 onPosition;
		public Vector3 offPosition;
		public enum Type{
			SE, BGM,
			Some,
		};

		public Type type;

		private bool isValid;
		public void SetValid(bool isValid){
			this.isValid = isValid;
			if(isValid){
				switchImage.transform.localPosition = onPosition;
			}else{
				switchImage.transform.localPosition = offPosition;
			}
			switch(type){
			case Type.SE:
				Config.SaveSEVolume(isValid?1f:0f);
				break;
			case Type.BGM:
				Config.SaveBGMVolume(isValid?1f:0f);
				break;
			case Type.Some:
				break;
			}
		}
		public void ToggleButtonClicked(){
			SetValid(!isValid);
		}
		
	}
	public class SettingsSceneController : BBSceneControllerBase {
		public SettingItem SEItem;
		public SettingItem BGMItem;

		// Use this for initialization
		void Start () {
			// A saved 0.4 counts as on, and SetValid then saves it back as 1.
			SEItem.SetValid(Config.SEVolume > 0);
			BGMItem.SetValid(Config.BGMVolume > 0);
		}

	}
}
