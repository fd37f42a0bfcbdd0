using System.Reflection;

/// <summary>
/// Small helpers shared by the game's scenes and models.
/// </summary>
public static class BBUtils
{
	/// <summary>
	/// The value of the public property or field with this name on obj, e.g. "HpRaceReq" on a
	/// CharacterAwakening row. A name that is neither throws MissingMemberException.
	/// </summary>
	public static T GetFieldValue<T>(object obj, string name)
	{
		PropertyInfo property = obj.GetType().GetProperty(name);
		if (property != null)
		{
			return (T)property.GetValue(obj, null);
		}
		FieldInfo field = obj.GetType().GetField(name);
		if (field != null)
		{
			return (T)field.GetValue(obj);
		}
		throw new System.MissingMemberException(obj.GetType().Name, name);
	}
}
