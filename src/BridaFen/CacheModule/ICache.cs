/*
 * Weighted cache contract: Initialize optionally takes an action on a name and resource, resources
 * are added with a weight (default 1) and fetched by name, and Free trims by weight with an
 * optional force flag.
 */
namespace BridaFen.CacheModule
{
	using System;

	public interface ICache<N, R>
	{
		#region Properties
		
		int TotalWeight { get; }
		
		#endregion
		
		#region Methods
		
		void Initialize(Action<N, R> returnAction = null);
		
		bool GetResource(N name, out R resource);
		void AddResource(N name, R resource, int weight = 1);
		
		bool TryRemoveResource(R resource);
		
		void RegisterResource(R resource);
		void UnregisterResource(R resource);
		
		void Free(int weight = 0, bool force = false);
		
		#endregion
	}
}
