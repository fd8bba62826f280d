/*
 * Two corps entry actions: search asks for the corps list with an empty name and opens the search
 * popup only after the command completes; create opens the creation popup and initialises it.
 */
using UnityEngine;

public class CorpsNavigationUI : CorpsBase
{

	public void OnSearchCorps()
	{
        
		GameLayer.CorpsSystem.SearchCorps(string.Empty,new OnCmdComplete(()=>{
            UIManager.TogglePopupUI<SearchCropsUI>("UIPrefabs/SearchCorpsUI", delegate(SearchCropsUI box) 
            {
                box.RefreshCorpsList();
            });
            
		}),1);
	}

	public void OnCreateCorps()
	{
        UIManager.TogglePopupUI<CreateCorpsUI>("UIPrefabs/CreateCorpsUI", delegate(CreateCorpsUI box) 
        {
            box.InitUI();
        });
	}
}
