/*
 * Stores and returns model objects by type, and fetches one by name together with its type.
 */
using System;

namespace BridaFen.Common
{
	public interface ISupernovaModelHandler
	{
		void Set<T>(T model) where T : class;
		void Set(object model, Type type);
		T Get<T>() where T : class;
		object Get(string name, out Type type);
	}
}
