/*
 * Builds a scrolling list of localized title and content entries. When the box opens, it sizes its
 * table to the data count and fills each child item, then lays out the table and resets the scroll
 * view. Each item fits a box collider around its title.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using System;
using CProto;
using System.Linq;

public class SpecificationItem : MonoBehaviour
{
    public Transform _titleTransform;
    public UILabel _titleLabel;
    public UILabel _contentLabel;

    public void SetData(UISpecificationBox.SpecificationItemData data)
    {
        _titleLabel.text = Localization.Get(data.title);
        _contentLabel.text = Localization.Get(data.content);
        // Bounds of the title relative to this item, so the collider covers only the title area in
        // item space.
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(this.transform, _titleTransform);
        var bc = NGUITools.AddMissingComponent<BoxCollider>(this.gameObject);
        bc.center = bounds.center;
        bc.size = bounds.size;
    }
}

public class UISpecificationBox : UIBoxBase
{
    [System.Serializable]
    public class SpecificationItemData
    {
        public string title;
        public string content;
    }

    public UIScrollView _scrollView;
    public UITable _table;
    public SpecificationItem _itemPrefab;

    public List<SpecificationItemData> _specificationDatas = new List<SpecificationItemData>();
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            // After this call the table must have at least one child per data entry, since the
            // loop below reads children by index.
            DRAVEVANHelper.ResetListCount(_table.transform, this._itemPrefab.gameObject, 10, _specificationDatas.Count, DRAVEVANHelper.ListDirection.DOWN);
            for (int i = 0; i < _specificationDatas.Count; i++)
            {
                var cell = _table.transform.GetChild(i).GetComponent<SpecificationItem>();
                cell.SetData(_specificationDatas[i]);
            }
            _table.Reposition();
            _scrollView.ResetPosition();
        }
    }
}
