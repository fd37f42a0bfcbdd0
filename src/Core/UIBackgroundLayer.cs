using UnityEngine;

namespace Core
{
	/// <summary>
	/// The background behind a screen, loaded into bgProxy: per race or per gacha by id
	/// (Shared/UIBackground/{Type}/{id}), or from directPath.
	/// </summary>
	public class UIBackgroundLayer : MonoBehaviour
	{
		public enum Type
		{
			Race,
			Gacha,
			DirectPath,
		}

		public PrefabProxy bgProxy;
		public Type type;
		public int id;
		public string directPath;

		public void SetData(Type type, int id)
		{
			this.type = type;
			this.id = id;
			UpdateProxy();
		}

		/// <summary>
		/// Loads the background that type and id (or directPath) name.
		/// </summary>
		public void UpdateProxy()
		{
			if (type == Type.DirectPath)
			{
				bgProxy.ChangeAsset(AssetPath.GetUIBackgroundAssetPath(directPath));
			}
			else
			{
				bgProxy.ChangeAsset(AssetPath.GetUIBackgroundAssetPath(type.ToString(), id));
			}
		}
	}
}
