/*
 * Contract for reacting to a click carrying a T, and for removal.
 */
using UnityEngine;

public interface ISelectionHandler<T> 
{
	void Remove() ;
	void OnClick( T stats) ;
}
