/*
 * Restarts the app by clearing the login flag, replacing the scene stack with the splash scene and
 * calling SingletonManager.Destroy in that push's callback.
 */
using System;
using UnityEngine;
using BridaFen.MVP;

public class RestartService
{
  private static Action OnRestart;
  public static void Restart ()
  {
    Log.Info("Application restart requested");
    LoginSceneController.IsLoggedIn = false;
    Singleton<MVPStack>.Instance.Push(new Scene(SceneName.SplashScene), StackBehaviour.ReplaceAll, () => {
      SingletonManager.Destroy();
    });
  }
}
