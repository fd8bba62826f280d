/*
 * Instantiates prefab under this object during Awake and keeps the new child in obj.
 */
using UnityEngine;

public class AddPrefab : MonoBehaviour 
{
	
	public GameObject prefab;
	public GameObject obj;
	
	// Use this for initialization
	void Awake () 
	{
		Transform t =  NGUITools.AddChild(this.gameObject, prefab).transform;
		obj = t.gameObject;
	}
}
