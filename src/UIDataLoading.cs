/*
 * Loading dialog that, while open, cycles its label through four localized texts every 0.3
 * seconds, and closes itself once role info is synced.
 */
using System.Collections;
using UnityEngine;

public class UIDataLoading : UIBoxBase
{
    public UILabel _loadingLabel;
    
    public Transform _mTransRoot;
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            StartCoroutine(LoadingCoroutine());
        }
        else
        {
            StopAllCoroutines();
        }
    }

    public void ResetLocalPosition(Vector3 pos)
    {
    }

    protected override void OnRoleInfoSynced()
    {
        // Returns early if the component has already been destroyed when the sync arrives.
        if (!this) return;
        StopAllCoroutines();
        OnClose();
    }

    private IEnumerator LoadingCoroutine()
	{
        int index = 0;
        int labelCount = 4;
		_loadingLabel.text = Localization.Get("label_tactic_data_loading_" + index++);
		while (true)
		{
			yield return new WaitForSeconds(0.3f);
			// index keeps counting up; modulo 4 picks key suffixes 0, 1, 2, 3, 0 and so on, and
			// the loop starts at 1 because suffix 0 was shown first.
			_loadingLabel.text = Localization.Get("label_tactic_data_loading_" + index++ % labelCount);
		}
	}
}
