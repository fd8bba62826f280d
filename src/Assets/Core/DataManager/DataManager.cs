/*
 * Loads one binary table whose rows are decoded back to back from a resource, keeps them in a
 * dictionary by each row's key and remembers the keys in first-seen order. Load fills it; GetData,
 * GetKeyList and GetDataCount read it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Core.DataManager
{
    /// <summary>
    /// 表格数据管理: rows of one binary table, back to back, keyed by Key() in file order.
    /// </summary>
    public class DataManager<T> where T : DataBase, new()
    {
        private Dictionary<object, T> _data = new Dictionary<object, T>();
        private List<object> _keys = new List<object>();

        public Dictionary<object, T> Data { get { return _data; } }

        public void Load(string path)
        {
            TextAsset ta = ResourceMgr.Load<TextAsset>(path);
            if (ta == null)
            {
                // A missing table loads nothing and leaves any rows already held as they were.
                Debug.LogError("DataManager: table not found " + path);
                return;
            }
            MemoryStream ms = new MemoryStream(ta.bytes);
            while (ms.Position < ms.Length)
            {
                T row = new T();
                row.Decode(ms);
                object key = row.Key();
                // A duplicate key keeps its first place in the key list while the later row
                // replaces the earlier one.
                if (!_data.ContainsKey(key))
                    _keys.Add(key);
                _data[key] = row;
            }
        }

        public DataBase GetData(int key)
        {
            T row;
            // The int is boxed, so only rows whose Key() returns a boxed int can match.
            if (_data.TryGetValue(key, out row))
                return row;
            return null;
        }

        public void GetKeyList(ref List<object> keys)
        {
            // A caller's list is reused and cleared rather than replaced.
            if (keys == null)
                keys = new List<object>(_keys.Count);
            else
                keys.Clear();
            keys.AddRange(_keys);
        }

        public int GetDataCount()
        {
            return _data.Count;
        }
    }
}
