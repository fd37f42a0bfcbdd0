/*
 * Two stack operations: Push and Pop.
 */
namespace BridaFen.MVP
{
	public enum OperationType
	{
		Push,
		Pop
	}
}
