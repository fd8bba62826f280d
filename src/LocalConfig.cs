/*
 * Keeps a per-device string key/value store in memory, loaded once from a file in the persistent
 * data path by the static constructor. The role methods prefix each key with the current role's
 * guid and a colon, and they do nothing or fall back to a default while role info is not
 * initialized. Changes reach disk only when Save is called, which rewrites the whole file as
 * key=value lines with each byte XORed with 0xff.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class LocalConfig
{
    #region privates 
    const string KEY = "LOCALCONFIG";
    static string _configPath;
    /// <summary>
    /// Holds every entry, including role-prefixed keys from all roles, so DeleteAll and Save act on
    /// all of them.
    /// </summary>
    static Dictionary<string, string> _contentDict;
    #endregion

    #region public 
    static LocalConfig()
    {
        _configPath = Application.persistentDataPath + "/config.dat";
        
        _contentDict = new Dictionary<string, string>();
        LoadConfig();
    }

    /** 以"角色GUID:key" 为键保存各种缓存数据 **/

    /// <summary>
    /// 当前角色是否存在储存记录
    /// </summary>
    public static bool HasKeyForRole(string key)
    {
        // Before role info is initialized the bare key is checked, while GetStringForRole returns
        // its default in that state.
        if(GameLayer.roleInfoInited)
        {
            key = GameLayer.RoleSystem.guid +":"+key;
        }
        return _contentDict.ContainsKey(key);
    }

    public static string GetStringForRole(string key, string value = "")
    {
        if (GameLayer.roleInfoInited)
        {
            key = GameLayer.RoleSystem.guid + ":" + key;
            if (_contentDict.ContainsKey(key))
            {
                return _contentDict[key];
            }
        }

        // Reached when role info is not ready or the prefixed key is absent; e.g.
        // GetStringForRole("x", "d") with no entry returns "d".
        return value;
    }

    public static void SetStringForRole(string key, string value)
    {
        if (GameLayer.roleInfoInited)
        {
            key = GameLayer.RoleSystem.guid + ":" + key;
            // Calls made before role info is ready are dropped, and accepted ones stay in memory
            // until Save.
            _contentDict[key] = value;
        }
    }
    /// <summary>
    /// 删除角色存储记录
    /// </summary>
    public static void DeleteKeyForRole(string key)
    {
        if (GameLayer.roleInfoInited)
        {
            key = GameLayer.RoleSystem.guid + ":" + key;
            _contentDict.Remove(key);
        }
    }

    /// <summary>
    /// 删除本地所有存储记录
    /// </summary>
    public static void DeleteAll()
    {
        // Clears memory only; the next Save then deletes the file, because an empty store removes
        // it.
        _contentDict.Clear();
    }

    /// <summary>
    /// 保存本地存储记录
    /// </summary>
    public static void Save()
    {
        SaveConfig();
    }
    #endregion

    #region private
    /// <summary>
    /// 加载配置
    /// </summary>
    static void LoadConfig()
    {
        if (File.Exists(_configPath))
        {
            try
            {
                byte[] bytes = File.ReadAllBytes(_configPath);
                // Decode flips the bytes of this array in place before turning them into text.
                string content = Decode(bytes);
                char[] separator = new char[] { '=' };
                string[] lines = content.Split(new char[] { '\n' });
                foreach (var l in lines)
                {
                    if (!string.IsNullOrEmpty(l))
                    {
                        string[] strs = l.Split(separator);
                        // Lines with no '=' or with more than one are skipped; e.g. "a=b=c" splits
                        // into three parts and is dropped.
                        if (strs.Length == 2)
                        {
                            _contentDict[strs[0].Trim()] = strs[1].Trim();
                        }
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    // Any read or decode failure deletes the file, so the store starts empty.
                    File.Delete(_configPath);
                }
                catch
                {
					// ignored
                }
            }
        }
    }

    /// <summary>
    /// 保存配置
    /// </summary>
    static void SaveConfig()
    {
        if (_contentDict.Count > 0)
        {
            try
            {
                string content = string.Empty;
                foreach (var kvp in _contentDict)
                {
                    content += (kvp.Key + "=" + kvp.Value + "\n");
                }
                byte[] bytes = Encode(content);
                File.WriteAllBytes(_configPath, bytes);
            }
            catch (Exception)
            {
                //ignore
            }
        }
        else
        {
            // With no entries the file is removed instead of being written empty.
            try
            {
                File.Delete(_configPath);
            }
            catch (Exception)
            {
                //ignore
            }
        }
    }

    /// <summary>
    /// 编码
    /// </summary>
    static byte[] Encode(string str)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        for (int i = 0; i < bytes.Length; i++)
        {
            // XOR with 0xff is its own inverse, so the same step in Decode restores the UTF-8
            // bytes.
            bytes[i] ^= 0xff;
        }
        return bytes;
    }

    /// <summary>
    /// 解码
    /// </summary>
    static string Decode(byte[] bts)
    {
        for (int i = 0; i < bts.Length; i++)
        {
            bts[i] ^= 0xff;
        }
        return Encoding.UTF8.GetString(bts);
    }
    #endregion
}
