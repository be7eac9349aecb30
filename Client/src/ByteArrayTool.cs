using System.IO;

/// <summary>
/// byte 数组工具
/// </summary>
public class ByteArrayTool
{
    /// <summary>
    /// 内存流
    /// </summary>
    private MemoryStream memoryStream;

    /// <summary>
    /// 二进制写入
    /// </summary>
    private BinaryWriter binaryWriter;

    /// <summary>
    /// 创建空的 byte array 数据集
    /// </summary>
    public ByteArrayTool()
    {
        memoryStream = new MemoryStream();
        // The writer and the stream share one buffer, so written bytes land in memoryStream.
        binaryWriter = new BinaryWriter(memoryStream);
    }

    /// <summary>
    /// 向array中写入一个字节的数据
    /// </summary>
    /// <param name="value"></param>
    public void writeByte(byte value)
    {
        binaryWriter.Write(value);
    }

    /// <summary>
    /// 将array转换为byte[]数据
    /// </summary>
    /// <returns></returns>
    public byte[] GetAllBytes()
    {
        // Length covers every byte written, whatever the current position.
        byte[] buffer = new byte[memoryStream.Length];
        // 重新设置流的位置，否则无法从前面读数据
        memoryStream.Position = 0;
        memoryStream.Read(buffer, 0, buffer.Length);
        return buffer;
    }
}

internal class LengthValue
{
    public int len;

    public int val;
}
