/*
 * A named, disposable resource whose dependencies are resources of its own type.
 */
namespace BridaFen.CacheModule
{
	using System;
	using System.Collections.Generic;

	public interface IResource<R> : IDisposable where R : IResource<R>
	{
		#region Properties
		
		string Name { get; }
		IEnumerable<R> Dependencies { get; }
		
		#endregion
	}

}
