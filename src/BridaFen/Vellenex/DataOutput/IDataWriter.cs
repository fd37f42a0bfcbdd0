/*
 * Contract for data output sinks, toggled by Enable, written normally or forcibly, then closed.
 */
namespace BridaFen.Vellenex.DataOutput
{
    /// <summary>
    /// データを吐き出すクラスのインターフェース
    /// </summary>
    public interface IDataWriter
    {
        bool Enable { get; set; } 
        void WriteData(object data);
        void ForceWriteData(object data);
        void Close();
    }
}
