/// <summary>
/// Implement this interface to create a validator.
/// </summary>
public interface KGFIValidator
{
	/// <summary>
	/// Does the validation.
	/// </summary>
	KGFMessageList Validate();
}
