namespace BridaFen.DiagnosticModule
{
    /// <summary>
    /// Marks a service or cache whose state a diagnostic view may show; it asks nothing of them.
    /// </summary>
    public interface IInspectable
    {
    }
}
