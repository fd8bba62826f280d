/*
 * Shows one numbered pair of hero slots, each holding either a hero cell or an empty placeholder.
 * The two SetHeroGroup overloads accept either mercenary type. Every setter reduces its input to
 * base id, level, honor and quality before SetMercenary does the shared work. Each slot's hero
 * cell is created on first use and kept in a field for later calls.
 */
using Assets.Core;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;

public class RealtimePvpHeroGroup : MonoBehaviour
{
    public UILabel _indexLabel;
    public GameObject _firstHeroCellRoot;
    public GameObject _secondHeroCellRoot;
    public GameObject _firstEmptyRoot;
    public GameObject _secondEmptyRoot;
    public HeroCell _heroCellPrefab;
    private HeroCell _firstHeroCell;
    private HeroCell _secondHeroCell;

    public void SetHeroGroup(int index, MercenaryData firstMercenary, MercenaryData secondMercenary)
    {
        // The label is one-based, so index 0 shows "1".
        _indexLabel.text = (index + 1).ToString();
        SetFirst(firstMercenary);
        SetSecond(secondMercenary);
    }

    public void SetFirst(MercenaryData mercenary)
    {
        if (mercenary == null)
        {
            // A null mercenary passes base id 0, and the slot then looks up base data for that id
            // like any other.
            SetMercenary(0, 0, 0, 0, _firstHeroCellRoot, _firstEmptyRoot, ref _firstHeroCell);
        }
        else
        {
            SetMercenary(mercenary.BaseId, mercenary.Level, mercenary.Honor, mercenary.Quality, _firstHeroCellRoot, _firstEmptyRoot, ref _firstHeroCell);
        }
    }
    
    public void SetSecond(MercenaryData mercenary)
    {
        if (mercenary == null)
        {
            SetMercenary(0, 0, 0, 0, _secondHeroCellRoot, _secondEmptyRoot, ref _secondHeroCell);
        }
        else
        {
            SetMercenary(mercenary.BaseId, mercenary.Level, mercenary.Honor, mercenary.Quality, _secondHeroCellRoot, _secondEmptyRoot, ref _secondHeroCell);
        }
    }

    public void SetHeroGroup(int index, MercenarySurfaceData firstMercenary, MercenarySurfaceData secondMercenary)
    {
        _indexLabel.text = (index + 1).ToString();
        SetFirst(firstMercenary);
        SetSecond(secondMercenary);
    }

    public void SetFirst(MercenarySurfaceData mercenary)
    {
        if (mercenary == null)
        {
            SetMercenary(0, 0, 0, 0, _firstHeroCellRoot, _firstEmptyRoot, ref _firstHeroCell);
        }
        else
        {
            SetMercenary(mercenary.m_nBaseID, mercenary.m_nLevel, mercenary.m_nHonour, mercenary.m_nQuality, _firstHeroCellRoot, _firstEmptyRoot, ref _firstHeroCell);
        }
    }
    
    public void SetSecond(MercenarySurfaceData mercenary)
    {
        if (mercenary == null)
        {
            SetMercenary(0, 0, 0, 0, _secondHeroCellRoot, _secondEmptyRoot, ref _secondHeroCell);
        }
        else
        {
            SetMercenary(mercenary.m_nBaseID, mercenary.m_nLevel, mercenary.m_nHonour, mercenary.m_nQuality, _secondHeroCellRoot, _secondEmptyRoot, ref _secondHeroCell);
        }
    }

    private void SetMercenary(int baseId, int level, int honor, int quality, GameObject heroCellRoot, GameObject emptyRoot, ref HeroCell heroCell)
    {
        // Whether the slot counts as filled depends only on GetBaseData returning data, not on the
        // level, honor or quality passed in.
        var mercenaryBaseData = GameLayer.MercenarySystem.GetBaseData(baseId);
        bool hasMercenary = mercenaryBaseData != null;
        // The empty placeholder is optional; the hero cell root is required.
        if (emptyRoot)
        {
            emptyRoot.SetActive(!hasMercenary);
        }
        heroCellRoot.SetActive(hasMercenary);
        if (hasMercenary)
        {
            // The cell is passed by ref, so a newly created cell is stored back into the caller's
            // field and reused on the next call instead of adding another child.
            if (!heroCell)
            {
                heroCell = NGUITools.AddChild(heroCellRoot, _heroCellPrefab.gameObject).GetComponent<HeroCell>();
            }
            // Icon, job and race come from the base data, while level, honor and quality come from
            // the caller.
            heroCell.Reset(mercenaryBaseData.headIcon, level, mercenaryBaseData.job, mercenaryBaseData.race, honor, quality);
        }  
    }
}
