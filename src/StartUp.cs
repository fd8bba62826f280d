using UnityEngine;

/// <summary>
/// Both Unity callbacks have empty bodies, so attaching this component does nothing.
/// </summary>
public class StartUp : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
