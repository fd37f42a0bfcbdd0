using System;

namespace BridaFen.Common
{
	/// <summary>
	/// Session store of models (Gamer, MasterData, EventStatus...), one per type. It forwards to
	/// the model handler set with SetModelHandler; a BB2SupernovaModelHandler is made on first use
	/// if none was set. BridaFen.Supernova.Client.ModelManager is the same store.
	/// </summary>
	public static class SuperNovaModelManager
	{
		private static ISupernovaModelHandler instance;

		public static ISupernovaModelHandler Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new BB2SupernovaModelHandler();
				}
				return instance;
			}
		}

		/// <summary>
		/// Replaces the store; models held by the previous handler are no longer seen.
		/// </summary>
		public static void SetModelHandler(ISupernovaModelHandler handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}
			instance = handler;
		}
	}
}
