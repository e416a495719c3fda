/// <summary>
/// Pairs a byte array with an arbitrary object, both fields publicly writable.
/// </summary>
public class refBytesClass
{
    public byte[] bytes;
    public object obj;
}
