// Stand-in for LitEngine's global helpers (DLog, LogToFile, Helper, SpriteArray): only what the game's code calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public enum DLogType { Log, Warning, Error }

public static class DLog
{
    public static DLogType MinLogType { get; set; } = DLogType.Log;

    public static void Log(string _msg) => Write(DLogType.Log, _msg);
    public static void LogError(string _msg) => Write(DLogType.Error, _msg);
    public static void LogErrorFormat(string _format, params object[] _params) => Write(DLogType.Error, string.Format(_format, _params));

    static void Write(DLogType _type, string _msg)
    {
        if (_type < MinLogType) return;
        if (_type == DLogType.Error) Debug.LogError(_msg);
        else Debug.Log(_msg);
    }
}

/// <summary>Appends the Unity log messages of the saved types (errors and exceptions; more by request) to log.txt in the data folder.</summary>
public static class LogToFile
{
    static bool sOn;
    static readonly HashSet<LogType> sTypes = new HashSet<LogType> { LogType.Error, LogType.Exception };

    public static void InitLogCallback()
    {
        if (sOn) return;
        sOn = true;
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (sTypes.Contains(type))
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), "[" + type + "] " + text + Environment.NewLine);
        };
    }

    public static void AddSaveToFileLogType(LogType _type) => sTypes.Add(_type);
}

public static class Helper
{
    public static bool IsTrueFloat(float _value) => !float.IsNaN(_value) && !float.IsInfinity(_value);

    public static long GetUnixTime() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    /// <summary>"(x,y,z)" (brackets and spaces optional) to its numbers.</summary>
    static float[] Numbers(string _str) =>
        _str.Trim().Trim('(', ')').Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

    public static Vector2 Vector2Format(string _str) { float[] v = Numbers(_str); return new Vector2(v[0], v[1]); }
    public static Vector3 Vector3Format(string _str) { float[] v = Numbers(_str); return new Vector3(v[0], v[1], v[2]); }
    public static Quaternion QuaternionFormat(string _str) { float[] v = Numbers(_str); return new Quaternion(v[0], v[1], v[2], v[3]); }

    public static void SetLayer(Transform _trans, int _layer)
    {
        _trans.gameObject.layer = _layer;
        foreach (Transform c in _trans) SetLayer(c, _layer);
    }

    /// <summary>_count points of the cubic Bezier curve from _start to _end, both included.</summary>
    public static IEnumerable<Vector3> MakeBezierPoints(Vector3 _start, Vector3 _end, Vector3 _ctrl1, Vector3 _ctrl2, int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            float t = _count > 1 ? i / (float)(_count - 1) : 0f, u = 1 - t;
            yield return _start * (u * u * u) + _ctrl1 * (3 * u * u * t) + _ctrl2 * (3 * u * t * t) + _end * (t * t * t);
        }
    }

    public static void MakeBezierPointsToArray(Vector3[] _out, int _startIndex, int _count, Vector3 _start, Vector3 _end, Vector3 _ctrl1, Vector3 _ctrl2)
    {
        int i = _startIndex;
        foreach (Vector3 p in MakeBezierPoints(_start, _end, _ctrl1, _ctrl2, _count)) _out[i++] = p;
    }
}

/// <summary>Named sprites of a sprite sheet; views fill it with blank sprites.</summary>
public class SpriteArray : MonoBehaviour
{
    [SerializeField] internal List<Sprite> mSprites = new List<Sprite>();

    public Sprite this[string _name] => mSprites.Find(s => s != null && s.name == _name);
}
