/*
 * Shows a single shared text tip for a map doodad. ShowTip creates the tip from its prefab under
 * the HUD root on first use; then _Show fills in the localized text and opens it. LocatePosition
 * pins the tip to the doodad, and Zoom scales it up from half size.
 */
using UnityEngine;

public class MapDoodadUI : UITipBase
{
	public UIWidget _bgWidget;
	public UILabel _textLabel;
	
	private MapDoodad _doodad;
	
	protected override void Zoom(bool zoomIn)
	{
		if (zoomIn)
		{
			TweenScale tween = NGUITools.AddMissingComponent<TweenScale>(gameObject);
			tween.from = new Vector3(0.5f, 0.5f, 0.5f);
			tween.to = Vector3.one;
			
			tween.duration = 0.1f;
			tween.method = UITweener.Method.EaseOut;
			if (onShowFinished != null)
				tween.SetOnFinished(delegate() { onShowFinished(true); });
			tween.PlayForward();
			// Resetting after the first PlayForward restarts the tween from 0.5, so a tip shown
			// again pops in rather than staying at full size.
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	protected override void LocatePosition()
	{
		UIFollowTarget target = NGUITools.AddMissingComponent<UIFollowTarget>(gameObject);
		target.target = _doodad.root.transform;
		target.boundOffset = -0.1f;
		target.offset = new Vector2(_doodad.xOffset, _doodad.yOffset);
		target.ResetCamera();
		target.Update();
	}

    public static MapDoodadUI Inst
    {
        get;
        private set;
    }
    
	public static void ShowTip(MapDoodad doodad)
	{
		// Unity's object test also treats a destroyed instance as missing, so a destroyed tip is
		// rebuilt here.
		if (!Inst)
		{
			GameObject prefab = ResourceMgr.Load<GameObject>("Prefabs/UI/Map/MapDoodadUI");
			GameObject instObj = Instantiate(prefab) as GameObject;
			instObj.transform.parent = UIManager.Inst.hudRoot.transform;
            Inst = instObj.GetComponent<MapDoodadUI>();
		}

        Inst._Show(doodad);
        Assets.Core.Helper.DRAVEVANHelper.SetLayerRecursively(Inst.gameObject, 5);
	}
	
	private void _Show(MapDoodad doodad)
	{
		// Set on every show, before Show(true) opens the tip.
		hideType = HideType.LoseFocusTimeOut;
		_doodad = doodad;
		_textLabel.text = Localization.Get(_doodad.data.text);
		Show(true);
	}
}
