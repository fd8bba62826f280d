/*
 * Builds a hero grid and a spell grid from the data passed to Init. It keeps a lookup of cells by
 * id and a list of the ids currently selected, and shows the total spot cost of the selected
 * spells against a limit. The click, long-press and confirm handlers only forward data to the
 * callbacks stored by Init or open tips. They never change selection themselves, so the caller
 * drives highlighting through SelectHero, SelectSpell or ResetSelected. Init must run first,
 * because it fills the lookups that every selection call checks and sets the limit the label
 * shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class HerosAndSpellsChoicePanel : MonoBehaviour
{
    #region Inspector
    public UIGrid _heroGrid;
    public UIGrid _spellGrid;
	// gameObject with HeroCell
    public GameObject _heroPrefab;
	// gameObject with SpellItem
    public GameObject _spellPrefab;
    public UILabel _spellSpotLabel;
    #endregion

    #region Variables
    /// <summary>
    /// Keyed by each hero's BaseId as filled in ResetHeroGrid; SelectHero silently ignores any id
    /// that is not here.
    /// </summary>
    private IDictionary<int, HeroCell> _heroCellDict = new Dictionary<int, HeroCell>();
    private IDictionary<int, SpellItem> _spellItemDict = new Dictionary<int, SpellItem>();  
    /// <summary>
    /// Ids kept in selection order with no duplicates; UpdateSpellSpotLabel sums costs over the
    /// spell list.
    /// </summary>
    private List<int> _selectedHeroCells = new List<int>();
    private List<int> _selectedSpellItems = new List<int>();
    private int _spellSpotLimit;
    private Action<MercenaryData> _onHeroClick;
    private Action<SpellData> _onSpellClick;
    private Action _onConfirmClick;
    #endregion

    #region Public methods
    /// <param name="spellSpotLimit">spell spot limit</param>
    /// <param name="onHeroClick">on hero click (hero data parameter)</param>
    /// <param name="onSpellClick">on spell click (spell data parameter)</param>
    public void Init(IEnumerable<MercenaryData> heros, IEnumerable<SpellData> spells, int spellSpotLimit, Action<MercenaryData> onHeroClick, Action<SpellData> onSpellClick, Action onConfirmClick)
    {
        // The limit and callbacks are stored before the grids are built, so the label update at
        // the end already reads the new limit.
        _spellSpotLimit = spellSpotLimit;
        _onHeroClick = onHeroClick;
        _onSpellClick = onSpellClick;
        _onConfirmClick = onConfirmClick;

        // Rebuilding the grids also clears both selection lists, so an earlier selection is
        // dropped and the spell label starts from zero cost.
        ResetHeroGrid(heros);
        ResetSpellGrid(spells);
        UpdateSpellSpotLabel();
    }

    public void ResetSelected(IEnumerable<int> herosSelected, IEnumerable<int> spellsSelected)
    {
        // Each SelectHero(id, false) call removes the id it is given, so taking element 0 again
        // and again drains the list; a foreach over this list would fail because the list changes
        // while it is being enumerated.
        while (_selectedHeroCells.Count > 0)
        {
            SelectHero(_selectedHeroCells[0], false);
        }
        while (_selectedSpellItems.Count > 0)
        {
            SelectSpell(_selectedSpellItems[0], false);
        }

        // Ids with no cell in the current grids are skipped by SelectHero and SelectSpell.
        foreach (int heroId in herosSelected)
        {
            SelectHero(heroId, true);
        }
        foreach (int spellId in spellsSelected)
        {
            SelectSpell(spellId, true);
        }
    }

    public void SelectHero(int merId, bool select)
    {
        if (!_heroCellDict.ContainsKey(merId))
        {
            return;
        }

        var heroCell = _heroCellDict[merId];
        // Unity's overloaded bool check skips a cell whose object has been destroyed, and the
        // selection list is then left unchanged.
        if (heroCell)
        {
            heroCell.HLightSprite.enabled = select;
            heroCell.selected = select;
            if (select)
            {
                // The Contains check keeps each id in the list at most once, so selecting the same
                // spell twice does not count its spot cost twice.
                if (!_selectedHeroCells.Contains(merId))
                {
                    _selectedHeroCells.Add(merId);
                }
            }
            else
            {
                _selectedHeroCells.Remove(merId);
            }
        }
    }

    public void SelectSpell(int spellId, bool select)
    {
        if (!_spellItemDict.ContainsKey(spellId))
        {
            return;
        }

        var spellItem = _spellItemDict[spellId];
        if (spellItem)
        {
            spellItem.Select(select);
            if (select)
            {
                if (!_selectedSpellItems.Contains(spellId))
                {
                    _selectedSpellItems.Add(spellId);
                }
            }
            else
            {
                _selectedSpellItems.Remove(spellId);
            }
            // This runs on both select and deselect, so the cost label follows every change; hero
            // selection does not touch the label.
            UpdateSpellSpotLabel();
        }
    }

    private void ResetHeroGrid(IEnumerable<MercenaryData> heros)
    {
        _heroCellDict.Clear();
        _selectedHeroCells.Clear();
        var gridTransform = _heroGrid.transform;
        var index = 0;
        foreach (var hero in heros)
        {
            // Children are fetched by position. Each handler is removed before it is added, so a
            // child returned again by a later Init keeps a single subscription.
            var heroCell = gridTransform.GetOrCreateChildComponent<HeroCell>(index++, _heroPrefab);
            heroCell.Reset(hero);
            heroCell.onCellClickEvent -= OnHeroClick;
            heroCell.onCellClickEvent += OnHeroClick;
            heroCell.RemoveLongPressEventListener(OnHeroCellLongPress);
            heroCell.AddLongPressEventListener(OnHeroCellLongPress);
            NGUITools.AddMissingComponent<UIDragScrollView>(heroCell.gameObject);

            // Dictionary.Add throws if two heroes share a BaseId.
            _heroCellDict.Add(hero.BaseId, heroCell);
        }
        // Children left over from a longer earlier list are hidden, not destroyed; for example, 5
        // children and 3 heroes hide children 3 and 4.
        for (int i = index; i < gridTransform.childCount; i++)
        {
            gridTransform.GetChild(i).gameObject.SetActive(false);
        }
        _heroGrid.GetComponentInParent<ResetGridCellWidth>().Reset();
        _heroGrid.Reposition();
        _heroGrid.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    private void ResetSpellGrid(IEnumerable<SpellData> spells)
    {
        _spellItemDict.Clear();
        _selectedSpellItems.Clear();
        var gridTransform = _spellGrid.transform;
        var index = 0;
        foreach (var spell in spells)
        {
            var spellItem = gridTransform.GetOrCreateChildComponent<SpellItem>(index++, _spellPrefab);
            // The cell is filled from the item data looked up by the spell's itemId, while the
            // lookup key stored below is the spell's own ID.
            var spellData = GameLayer.ItemSystem.GetItemData(spell.itemId);
            spellItem.ResetSpellItem(spellData);
            spellItem.Select(false);
            spellItem.OnClickEvent -= OnSpellClick;
            spellItem.OnClickEvent += OnSpellClick;
            _spellItemDict.Add(spell.ID, spellItem);
        }
        for (int i = index; i < gridTransform.childCount; i++)
        {
            gridTransform.GetChild(i).gameObject.SetActive(false);
        }

        // The grid is switched on just for the width reset, repositioning and scroll reset, then
        // returned to its previous state, so a hidden spell grid stays hidden.
        var gridParentActive = _spellGrid.gameObject.activeSelf;
        if (!gridParentActive)
        {
            _spellGrid.gameObject.SetActive(true);
        }
        _spellGrid.GetComponentInParent<ResetGridCellWidth>().Reset();
        _spellGrid.Reposition();
        _spellGrid.GetComponentInParent<UIScrollView>().ResetPosition();
        if (!gridParentActive)
        {
            _spellGrid.gameObject.SetActive(false);
        }
    }

    private void UpdateSpellSpotLabel()
    {
        // Example: selected spells costing 2 and 3 spots with a limit of 6 produce "5/6", which is
        // inserted into the localized format.
        var spotCost = _selectedSpellItems.Sum(id => _spellItemDict[id].SpellData.spot);
        _spellSpotLabel.text = Localization.Format("alchemy_spell_spot_unit", spotCost + "/" + _spellSpotLimit);
    }

    private void OnHeroClick(IconCell cell)
    {
        // Only HeroCell instances carry mercenary data. Other IconCell kinds, and a missing
        // callback, are ignored.
        var spellCell = cell as HeroCell;
        if (spellCell && _onHeroClick != null)
        {
            _onHeroClick(spellCell.Data);
        }
    }

    private void OnSpellClick(SpellItem spell)
    {
        // The tip is shown on every click, even when Init received no spell callback.
        UIManager.ShowSpellTip(spell.transform, spell.SpellData);

        if (_onSpellClick != null)
        {
            _onSpellClick(spell.SpellData);
        }
    }
    #endregion

    private void OnHeroCellLongPress(IconCell cell)
    {
        // A long press opens the info box and fills it, inside the load callback, with the pressed
        // cell's mercenary.
        UIManager.ShowFrontMsgBox<MerInfoBox>("UIPrefabs/FrontUI/MerInfoBox", delegate (MerInfoBox merInfoBox)
        {
            merInfoBox.Show((cell as HeroCell).Data as MercenaryData);
        });
    }

    /// <summary>
    /// Public so a UI button can call it; it does nothing when Init received no confirm callback.
    /// </summary>
    public void OnConfirmClick()
    {
        if (_onConfirmClick != null)
        {
            _onConfirmClick();
        }
    }
}
