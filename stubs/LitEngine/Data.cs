// Stand-in for LitEngine.Data (save data as JSON), LitEngine.IO.AESReader (no encryption) and LitEngine.XmlLoad.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Linq;
using UnityEngine;

namespace LitEngine.Data
{
    /// <summary>
    /// Tables with attributes and keyed rows, saved to gamedata.json in the data folder as
    /// {"table": {"Attribut": {key: value}, "Rows": {rowkey: {key: value}}}}.
    /// </summary>
    public class DataBase
    {
        static DataBase sData;
        readonly Dictionary<string, DataTable> mTables = new Dictionary<string, DataTable>();
        static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        static string FilePath => Path.Combine(Application.persistentDataPath, "gamedata.json");

        public static DataBase Data => sData ??= Load();

        /// <summary>Drops the loaded data; the next DataBase.Data reads the file again.</summary>
        public static void Reload() => sData = null;

        public DataTable this[string _tablename] => mTables.TryGetValue(_tablename, out DataTable t) ? t : null;

        public DataTable AddTable(string _tablename)
        {
            if (!mTables.TryGetValue(_tablename, out DataTable t)) mTables[_tablename] = t = new DataTable(_tablename);
            return t;
        }

        public void AddFromTable(DataTable _table) { if (_table != null) mTables[_table.Name] = _table; }

        public void Clear() => mTables.Clear();

        public void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            Dictionary<string, object> all = new Dictionary<string, object>();
            foreach (DataTable t in mTables.Values) all[t.Name] = new { t.Attribut, Rows = t.mRows };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all, sOptions));
        }

        static DataBase Load()
        {
            DataBase db = new DataBase();
            if (!File.Exists(FilePath)) return db;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
            foreach (JsonProperty tp in doc.RootElement.EnumerateObject())
            {
                DataTable t = db.AddTable(tp.Name);
                Fill(t.Attribut, tp.Value.GetProperty("Attribut"));
                foreach (JsonProperty rp in tp.Value.GetProperty("Rows").EnumerateObject()) Fill(t.AddRow(rp.Name), rp.Value);
            }
            return db;
        }

        static void Fill(DataRow _row, JsonElement _values)
        {
            foreach (JsonProperty p in _values.EnumerateObject())
                _row[p.Name] = p.Value.ValueKind switch
                {
                    JsonValueKind.Number => p.Value.TryGetInt64(out long l) ? l : p.Value.GetDouble(),
                    JsonValueKind.True => true,
                    JsonValueKind.False => false,
                    JsonValueKind.String => p.Value.GetString(),
                    _ => null,
                };
        }
    }

    public class DataTable
    {
        internal readonly Dictionary<string, DataRow> mRows = new Dictionary<string, DataRow>();

        internal DataTable(string _name) { Name = _name; }

        internal string Name { get; }
        public DataRow Attribut { get; } = new DataRow();
        public IEnumerable<DataRow> Rows => mRows.Values;
        public int RowCount => mRows.Count;

        public T TryGetAttribute<T>(string _key, T _defaultValue = default(T)) => Attribut.TryGetValue(_key, _defaultValue);

        public DataRow AddRow(string _key)
        {
            if (!mRows.TryGetValue(_key, out DataRow r)) mRows[_key] = r = new DataRow();
            return r;
        }
    }

    /// <summary>Named values (numbers, strings, bools); read back converted to the asked type.</summary>
    public class DataRow : Dictionary<string, object>
    {
        public T TryGetValue<T>(string _key, T _defaultValue = default(T))
        {
            if (!TryGetValue(_key, out object v) || v == null) return _defaultValue;
            if (v is T t) return t;
            try { return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture); }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) { return _defaultValue; }
        }
    }
}

namespace LitEngine.IO
{
    /// <summary>Reads its bytes exactly as BinaryReader does (the real one decrypts first; these files are plain).</summary>
    public class AESReader : BinaryReader
    {
        public AESReader(byte[] _buffer) : base(new MemoryStream(_buffer)) { }

        /// <summary>The bytes not read yet.</summary>
        public byte[] ReadAllBytes() => ReadBytes((int)(BaseStream.Length - BaseStream.Position));
    }
}

namespace LitEngine.XmlLoad
{
    /// <summary>XML text to a SecurityElement tree (SecurityElement.FromString is a no-op on .NET, so System.Xml parses).</summary>
    public class SecurityParser
    {
        SecurityElement mRoot;

        public void LoadXml(string xml) => mRoot = Convert(XDocument.Parse(xml).Root);
        public SecurityElement ToXml() => mRoot;

        static SecurityElement Convert(XElement _x)
        {
            SecurityElement e = new SecurityElement(_x.Name.LocalName);
            foreach (XAttribute a in _x.Attributes()) e.AddAttribute(a.Name.LocalName, SecurityElement.Escape(a.Value));
            foreach (XElement c in _x.Elements()) e.AddChild(Convert(c));
            if (!_x.HasElements && _x.Value.Length > 0) e.Text = SecurityElement.Escape(_x.Value);
            return e;
        }
    }
}
