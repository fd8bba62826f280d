/*
 * Runs the patrol screen for the current level. Opening it looks up patrol data by
 * BattleSystem.currentLevelID, shows the action point cost of one and of ten patrols, and fills
 * two drop preview grids from the level's itemgroup and itemgroupex lists. Starting a patrol
 * checks action points, disables the buttons and asks BattleSystem to run it. Results come back
 * through ShowPatrolReward, which adds one row per drop at one-second intervals and re-enables the
 * buttons at the end. OnClose does nothing while the back button is disabled; when it does close,
 * it clears the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Helper;

using CProto;
using System.Collections;

public class PatrolUI : UIBoxBase
{

    public static PatrolUI Instance = null;
    public UILabel mentionLabel;
    public GameObject choose;
    public UILabel titleLabel;
    public UIDisableButton onceDis;
    public UIDisableButton tentimeslDis;
    public UIDisableButton backDis;
    public UILabel onceAp;
    public UILabel tenAp;
    public UITable table;
    public PatrolContentItem patrolItem;
    /// <summary>
    /// Set in Refresh; ten patrols cost ten times this value.
    /// </summary>
    int _actionPointPatrolCost;//巡逻消耗的行动力

    UIScrollView _scrollview;
    /// <summary>
    /// Button positions captured once in Awake. LocatePosition always offsets from these, so
    /// repeated calls do not drift.
    /// </summary>
    Vector3 _leftPosition;
    Vector3 _rightPosition;

    public Transform _normalDropTable;
    public Transform _hardDropTable;
    public GameObject _dropItemPrefab;
    public List<UILabel> _patrolLabels;


    /// <summary>
    /// Label look used by BtnDisEnable; BtnEnable restores each label through its UILabelStyle.
    /// </summary>
    Color grey = new Color(32f / 255f, 32f / 255f, 32f / 255f);
    Color light = new Color(193f / 255f, 193f / 255f, 193f / 255f, 75f / 255f);
    void Awake()
    {
        _leftPosition = onceDis.transform.localPosition;
        _rightPosition = backDis.transform.localPosition;

        Instance = this;
        _scrollview = table.GetComponent<UIScrollView>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Refresh()
    {
        Assets.GameLogic.Data.PatrolData patrolData = GameLayer.MapSystem.GetPatrolDataByID(GameLayer.BattleSystem.currentLevelID);
        titleLabel.text = Localization.Format("patrol_title_desc", Localization.Get(patrolData.name));
        _actionPointPatrolCost = patrolData.actionpoint;
        InitDropTable(patrolData);

        onceAp.text = _actionPointPatrolCost.ToString();
        tenAp.text = (_actionPointPatrolCost * 10).ToString();

        // The "choose" prompt shows only while no result rows remain from earlier patrols.
        choose.SetActive(table.transform.childCount == 0);

        BtnEnable();
        LocatePosition();
    }

    /// <summary>
    /// Gathers the distinct item ids from the non-zero groups, skipping zero ids, so an item listed
    /// in several groups appears once. A null ItemData is logged but still added and shown.
    /// </summary>
    void InitDropTable(Assets.GameLogic.Data.PatrolData patrolData)
    {
        Dictionary<int, Assets.GameLogic.Data.ItemData> _itemDataList = new Dictionary<int, Assets.GameLogic.Data.ItemData>();
        foreach (int _itemGroupId in patrolData.itemgroup)
        {
            if (_itemGroupId != 0)
            {
                int[] _itemIds = GameLayer.ItemSystem.GetItemGroupById(_itemGroupId).item;
                foreach (int _item in _itemIds)
                {
                    if (_item == 0)
                    {
                        continue;
                    }
                    if (!_itemDataList.ContainsKey(_item))
                    {
                        _itemDataList.Add(_item, GameLayer.ItemSystem.GetItemData(_item));
                        if (_itemDataList[_item] == null)
                        {
                            Debug.Log("=============itemdata is null===========" + _item);
                        }
                    }
                }
            }
        }

        int _normalCount = _itemDataList.Count;
        List<int> _norIdList = new List<int>();
        foreach (int _id in _itemDataList.Keys)
        {
            _norIdList.Add(_id);
        }

        // Sizes the normal table to exactly one child per distinct item before filling the
        // children by position.
        DRAVEVANHelper.ResetListCount(_normalDropTable, _dropItemPrefab, 0, _normalCount, DRAVEVANHelper.ListDirection.LEFT, true);
        int _postion = 0;
        foreach (Assets.GameLogic.Data.ItemData itemdata in _itemDataList.Values)
        {
            ItemCell _itemCell = _normalDropTable.GetChild(_postion++).GetComponent<ItemCell>();
            _itemCell.Reset(itemdata);
            _itemCell.showTips = true;
            _itemCell.selectable = false;
            NGUITools.AddMissingComponent<UIDragScrollView>(_itemCell.gameObject);
            _itemCell.transform.localScale = Vector3.one;
        }
        _normalDropTable.GetComponent<UIGrid>().Reposition();
        _normalDropTable.GetComponent<UIScrollView>().ResetPosition();

        // The same dictionary is reused for the hard table, filled from itemgroupex.
        _itemDataList.Clear();
        foreach (int _itemGroupId in patrolData.itemgroupex)
        {
            if (_itemGroupId != 0)
            {
                int[] _itemIds = GameLayer.ItemSystem.GetItemGroupById(_itemGroupId).item;
                foreach (int _item in _itemIds)
                {
                    if (_item == 0)
                    {
                        continue;
                    }
                    if (!_itemDataList.ContainsKey(_item))
                    {
                        _itemDataList.Add(_item, GameLayer.ItemSystem.GetItemData(_item));
                        if (_itemDataList[_item] == null)
                        {
                            Debug.Log("=============itemdata is null===========" + _item);
                        }
                    }
                }
            }
        }
        _normalCount = _itemDataList.Count;
        DRAVEVANHelper.ResetListCount(_hardDropTable, _dropItemPrefab, 0, _normalCount, DRAVEVANHelper.ListDirection.LEFT, true);
        _postion = 0;
        foreach (Assets.GameLogic.Data.ItemData itemdata in _itemDataList.Values)
        {
            ItemCell _itemCell = _hardDropTable.GetChild(_postion++).GetComponent<ItemCell>();
            _itemCell.Reset(itemdata);
            _itemCell.showTips = true;
            _itemCell.selectable = false;
            NGUITools.AddMissingComponent<UIDragScrollView>(_itemCell.gameObject);
            _itemCell.transform.localScale = Vector3.one;
        }
        _hardDropTable.GetComponent<UIGrid>().Reposition();
        _hardDropTable.GetComponent<UIScrollView>().ResetPosition();

    }

    void LocatePosition()
    {
        // Shows the ten-times button only when VipPrivilegeLimit(1, false) is true. When it is
        // hidden, the other two buttons each move 49 units toward the center to close the gap.
        tentimeslDis.gameObject.SetActive(GameLayer.RoleSystem.VipPrivilegeLimit(1, false));
        if (tentimeslDis.gameObject.activeInHierarchy)
        {
            onceDis.transform.localPosition = _leftPosition;
            backDis.transform.localPosition = _rightPosition;
        }
        else
        {
            onceDis.transform.localPosition = _leftPosition + Vector3.right * 49f;
            backDis.transform.localPosition = _rightPosition + Vector3.left * 49f;
        }
    }
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            
            Refresh();
        }
    }

    void BtnEnable()
    {
        backDis.Enable(true);
        tentimeslDis.Enable(true);
        onceDis.Enable(true);
        foreach (UILabel label in _patrolLabels)
        {
            label.GetComponent<UILabelStyle>().ApplyStyle();
        }
    }

    void BtnDisEnable()
    {
        backDis.Enable(false);
        tentimeslDis.Enable(false);
        onceDis.Enable(false);
        foreach (UILabel label in _patrolLabels)
        {
            label.color = grey;
            label.effectStyle = UILabel.Effect.Outline8;
            label.effectColor = light;
        }
    }

    void PatrolGoing()
    {
        choose.SetActive(false);
    }

    /// <summary>
    /// PatrolGoing runs before the cost check, so the prompt hides even when the patrol is refused;
    /// the buttons stay enabled in that case.
    /// </summary>
    public void OnPatrolOnce() //巡逻一次
    {
        PatrolGoing();
        if (GameLayer.RoleSystem.actionPoint < _actionPointPatrolCost)
        {
            UIManager.ShowLackActionPointBox(null);
            return;
        }
        BtnDisEnable();
        GameLayer.BattleSystem.PatrolStart(1u);
    }

    public void OnPatrolTentimes()//巡逻十次
    {
        PatrolGoing();
        // With a per-patrol cost of 6, ten patrols need 60 action points.
        int currentActionPoint = _actionPointPatrolCost * 10;
        if (GameLayer.RoleSystem.actionPoint < currentActionPoint)
        {
            UIManager.ShowLackActionPointBox(null);
            return;
        }
        BtnDisEnable();
        GameLayer.BattleSystem.PatrolStart(10u);
    }

    public void ShowPatrolReward(List<CProto.PatrolDrop> rewardList)
    {
        StartCoroutine(ShowLabel(rewardList));
    }

    void AddDrop(CProto.PatrolDrop drop)
    {
        PatrolContentItem patrolContent = NGUITools.AddChild(table.gameObject, patrolItem.gameObject).GetComponent<PatrolContentItem>();
        patrolContent.ShowDropItem(drop);

    }

    /// <summary>
    /// Shows at most the first 10 drops. Each one adds a row, repositions the table, scrolls to the
    /// end, and waits 1 s. The buttons are re-enabled only after the loop, so 10 drops keep the box
    /// from closing for about 10 s.
    /// </summary>
    IEnumerator ShowLabel(List<CProto.PatrolDrop> rewardList)
    {
        int i = 0;
        foreach (CProto.PatrolDrop drop in rewardList)
        {
            i++;
            if (i > 10)
            {
                break;
            }
            AddDrop(drop);
            table.Reposition();
            DRAVEVANHelper.ResetScrollTablePosition(_scrollview, 12f);
            yield return new WaitForSeconds(1f);
        }
        table.Reposition();
        BtnEnable();
    }

    public override void OnClose()
    {
        // The close request is ignored while the back button is disabled, which is the case during
        // a patrol and its reward sequence.
        if (backDis.isEnabled)
        {
            DRAVEVANHelper.ClearAllChildren(table.transform);
            _scrollview.ResetPosition();
            base.OnClose();
        }
    }
}
