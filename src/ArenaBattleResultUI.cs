/// <summary>
/// Shows an arena battle's win or loss through a presentation child created from the prefab on
/// first use and reused afterwards. Back clears camp focus and returns to the arena screen.
/// </summary>
public class ArenaBattleResultUI : UIBoxBase
{
    public BattleResultPresentation _presentationPrefab;

	BattleResultPresentation _presentation;
	public UnityEngine.GameObject widget;
	
    public void ShowResult(bool win)
    {
        if (!_presentation)
        {
            var go = NGUITools.AddChild(this.gameObject, _presentationPrefab.gameObject);
            _presentation = go.GetComponent<BattleResultPresentation>();
        }

		// Both widget arguments receive the same transform.
		_presentation.SetWidgets(widget.transform, widget.transform);
        if (win)
        {
            _presentation.ShowWin(false, 0, false);
        }
        else
        {
			_presentation.ShowLost(true);
        }
    }

	
	public void OnBack()
	{
		GameLayer.CampSystem.focus = CampFocusType.None;
		GameLayer.ArenaSystem.ShowArenaUi();
	}
}
