// The start: a short host that plays Unity's part for the game's code. It runs the engine
// stand-in's frame loop, loads the first scene (SplashScene, or the scene named on the command
// line, as the editor plays an open scene) and runs frames until the game quits or the frame
// limit passes.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "SplashScene";
		int frames = 3000;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames" && i + 1 < args.Length)
			{
				frames = int.Parse(args[++i]);
			}
			else if (args[i] == "--data" && i + 1 < args.Length)
			{
				Application.DataRoot = args[++i];
			}
			else
			{
				scene = args[i];
			}
		}
		Start(scene);
		Engine.Run(frames, null, 5);
		Console.WriteLine("Host stopped after " + Time.frameCount + " frames; scenes: " + string.Join(" -> ", Engine.LoadedScenes));
		return 0;
	}

	/// <summary>Registers the scene table and loads the first scene, as Unity does at launch.</summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		ForgetSingletons();
		SceneTable.Register();
		// The SDK's web channel (billing, support) talks to the server the client is set to.
		SELLEVAN.Internal.Web.SDKWebUtil.BaseUrl = AppConfig.GetEnvUrl;
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// A new start is a new process: the singletons' static instances are forgotten with the
	/// objects that held them, and so is the main-thread work that the old run still had queued.
	/// </summary>
	static void ForgetSingletons()
	{
		var queue = (System.Collections.Generic.Queue<Action>)typeof(WorkQueue).GetField("queue", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		lock (queue)
		{
			queue.Clear();
		}
		foreach (var type in typeof(SplashSceneController).Assembly.GetTypes())
		{
			for (var t = type.BaseType; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && !t.ContainsGenericParameters)
				{
					var field = t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic);
					if (field != null && !field.IsLiteral)
					{
						field.SetValue(null, null);
					}
				}
			}
		}
	}
}
