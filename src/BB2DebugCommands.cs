/*
 * Registers console debug commands that call server debug endpoints for the current gamer and then
 * restart through the login scene, plus two time-scale toggles. AddCommands must run before the
 * commands exist in the console.
 */
using System;
using BridaFen;
using BridaFen.Supernova.Client;
using BridaFen.UIStack;

public class BB2DebugCommands : Singleton<BB2DebugCommands>
{
	public BB2DebugCommands()
	{
	}
	
	public void AddCommands()
	{
		// Handlers are bound by method name as a string, so renaming one of these methods breaks
		// its command.
		KGFConsole.AddCommand("ct", "Completes the tutorial", "Tutorial", this, "CompleteTutorial");
		KGFConsole.AddCommand("ra", "Resets the account", "Account", this, "ResetAccount");
		KGFConsole.AddCommand("gs1", "Normal gamespeed", "Speed", this, "NormalGameSpeed");
		KGFConsole.AddCommand("gs10", "Turbo gamespeed", "Speed", this, "TurboGameSpeed");
	}
	
	public void CompleteTutorial()
	{
		SendCommand("/debug/gamer/tutorial/complete", () =>
		                                              {
        		// A second request with worldId 1 marks all progress complete, and the home scene
        		// loads only after it answers.
        		string requestBody = string.Format("{{\"gamerId\":{0}, \"worldId\":1}}", ModelManager.Instance.Get<Gamer>().Id);
        		SupernovaRequest.Post<SupernovaResponse> ("/debug/gamer/progress/make_all",
      			requestBody, response =>
      			{
        			Restart(Scene.HomeScene);
      			});
		});
	}

    public void NormalGameSpeed()
    {
        UnityEngine.Time.timeScale = 1.0f;
    }

    public void TurboGameSpeed()
    {
        // Ten times normal speed; gs1 sets it back to 1.
        UnityEngine.Time.timeScale = 10.0f;
    }
	
	public void ResetAccount()
	{
		SendCommand("/debug/gamer/reset", () =>
		{
			Singleton<TutorialController>.Instance.Reset();
			Restart(Scene.StageScene);
		});
	}
	
	private void Restart(Scene scene)
	{
		// Clearing the login flag and setting OnLogin makes the login scene run again and, once
		// login finishes, replace the whole stack with the target scene.
		LoginSceneController.IsLoggedIn = false;
		LoginSceneController.OnLogin = () => 
		{ 
            UIViewStack.Instance.Push (new UISceneController (scene), StackBehaviour.ReplaceAll);
		};
        UIViewStack.Instance.Push (new UISceneController (Scene.LoginScene), StackBehaviour.ReplaceAll);
	}
	
	private void SendCommand(string path, Action onComplete)
	{
    	// Braces are doubled because string.Format treats single braces as placeholders; id 42
    	// gives {"gamerId":42}. The response body is not inspected before onComplete runs.
    	string requestBody = string.Format("{{\"gamerId\":{0}}}", ModelManager.Instance.Get<Gamer>().Id);
    	SupernovaRequest.Post<SupernovaResponse> (path,
    		requestBody, response => 
    		{
				onComplete();
			});
	}
}
