/*
 * Turns the object toward random orientations. Update slerps localRotation toward the target, and
 * once the two are equal GetNextRotation picks a new random turn about a single axis. Because the
 * target starts as identity, an object already at identity picks a turn on its first frame.
 */
using UnityEngine;

public class BoxRotating : MonoBehaviour {

    public float xRotation = 3f;
    public float yRotation = 3f;
    public float zRotation = 3f;
    public float rotateSpees = 0.01f;


    Quaternion rotation = Quaternion.identity;

    void Update()
    {
        if (rotation == transform.localRotation)
        {
			rotation = GetNextRotation();
        }

        transform.localRotation = Quaternion.Slerp(transform.localRotation, rotation, Time.deltaTime * 0.001f);
    }

	//随机旋转
	Quaternion GetNextRotation(){
		float xvalue = 0;
		float yvalue = 0;
		float zvalue = 0;
		// choose falls in [0,3). Values below 1 pick x, values in [1,2) pick y, and the rest pick
		// z, including an exact 0. For example, 1.5 turns about y.
		float choose = Random.Range (0f, 3f);
		if (choose > 0f && choose < 1f) {
			xvalue = Random.Range(-yRotation, yRotation);
		} else if(choose >= 1f && choose < 2f) {
			yvalue = Random.Range(-yRotation, yRotation);
		}else {
			zvalue = Random.Range(-yRotation, yRotation);
		}
		Quaternion tempVaule;
		// The chained assignment applies the turn to the transform at once and also returns it as
		// the target. The transform then already equals rotation, so Update picks another turn on
		// the next frame.
		tempVaule = transform.localRotation = transform.localRotation * Quaternion.Euler (new Vector3(xvalue, yvalue, zvalue));

		if (Mathf.Abs (tempVaule.x) > 30f || Mathf.Abs (tempVaule.y) > 30f || Mathf.Abs (tempVaule.y) > 30f){
			return GetNextRotation();
		}
		
		return tempVaule;  
	}

}
