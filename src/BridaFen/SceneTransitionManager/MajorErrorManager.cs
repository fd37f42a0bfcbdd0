/*
 * Routes major error reports to subscribed handlers, formatting the message and letting at most
 * one report show at a time, ranked by severity. Each handler gets a done callback that clears the
 * showing state and then runs the optional retry action.
 */
using UnityEngine;
using System;

namespace BridaFen.SceneTransitionManager {
	public static class MajorErrorManager {

		public enum CoreCode {
			LogError,
		}

		public delegate void HandlerDelegate( Situation situation, Action doneAction, string code, string message);
		public static event HandlerDelegate Handlers;

		public enum Situation {
			Nothing,
			Verbose,
			Retry,
			Fatal,
		}
		static Situation isShowing;

		public static void Show( Situation situation, string code, string message, params object[] args ){
			Show(situation, null, code, message, args);
		}
		public static void Show( Situation situation, Action retryAction, string code, string message, params object[] args ){
			if (args != null && args.Length>0)
				message = string.Format(message, args);

			WorkQueue.Do( ()=>{return null;}, resp=>{
				if (Handlers == null)
					return;

				// A report is dropped while one of equal or higher severity is showing: Verbose
				// blocks Verbose, Retry blocks Verbose and Retry, and Fatal blocks everything.
				switch (isShowing){
				case Situation.Nothing: break;
				case Situation.Verbose: if (situation == Situation.Verbose) return; break;
				case Situation.Retry: if (situation == Situation.Verbose || situation == Situation.Retry) return; break;
				case Situation.Fatal: return;
				}

				isShowing = situation;
				Handlers(situation, ()=>{
					isShowing = Situation.Nothing;
					if (retryAction != null)
						retryAction();
				}, code, message);
			});
		}
	}
}
