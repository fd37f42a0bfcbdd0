using UnityEngine;

namespace BridaFen.Vellenex.Utilities {

	/// <summary>
	/// Looks for a component around a watcher: on the object and its ancestors (Up), in the
	/// object's subtree (Down), or in the subtrees of its ancestors, nearest first (UpWide).
	/// </summary>
	public static class ComponentUtility {

		public static T GetComponentUp<T>(Component origin) where T : Component {

			if (origin == null) {
				return null;
			}

			return origin.GetComponentInParent<T>();
		}

		public static T GetComponentDown<T>(Component origin) where T : Component {

			if (origin == null) {
				return null;
			}

			return origin.GetComponentInChildren<T>();
		}

		/// <summary>
		/// Each ancestor's whole subtree is searched, so siblings and cousins are found too.
		/// </summary>
		public static T GetComponentUpWide<T>(Component origin) where T : Component {

			if (origin == null) {
				return null;
			}

			for (Transform scan = origin.transform.parent; scan != null; scan = scan.parent) {
				T found = scan.GetComponentInChildren<T>();
				if (found != null) {
					return found;
				}
			}

			return null;
		}
	}

}
