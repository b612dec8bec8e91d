/*
 * Reads one track point from an AESReader in fixed order: id, len, centerId, clen, nextid, then
 * position and rotation as strings parsed by Helper. A boolean flag follows, and tag is read only
 * when it is true; otherwise tag stays null.
 */
using UnityEngine;
using LitEngine.IO;
public class MapPoint {
    public  int id;
    public float len;
    public int centerId;
    public float clen;
    public int nextid;
    public Vector3 position;
    public Quaternion rotation;
    public PointTag tag;

    public void Read(AESReader _reader) {
        id = _reader.ReadInt32();
        len = _reader.ReadSingle();
        centerId = _reader.ReadInt32();
        clen = _reader.ReadSingle();
        nextid = _reader.ReadInt32();
        position = Helper.Vector3Format(_reader.ReadString());
        rotation = Helper.QuaternionFormat(_reader.ReadString());
        bool hasTag = _reader.ReadBoolean();
        if (hasTag) {
            tag = new PointTag();
            tag.Read(_reader);
        }
    }
}
