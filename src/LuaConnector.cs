using UnityEngine;

/// <summary>
/// Lua连接器。
/// </summary>
public class LuaConnector : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
    {
	}
}
