/*
 * At Start, sets the render queue to renderQ on this object's renderer, or on every renderer on it
 * and its children, inactive ones included. In play mode it goes through Renderer.material, which
 * gives each renderer its own material instance. In edit mode it only acts when alsoInEditMode is
 * set, and then writes sharedMaterial, which changes the material asset shared by everything that
 * uses it.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class MaterialRenderQ : MonoBehaviour
{
    public bool alsoInEditMode;
    public int renderQ = 5800;
    public bool includeChildren = true;


	// Use this for initialization
	void Start ()
	{		 
        if (this.includeChildren)
        {
            if (Application.isPlaying)
            {
                    Renderer[] rArray = this.GetComponentsInChildren<Renderer>(true);
                    foreach (Renderer renderer in rArray)
                    {
                        // Only the first material of each renderer is changed, and renderers
                        // without one are skipped.
                        if (renderer.material)
                        {
                            renderer.material.renderQueue = renderQ;
                        }
                    }
            }
            else if (this.alsoInEditMode == true && !Application.isPlaying)
            {
                Renderer[] rArray = this.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer renderer in rArray)
                {
                    if (renderer.sharedMaterial)
                    {
                        renderer.sharedMaterial.renderQueue = renderQ;
                    }
                }

            }
        }
        else
        {
            if (Application.isPlaying)
            {
                Renderer r = this.GetComponent<Renderer>();
                if (r && r.material)
                {
                    r.material.renderQueue = renderQ;
                }
            }
            else if (this.alsoInEditMode == true && !Application.isPlaying)
            {
                Renderer r = this.GetComponent<Renderer>();
                if(r && r.sharedMaterial)
                    r.sharedMaterial.renderQueue = renderQ;
            }
        }
   }
}
