/*
 * Shows a tip for either an item or a monster. ShowTip loads the data by id, fills one of two
 * layouts and hides the other, and converts the world position to a screen point for the base
 * class. It then shows with both focus-loss and timeout hiding. The item layout picks its
 * attribute text by type and subtype, as one label or as a table of name/value rows, and Resize
 * re-anchors the top section every frame.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System.Text;
using CProto;

public class UITipItem : UITipBase
{
    public enum TIP
    {
        ITEM,
        MONSTER,
    }

    public GameObject _monsterRoot;
    public GameObject _mHeadRoot;
    public UILabel _mNameLabel;
    public UILabel _mDescLabel;

    public GameObject _itemRoot;
    public GameObject _iHeadRoot;
    public UILabel _iNameLabel;
    public UILabel _iDescLabel;
    public CellTable _iCellTable;
    public UILabel _iAttrLabel;
    public Transform _iTopTip;
    public Transform _iCenterTip;

    public GameObject _monsterCell;
    public GameObject _itemCell;

    public UIWidget _firstLineWidget;

    TIP _tip;
    ItemData _itemData;
    MonsterData _monsterData;
    MercenaryData _merData;

    void Awake()
    {
        // Default lifetime of 3 seconds for the TimeOut part of LoseFocusTimeOut.
        hideTimeOut = 3f;
    }

    public void ShowTip(int id, TIP tip, Vector3 position)
    {
        hideType = HideType.LoseFocusTimeOut;

        _tip = tip;
        // Resets the state left over from the previous tip before the new data is laid out.
        _iTopTip.localPosition = Vector3.down * 29;
        _iAttrLabel.text = string.Empty;
        _firstLineWidget.enabled = true;

        if (_tip == TIP.ITEM)
        {
            _itemData = GameLayer.ItemSystem.GetItemData(id);
            ShowItemTip();
        }
        else
        {
            _monsterData = GameLayer.BattleSystem.GetMonsterDataByID(id);
            ShowMonsterTip();
        }

        Camera cacheCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        _pos = cacheCamera.WorldToScreenPoint(position);
        Show(true);
    }

    void ShowItemTip()
    {
        _monsterRoot.SetActive(false);
        _itemRoot.SetActive(true);

        ItemCell cell;
        // Reuses the head cell made on an earlier show, adding one only the first time.
        if (_iHeadRoot.transform.childCount != 0)
            cell = _iHeadRoot.transform.GetChild(0).GetComponent<ItemCell>();
        else
            cell = NGUITools.AddChild(_iHeadRoot, _itemCell).GetComponent<ItemCell>();
        cell.clickable = false;
        cell.Reset(_itemData);

        _iNameLabel.text = Localization.Get(_itemData.name);

        StringBuilder attrStr = new StringBuilder();

        StringBuilder msgStr = new StringBuilder();
        bool useCell = false;
        if (_itemData.subtype == 11)
        {
            attrStr.Append(Localization.Get("dialog_bullion_desc"));
        }
        else if (_itemData.subtype == 10)
        {
            ItemExpData expData = GameLayer.ItemSystem.GetItemExpData(_itemData.ID);
            attrStr.Append(Localization.Format("dialog_exp_desc", expData.exp));
        }
        else if (_itemData.type == 3)
        {
            var medalData = GameLayer.MercenarySystem.GetBaseDataByMedal(_itemData.ID);
            // The medal name is shown with each # replaced by a space, and is passed twice to the
            // format.
            string name = Localization.Get(medalData.name).Replace("#", " ");
            attrStr.Append(Localization.Format("dialog_medal_desc", medalData.medalQuantity, name, name));
        }
        else if (_itemData.type == 2)
        {
            ItemRuneData runeData = GameLayer.ItemSystem.GetRuneData(_itemData.ID);
            msgStr.Append(DRAVEVANHelper.GetRuneMsgTip(runeData));
            useCell = true;
        }

        if (useCell)
        {
            _iAttrLabel.enabled = false;

            _iCellTable.gameObject.SetActive(true);

            string msg = msgStr.ToString();
            string[] strs = msg.Split('\n');
            int count = 0;

            // When the rune text is empty, the table is hidden and no rows are made.
            _iCellTable.gameObject.SetActive(msg != string.Empty);
            if (msg != string.Empty)
            {
                _iCellTable.SetCellCount(strs.Length);

                foreach (string str in strs)
                {
                    if (str == string.Empty)
                        continue;

                    // Grows the table one row per non-empty line, so blank lines leave no gaps;
                    // for example, "A+1\n\nB+2" splits into 3 lines and ends with 2 rows.
                    _iCellTable.SetCellCount(count + 1);

                    // Every non-empty line must contain a '+', since the part after it is read as
                    // the value.
                    string[] attrData = str.Split('+');
                    var cellTip = _iCellTable.GetCell(count).GetComponent<PropAttribute>();
                    cellTip.SetAttribute(attrData[0], attrData[1]);

                    count++;
                }
            }
        }
        else
        {
            _iCellTable.gameObject.SetActive(false);

            _iAttrLabel.enabled = true;
            _iAttrLabel.text = attrStr.ToString();
        }

        _iDescLabel.text = Localization.Get(_itemData.desc);

        Resize();
    }

    void Resize()
    {
        if (_tip == TIP.ITEM)
        {
            float height;
            if (_iCellTable.gameObject.activeSelf)
                height = _iCellTable.transform.childCount * _iCellTable.CellSizeY - 9;
            else if (_iAttrLabel.enabled && !string.IsNullOrEmpty(_iAttrLabel.text))
                height = _iAttrLabel.printedSize.y;
            else
                height = -38 + 16;

            _iTopTip.localPosition = _iCenterTip.localPosition + new Vector3(0, height + 22, 0);

            bool hasFirstPart = (_iAttrLabel.enabled && !string.IsNullOrEmpty(_iAttrLabel.text)) || _iCellTable.gameObject.activeInHierarchy;
            // The first-line widget shows only when there is attribute text or a visible table.
            _firstLineWidget.enabled = hasFirstPart;
        }
    }

    void ShowMonsterTip()
    {
        _monsterRoot.SetActive(true);
        _itemRoot.SetActive(false);

        HeroCell cell;
        if (_mHeadRoot.transform.childCount != 0)
            cell = _mHeadRoot.transform.GetChild(0).GetComponent<HeroCell>();
        else
            cell = NGUITools.AddChild(_mHeadRoot, _monsterCell).GetComponent<HeroCell>();
        cell.clickable = false;
        cell.Reset(_monsterData);

        _mNameLabel.text = Localization.Get(_monsterData.name);
        _mDescLabel.text = Localization.Get(_monsterData.desc);
    }

    protected override void Update()
    {
        base.Update();
        // Running Resize each frame keeps the top section aligned as label and table sizes change.
        Resize();
    }
}
