/*
 * Selects a writer destination: the log, a file, or TCP.
 */
namespace BridaFen.Vellenex.DataOutput
{
    /// <summary>
    /// IOWriterの種別
    /// </summary>
    public enum WriterType
    {
        Log,
        File, 
        TCP
    }
}
