/*
 * Shows a rune's attribute rows and picks which action buttons appear. ShowAttribute rebuilds the
 * grid rows from text. SetbtnState chooses among the equip, merge and drop buttons. It bases the
 * choice on whether the rune is equipped, owned, craftable, or listed on a level of subtype 5. It
 * then sets the divider and back button from the button group's state and may show guide step
 * 18/3. Awake clones the message box's item cell under runeRoot.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class EquipUI : MonoBehaviour
{
    public GameObject _itemAttr;
    public UIGrid _grid;

    public UIDisableButton _equipBtn;

    public UILabel _runeName;



	public ItemCell itemCell;

    public GameObject _mergeBtn;
    public GameObject dropBtn;

    public GameObject _btns;

    public UISprite division;

    public UIRuneMsgBox msgBox;

	public GameObject backBtn;

    public GameObject runeRoot;

    void Awake()
    {
        itemCell = NGUITools.AddChild(runeRoot, msgBox.itemCell.gameObject).GetComponent<ItemCell>();
    }


    public void ShowAttribute(string strs)
    {
        DRAVEVANHelper.ClearAllChildren(_grid.transform, false);
        // Detaching the old rows from the grid's transform means the Reposition below lays out
        // only the rows added here.
        _grid.transform.DetachChildren();
        // Each non-empty line is split at '+' into name and value. For example, "Attack+12" adds a
        // row "Attack" / "12". Each line is expected to hold a '+'.
        string[] allAttribute = strs.Split('\n');
        foreach (string s in allAttribute)
        {
            if (s == string.Empty)
            {
                continue;
            }
            var b = s.Split('+');
            AddAttribute(b[0], b[1]);
        }
        // The scroll view is reset before the grid repositions, so the new list starts at its top.
        _grid.GetComponentInParent<UIScrollView>().ResetPosition();
        _grid.Reposition();
    }

    void OnDisable()
    {
        // Rows are cleared on disable so stale rows are gone before the next ShowAttribute.
        DRAVEVANHelper.ClearAllChildren(_grid.transform, false);
    }

    public void SetbtnState(EquippingRune _rune)
    {
        ItemData data = GameLayer.ItemSystem.GetItemData(_rune.data.ID);
        // An equipped rune needs no action, so the whole button group is hidden and the back
        // button appears instead.
        if (_rune.equiped)
        {
            _btns.gameObject.SetActive(false);
        }
        else
        {
            if (!_btns.gameObject.activeInHierarchy)
            {
                _btns.gameObject.SetActive(true);
            }
            _equipBtn.Enable(true);
			ItemObj obj = GameLayer.ItemSystem.GetFirstItemObjByID(_rune.data.ID);
            // With no copy owned, a craftable rune offers only the merge button. Otherwise the
            // item's map levels decide between the drop button and a disabled equip button.
            if (obj == null)
            {
                if (_rune.data.craftable != 0)
                {
                    _equipBtn.gameObject.SetActive(false);
                    dropBtn.SetActive(false);
                    _mergeBtn.SetActive(true);
                }
                else
                {
                    _mergeBtn.SetActive(false);
                    bool isFuben = false;
					// Any listed level whose data has subtype 5 sets isFuben. Ids with no level
					// data are skipped.
					foreach(int id in data.mapLevel)
                    {
                        MapLevelData levelData = GameLayer.MapSystem.GetLevelDataByID(id);
                        if (levelData != null)
                        {
                            // DropList种上
                            if (levelData.subtype == 5)
                            {
                                isFuben = true;
                            }
                        }
                    }
                    if (isFuben)
                    {
                        _equipBtn.gameObject.SetActive(false);
                        dropBtn.SetActive(true);
                    }
                    else
                    {
                        dropBtn.SetActive(false);
                        // This branch disables the equip button without setting its visibility, so
                        // it keeps whatever active state an earlier call left.
                        _equipBtn.Enable(false);
                    }
                }
            }
            else
            {
                _equipBtn.gameObject.SetActive(true);
                dropBtn.SetActive(false);
                _mergeBtn.SetActive(false);
            }

        }
        // Both lines read the group's state after the changes above, so the back button shows
        // exactly when the buttons are hidden.
        division.enabled = _btns.activeInHierarchy;
		backBtn.SetActive (!_btns.activeInHierarchy);

        ShowGuide();
    }

    private void AddAttribute(string name, string number)
    {
        GameObject go = NGUITools.AddChild(_grid.gameObject, _itemAttr);
        PropAttribute pa = go.GetComponent<PropAttribute>();
        pa.SetAttribute(name, number);
        // 是否需要drag属性
		go.AddComponent<UIDragScrollView>();
    }

    private void ShowGuide()
    {
        if (GameLayer.GuideSystem.IsCurrentGuideStep(18, 3))
        {
            GameLayer.GuideSystem.ShowGuide(18, 3, _equipBtn.button.gameObject, null, null);
        }
    }

	public void Show(bool show) {
		if(this.gameObject.activeInHierarchy != show) {
			this.gameObject.SetActive(show);
		}
	}
}
