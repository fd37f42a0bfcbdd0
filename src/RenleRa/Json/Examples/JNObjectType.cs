/*
 * Names two kinds, BaseClass (0) and SubClass (1).
 */
namespace RenleRa.Json.Examples
{
	public enum JNObjectType
    {
        BaseClass, SubClass
    }
}
