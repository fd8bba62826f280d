using UnityEngine;

/// <summary>
/// Singleton marker placed over the selected level point's HUD. Show(true) creates it from a prefab
/// on first use. Reset then parents it under the HUD's collider rect, sets the halos and indicator
/// by level subtype, and wires its colliders to forward clicks to the HUD. Show(false) clears the
/// target and hides the marker. Release destroys it, and OnDestroy clears Inst.
/// </summary>
public class LevelPointSign : MonoBehaviour
{
    public static LevelPointSign Inst { get; private set; }
    public static LevelPointHUD target
    {
        get
        {
            return Inst ? Inst._target : null;
        }
    }
    public static bool showing
    {
        get
        {
            return Inst && Inst.gameObject.activeSelf;
        }
    }

    public Transform _indicator;
    public UIWidget _onceHalo;
    public UIWidget _repeatHalo;

    LevelPointHUD _target;

    public static void Show(bool show, LevelPoint levelPoint=null)
    {
        if (show)
        {
            if (!Inst)
            {
                // The new instance's Awake sets Inst, which the next line relies on.
                Instantiate(ResourceMgr.Load<GameObject>("Prefabs/UI/Map/LevelPointSign"));
            }
            // levelPoint must be given when showing, since Reset reads its levelID and HUD.
            Inst.Reset(levelPoint);
        }
        else
        {
            if (!Inst) return;
            Inst._target = null;
            Inst.gameObject.SetActive(false);
        }
    }

    public static void Release()
    {
        if (Inst)
            DestroyImmediate(Inst.gameObject);
    }

    private void Reset(LevelPoint levelPoint)
    {
        Assets.GameLogic.Data.MapLevelData data = GameLayer.MapSystem.GetLevelDataByID(levelPoint.levelID);
        gameObject.SetActive(true);
        _target = levelPoint.HUD;
        // Placed at zero offset and unit scale under the collider rect, so it moves with the HUD.
        transform.parent = _target._colliderRect;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        
        if (data == null)
        {
            _onceHalo.enabled = false;
            _repeatHalo.enabled = false;
        }
        else if (data.subtype == (int)Assets.GameLogic.DataType.MapLevelData.EMapLevelType.EMLT_TACTIC)
        {
            _onceHalo.enabled = true;
            _repeatHalo.enabled = false;
            _indicator.localPosition = new Vector3(0, 3, 0);
        }
        else if (data.subtype == (int)Assets.GameLogic.DataType.MapLevelData.EMapLevelType.EMLT_RESOURCE)
        {
            _onceHalo.enabled = false;
            _repeatHalo.enabled = false;
            _indicator.localPosition = new Vector3(0, 9, 0);
        }
        else
        {
            _onceHalo.enabled = false;
            _repeatHalo.enabled = false;
        }

        // Searches inactive children too but skips inactive objects and disabled colliders. Each
        // remaining collider is resized to its widgets and forwards clicks.
        BoxCollider[] bs = base.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider b in bs)
        {
            GameObject go = b.gameObject;
            if (!go.activeSelf) continue;
            if (!b.enabled) continue;
            NGUITools.UpdateWidgetCollider(b, true);
            UIEventListener.Get(go).onClick = (GameObject eventlisener)=>{OnClick();};
        }
    }

    void Awake()
    {
        // Only the first instance becomes Inst.
        if (Inst == null)
        {
            Inst = this;
        }
    }

    void OnDestroy()
    {
        if(Inst == this)
            Inst = null;
    }

    void OnClick()
    {
        // Sends to the HUD, whose own OnClick forwards the click to its level point.
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
