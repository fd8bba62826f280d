/*
 * Gives the attached weapon trail its own material copy, with renderQueue set to renderQ, so the
 * shared material keeps its queue.
 */
using UnityEngine;

[RequireComponent (typeof (Xft.XWeaponTrail))]
public class XWeaponTrailRenderQ : MonoBehaviour {

	public int renderQ = 5800;
	
	// Use this for initialization
	void Awake () {
		Xft.XWeaponTrail trail = GetComponent<Xft.XWeaponTrail>();
		if(trail && trail.MyMaterial) {
			trail.MyMaterial = (Material)Instantiate(trail.MyMaterial);
			trail.MyMaterial.renderQueue = this.renderQ;
		}
	}
}
