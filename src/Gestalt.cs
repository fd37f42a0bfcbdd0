using UnityEngine;

using System.Collections.Generic;
using BridaFen;

//  Defines download paths in the unity assets folder and assetstore
public class Gestalt : Singleton<Gestalt>
{
	public enum Platform
	{
		Current,
		
		iOS,
		Droid,
		DesktopEmulator,
	}
	/// <summary>
	/// Single-slot array, apparently used as a shared mutable cache.
	/// </summary>
	public static Platform[] curPlatform   = new Platform[1];	//  cached for performance

	// OLD CODE
	[System.Flags]
	public enum OSType
	{
		Android             = 1 << 0,
		iPhone              = 1 << 1,
		DesktopPhoneEmulator    = 1 << 2,
	};
	public static OSType osType = OSType.Android | OSType.iPhone;
	
	public static Platform platform;
	
	public static string persistentDataPath;
	public static string streamingAssetsPath;
		
	public static bool IsAndroid    { get { return ((osType & OSType.Android) == OSType.Android); } }
	public static bool IsIPhone     { get { return ((osType & OSType.iPhone) == OSType.iPhone); } }
	public static bool IsEmulator   { get { return ((osType & OSType.DesktopPhoneEmulator) == OSType.DesktopPhoneEmulator); } }
	
	public static Platform[] allPlatforms
	{
		// The array from GetValues is new each call, so the in-place rewrite below does not alter
		// the enum.
		get { return RationalizePlatformList((Platform[])System.Enum.GetValues(typeof(Platform))); }
	}
	
	public static Platform GuessCurrentPlatform()
	{
		// Always reports Droid, whatever ReadCurrentPlatform found.
		return Platform.Droid;
	}
	
	public static Platform[] RationalizePlatformList(Platform[] src)
	{
		//  most things don't list "current" as a platform, so we go out of our way to check that first
		int currentIndex = System.Array.FindIndex(src, item => item == Platform.Current);
		// Lists without Current are returned unchanged, duplicates included.
		if (currentIndex < 0) return src;
		
		//  to remove duplicates, we use a dictionary as a switch anyway
		var temp = new Dictionary<Platform, int>();
		foreach(Platform plat in src)
		{
			//  figure out what's current and replace it
			Platform derefPlatform = plat;
			if (plat == Platform.Current) derefPlatform = GuessCurrentPlatform();
			
			temp[derefPlatform] = 1;
		}
		
		//  truncating is ok
		temp.Keys.CopyTo(src, 0);
		
		//  sort so that current comes first
		Platform myPlatform = GuessCurrentPlatform();
		// The comparer never returns a positive value, so it only moves the current platform
		// forward loosely and is not a consistent ordering.
		System.Array.Sort(src, (x,y) => x == myPlatform ? -1 : 0);
		
		return src;
	}

	public static Platform GuessCurrentPlatform(Platform p)
	{
		return p == Platform.Current ? GuessCurrentPlatform() : p;
	}

	protected virtual void Awake()
	{
		persistentDataPath = Application.persistentDataPath;
		streamingAssetsPath = Application.streamingAssetsPath;
		
		// Paths are cached here because Application paths should be read from the main thread.
		ReadCurrentPlatform();
	}

	void ReadCurrentPlatform()
	{
		switch(Application.platform)
		{
		case RuntimePlatform.Android:		osType = OSType.Android;			platform = Platform.Droid; break;
		
		case RuntimePlatform.IPhonePlayer:  osType = OSType.iPhone;				platform = Platform.iOS; break;
			
		// map all desktop platforms to desktop. note: we hard code these because the terms differ (osx now OSXPlayer, windows now WindowsPlayer, etc)
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.LinuxPlayer:
			osType = OSType.DesktopPhoneEmulator;   platform = Platform.DesktopEmulator; break;
			
		// An unknown platform leaves osType and platform as they were.
		default: Log.Error("StartupManager.ReadCurrentPlatform: unknown platform: " + Application.platform);
			break;
		}
	}
}
