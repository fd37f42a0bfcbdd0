/*
 * Gives each component type a static lookup of one enabled instance in the loaded scenes, cached
 * after the first successful search and cleared when any instance of that type is destroyed.
 */
using UnityEngine;

namespace BridaFen.SceneTransitionManager {
	public class PerSceneSingletonBase : MonoBehaviour{
		public bool isEnabled = true;
	}
	
	public class PerSceneSingleton<RealType> : PerSceneSingletonBase where RealType : PerSceneSingletonBase {
		static RealType instance;
		
		public static RealType Instance {
			get {
				RealType inst = FindInstance();
				if (inst == null)
					SceneTransitionManager.LogError(string.Format("Holy toledo, there is no {0} in the scene?", typeof(RealType).FullName));
				return inst;
			}
		}

		public static RealType FindInstance(){
			if (instance != null)
				return instance;
			RealType result = FindObjectOfType (typeof(RealType)) as RealType;
			// A first hit with isEnabled false is discarded and the full list is scanned for the
			// first enabled one. If none is found, null is stored and the next call searches
			// again.
			if (result != null && !result.isEnabled)
				result = null;
			if (result == null){
				foreach ( RealType element in FindObjectsOfType(typeof(RealType)) as RealType[] ) {
					if (element.isEnabled){
						result = element;
						break;
					}
				}
			}
			instance = result;
			return result;
		}

		public virtual void OnDestroy(){
			instance = null;
		}
	}
}
