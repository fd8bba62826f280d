/*
 * On start, plays the configured drama in the battle scene, then loads the camp scene once it
 * finishes.
 */
using UnityEngine;

public class DramaTrigger : MonoBehaviour {
    public int dramaId;
	void Start () {
        GameLayer.DramaSystem.TriggerDramaPlotID(PlotSceneID.BATTLE_SCENE, dramaId, DramaFinish);
	}
    void DramaFinish()
    {
        SceneLoading.inst.LoadScene("CampScene", true);
    }
}
