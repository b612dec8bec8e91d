/*
 * Optional tag on a map point, read as an Int32 index, then a string key.
 */
using LitEngine.IO;
public class PointTag {
    public int index = -1;
    public string key = string.Empty;

    public void Read(AESReader _reader) {
        index = _reader.ReadInt32();
        key = _reader.ReadString();
    }
}
