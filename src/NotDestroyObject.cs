using UnityEngine;

/// <summary>
/// Keeps its GameObject alive across scene loads.
/// </summary>
public class NotDestroyObject : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		DontDestroyOnLoad (gameObject);
	}
}
