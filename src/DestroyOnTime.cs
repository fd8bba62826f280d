/*
 * Deactivates and then destroys its GameObject time seconds after Start, through Invoke.
 */
using UnityEngine;

public class DestroyOnTime : MonoBehaviour {
	public	float time = 1.0f;
	
	// Use this for initialization
	void Start () {
		Invoke("DestroyObject", time);
	}
	
	private void DestroyObject () {
		
		gameObject.SetActive(false);
		Destroy(gameObject);
		
		
	}
	
}
