/// <summary>
/// Message for simple cutins. IsLocalizedKey marks whether the text is a localization key.
/// </summary>
public class SimpleMessageParam
{
    public string Message;
    public bool IsLocalizedKey;

    public SimpleMessageParam(string message, bool isLocalizedKey = false)
    {
        Message = message;
        IsLocalizedKey = isLocalizedKey;
    }
}
