/*
 * Shows the win or loss presentation of a guild battle and, on close, reloads the battle scene
 * once fresh battle info arrives.
 */
using UnityEngine;

public class CorpsBattleResultUI: UIBoxBase
{
    public BattleResultPresentation _presentationPrefab;
    public GameObject widget;

    BattleResultPresentation _presentation;

    public void ShowResult(bool win)
    {
        // Instantiated from the prefab on first use and reused afterwards.
        if (!_presentation)
        {
            GameObject obj = NGUITools.AddChild(gameObject, _presentationPrefab.gameObject);
            _presentation = obj.GetComponent<BattleResultPresentation>();
        }

        _presentation.SetWidgets(widget.transform, widget.transform);

        if (win)
        {
            _presentation.ShowWin(false, 0);
        }
        else
        {
            _presentation.ShowLost(true);
        }
        
    }

    public override void OnClose()
    {
        // base.OnClose is not called; closing sends the info request, then updates member fight
        // times and loads CorpsBattleScene in its callback.
        GameLayer.CorpsSystem.GetCorpsBattleInfo(()=>
            {
                GameLayer.CorpsSystem.SetCorpsMemberLastFightTime();
                SceneLoading.inst.LoadScene("CorpsBattleScene");
            });
    }
}
