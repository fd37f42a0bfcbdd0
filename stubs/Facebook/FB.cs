// Stand-in for the Facebook Unity SDK 6.x: the FB entry point (global namespace), FBResult, the
// Facebook.* loader types that the in-tree IOSFacebookLoader uses, and the SDK's delegates.
// There is no Facebook app on this machine: Init completes, and Login answers not logged in (no error).
using System;
using Facebook;
using UnityEngine;

public sealed class FB
{
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	/// <summary>Empty while nobody is logged in.</summary>
	public static string AccessToken
	{
		get { return string.Empty; }
	}

	public static string UserId
	{
		get { return string.Empty; }
	}

	/// <summary>The platform part made by a loader, if one ran.</summary>
	public static IFacebook FacebookImpl { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = false;
		if (callback != null)
		{
			callback(new FBResult("{\"is_logged_in\":false}"));
		}
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	/// <summary>Puts the platform part of the SDK in place when its game object starts.</summary>
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		public void Start()
		{
			FacebookImpl = fb;
			Destroy(this);
		}
	}
}

/// <summary>The answer to an SDK call: Text, or Error when it failed.</summary>
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate(FBResult result);

	/// <summary>The platform part of the SDK.</summary>
	public interface IFacebook
	{
	}

	/// <summary>The iOS platform part; here it does nothing.</summary>
	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}

	public enum IfNotExist
	{
		AddNew,
		ReturnNull,
	}

	/// <summary>Keeps the SDK's components on one game object.</summary>
	public static class FBComponentFactory
	{
		public const string gameObjectName = "UnityFacebookSDKPlugin";
		static GameObject facebookGameObject;

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			if (!facebookGameObject)
			{
				facebookGameObject = new GameObject(gameObjectName);
				UnityEngine.Object.DontDestroyOnLoad(facebookGameObject);
			}
			T component = facebookGameObject.GetComponent<T>();
			if (!component && ifNotExist == IfNotExist.AddNew)
			{
				component = facebookGameObject.AddComponent<T>();
			}
			return component;
		}
	}
}
