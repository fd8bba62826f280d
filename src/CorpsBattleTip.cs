/*
 * Shows a short message tip at a world position through one shared instance. ShowBattleTip creates
 * that instance under the tip root when none exists, then places it and shows the text. OnDestroy
 * clears the reference so the next call creates a new one.
 */
using UnityEngine;

public class CorpsBattleTip : UITipBase
{
    public UILabel _contentLabel;
    public static CorpsBattleTip Instance;
    public Transform _contrain;

    Vector3 _position;
    public static CorpsBattleTip ShowBattleTip(string msg, Vector3 position)
    {
        if (Instance == null)
        {
            Instance = NGUITools.AddChild(UIManager.Inst.tipRoot, ResourceMgr.Load<GameObject>("UIPrefabs/TipUI/CorpsBattleTip")).GetComponent<CorpsBattleTip>();
        }
        // Kept in _position as well because LocatePosition puts the tip back there.
        Instance._position = position;
        Instance.transform.position = position;
        Vector3 localpos = Instance._contrain.localPosition;
        localpos.x = 0f;
        Instance._contrain.localPosition = localpos;
        Instance.Show(msg);

        return Instance;
    }

    void Show(string msg)
    {
        // Hide type LoseFocusTimeOut with a 2 second timeout.
        hideType = HideType.LoseFocusTimeOut;
        hideTimeOut = 2f;

        _contentLabel.text = msg;
        Show(true);
    }

    protected override void LocatePosition()
    {
        Instance.transform.position = _position;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
