/*
 * Keeps a building's floating marker (header icon, name, build/upgrade hints) pinned over its 3D
 * position. Reset binds the marker to a unit and its top and bottom anchors, finds the world and
 * UI cameras, refreshes the name and re-runs Start to rebuild the header icon. Each frame Update
 * shows the name only when the action menu is open for this unit, hides both halves once the
 * anchors leave the view, and otherwise maps the anchors from the world camera into the UI camera.
 * The static selectedUnitID is written by UIBuildingFunction.Show and read here.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class UIBuildingPrompt : MonoBehaviour {

    public GameObject resPrompt;
    public GameObject prompt;
    UISprite headerSprite;
    public UIAtlas widgetAtlas;
    public UIAtlas iconAtlas;
    public GameObject buildPrompt;
    public GameObject upgradePrompt;
    public UILabel buildingName;
    public GameObject Top;
    public GameObject Bottom;

    /// <summary>
    /// Shared by every prompt; the one whose unit matches shows its name.
    /// </summary>
    public static int selectedUnitID = 0;
    InteractiveUnit _interactiveUnit;
    Transform _mTargetTop;
    Transform _mTargetBottom;
    Camera _tarCamera;
    Camera _mCamera;
    int _unitID;
    CProto.MercenaryWorkData workData;

    /// <summary>
    /// Viewport margin: at 0.2 the marker stays visible while the anchor lies between -0.2 and 1.2
    /// on both axes, so it does not pop out right at the screen edge.
    /// </summary>
    public float boundOffset = 0.2f;

    bool mIsVisible = false;

    Transform mTransTop;
    Transform mTransBottom;

    bool _isResBuilding;

    // Use this for initialization
    void Awake() {
        mTransTop = Top.transform;
        mTransBottom = Bottom.transform;
    }

    /// <summary>
    /// Uses headerSprite, which is only assigned in Start, so it must not run before Start.
    /// </summary>
    public void ResetHeaderIcon(string spriteName) {
        headerSprite.spriteName = spriteName;
        headerSprite.MakePixelPerfect();
        headerSprite.transform.localScale = Vector3.one * 1.1f;
    }

    /// <summary>
    /// Also called from Reset to rebuild the header for a new unit. Resource buildings draw the
    /// produced item's icon from the icon atlas and forward clicks to the unit's TriggerClick; all
    /// other buildings use the widget atlas and open the unit's info. If no resource data exists
    /// for the current level, the method returns before the per-building scale and offset below are
    /// applied.
    /// </summary>
    void Start() {
        headerSprite = resPrompt.GetComponent<UISprite>();
        _isResBuilding = _unitID == (int)EBuildingID.EBuildingID_Mine || _unitID == (int)EBuildingID.EBuildingID_Mill
            || _unitID == (int)EBuildingID.EBuildingID_Well;
        headerSprite.atlas = _isResBuilding ? iconAtlas : widgetAtlas;
        if (!_isResBuilding) {
            if (_unitID == (int)EBuildingID.EBuildingID_Forge) {
                headerSprite.spriteName = "icon_skillpoint";
            } else if (_unitID == (int)EBuildingID.EBuildingID_Shop) {
                headerSprite.spriteName = "icon_mention_shop";
            } else if (_unitID == (int)EBuildingID.EBuildingID_Tavern) {
                headerSprite.spriteName = "icon_mention_bar";
            } else if (_unitID == (int)EBuildingID.EBuildingID_Mailbox) {
                headerSprite.spriteName = "icon_mention_mail";
            } else if (_unitID == (int)EBuildingID.EBuildingID_PVE) {
                headerSprite.spriteName = "info_pve";
            } else if (_unitID == (int)EBuildingID.EBuildingID_PVP) {
                headerSprite.spriteName = "info_pvp";
            }
            // Assigning onClick replaces the previous handler, so repeated Resets do not stack
            // clicks.
            UIEventListener.Get(resPrompt).onClick = btn => {
                _interactiveUnit.ShowInfo();
            };
            headerSprite.MakePixelPerfect();
        } else {
            var resBuildingData = GameLayer.CampSystem.GetResBuildingData(_unitID, GameLayer.CampSystem.GetBuildingLevel(_unitID));
            if (resBuildingData == null) {
                return;
            }
            var itemData = GameLayer.ItemSystem.GetItemData(resBuildingData.productID);
            headerSprite.spriteName = itemData.icon;
            UIEventListener.Get(resPrompt).onClick = btn => {
                _interactiveUnit.TriggerClick();
            };
            headerSprite.MakePixelPerfect();
        }

        // Per-building scale and x offset adjust icons whose images differ in size.
        if (_unitID == (int)EBuildingID.EBuildingID_Forge) {
            headerSprite.transform.localScale = Vector3.one * 0.7f;
            Vector3 pos = headerSprite.transform.localPosition;
            pos.x = 3;
            headerSprite.transform.localPosition = pos;
        } else if (_unitID == (int)EBuildingID.EBuildingID_Shop) {
            Vector3 pos = headerSprite.transform.localPosition;
            pos.x = -3;
            headerSprite.transform.localPosition = pos;
            headerSprite.transform.localScale = Vector3.one * 0.6f;
        } else if (_unitID == (int)EBuildingID.EBuildingID_PVE) {
            headerSprite.transform.localScale = Vector3.one * 0.76f;
        } else if (_unitID == (int)EBuildingID.EBuildingID_PVP) {
            headerSprite.transform.localScale = Vector3.one * 0.86f;
        } else if (_unitID == (int)EBuildingID.EBuildingID_Mill) {
            headerSprite.transform.localScale = Vector3.one * 0.64f;
        } else if (_unitID == (int)EBuildingID.EBuildingID_Mine) {
            headerSprite.transform.localScale = Vector3.one * 0.72f;
        }
    }

    void OnEnable() {
        if (_unitID == (int)EBuildingID.EBuildingID_Mill
            || _unitID == (int)EBuildingID.EBuildingID_Well
            || _unitID == (int)EBuildingID.EBuildingID_Mine) {
            // 如果是从关卡界面升级过来的, 收集图标可能过时了, 所以更新当前图标.
            var resBuildingData = GameLayer.CampSystem.GetResBuildingData(_unitID, GameLayer.CampSystem.GetBuildingLevel(_unitID));
            if (resBuildingData == null) {
                return;
            }
            var itemData = GameLayer.ItemSystem.GetItemData(resBuildingData.productID);
            resPrompt.GetComponent<UISprite>().spriteName = itemData.icon;
        }
    }

    /// <summary>
    /// Keeps the build and upgrade hints mutually exclusive, calling SetActive only when the state
    /// actually changes.
    /// </summary>
    public void ShowUpgradePrompt(bool build) {
        if (build != buildPrompt.activeInHierarchy) {
            buildPrompt.SetActive(build);
        }
        if ((!build) != upgradePrompt.activeInHierarchy) {
            upgradePrompt.SetActive(!build);
        }
    }

    public void ClearUpgradePrompt() {
        buildPrompt.SetActive(false);
        upgradePrompt.SetActive(false);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the prompt shows when (it is requested, the name is
    /// hidden and no upgrade is running) or (an upgrade is running on some other building). Passing
    /// false always hides it.
    /// </summary>
    public void ShowResPrompt(bool show) {
        if (show) {
            prompt.SetActive(show && !buildingName.gameObject.activeInHierarchy && !CampController.Instance.upgrading
                || (CampController.Instance.upgrading && _unitID != CampController.Instance.upgradingId));
        } else {
            prompt.SetActive(show);

        }

    }

    public void ShowName(bool show) {
        buildingName.gameObject.SetActive(show);
    }

    /// <summary>
    /// The UI camera is looked up once; the target camera is looked up on every Reset because the
    /// anchors may sit on another layer. The marker starts hidden, and Update shows it once the
    /// anchors are in view.
    /// </summary>
    public void Reset(InteractiveUnit unit, Transform targetTop, Transform targetBottom) {
        if (!_mCamera) {
            _mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        _mTargetTop = targetTop;
        _mTargetBottom = targetBottom;
        _tarCamera = NGUITools.FindCameraForLayer(_mTargetTop.gameObject.layer);
        buildingName.text = Localization.Get(GameLayer.CampSystem.GetCampBuildingBaseData(unit.unitID).name);
        _interactiveUnit = unit;
        _unitID = unit.unitID;
        ClearUpgradePrompt();
        ShowResPrompt(false);
        // Mercenary work data is fetched only for resource buildings.
        if (GameLayer.CampSystem.GetCampBuildingBaseData(_unitID).isResBuilding != 0) {
            workData = GameLayer.CampSystem.GetMercenaryWorkData(_unitID);
        }
        Start();
        SetVisible(false);
    }

    public void SetVisible(bool val) {
        mIsVisible = val;
        Top.SetActive(val);
        Bottom.SetActive(val);

    }

    void Update() {
        // Runs before the early return so the name follows selection even when the anchors are
        // inactive.
        ShowName(UIBuildingFunction.Inst.gameObject.activeInHierarchy && selectedUnitID == _unitID);
        if (_tarCamera == null ||
            !_mTargetTop.gameObject.activeSelf || !_mTargetBottom.gameObject.activeSelf) {
            return;
        }

        // Both anchors are converted to viewport space, but only the top anchor decides
        // visibility.
        Vector3 vp = _tarCamera.WorldToViewportPoint(_mTargetTop.transform.position);
        Vector3 vpBottom = _tarCamera.WorldToViewportPoint(_mTargetBottom.transform.position);
        bool visible = vp.x > -boundOffset &&
            vp.x < 1 + boundOffset &&
            vp.y > -boundOffset &&
            vp.y < 1 + boundOffset;
        // SetVisible toggles objects, so it is called only on a change, not every frame.
        if (mIsVisible != visible) {
            SetVisible(visible);
        }


        if (visible) {
            // Only x and y come from the projection; each marker keeps its current z in the UI.
            Vector3 p = Top.transform.position;
            Vector3 pB = Bottom.transform.position;
            Vector3 vp2 = _mCamera.ViewportToWorldPoint(vp);
            Vector3 vpB2 = _mCamera.ViewportToWorldPoint(vpBottom);

            p.x = vp2.x;
            p.y = vp2.y;
            mTransTop.position = p;

            pB.x = vpB2.x;
            pB.y = vpB2.y;
            mTransBottom.position = pB;


        }
    }
}
