/*
 * Shows one mercenary as a portal cell in one of two states. An owned mercenary appears with its
 * equipped runes and a notification prompt; one not owned appears grayed out with a medal count
 * toward recruiting. Reset picks the state by whether the mercenary system holds the mercenary,
 * and otherwise uses a locally created record. Both paths go through ResetInfo, which creates the
 * hero cell the later steps use. Clicking the cell stores the id as the inspected mercenary and
 * opens the full-screen info UI.
 */
using System.Linq;
using Assets.GameLogic.Data;
using UnityEngine;
using Assets.Core.Helper;
using GLEnum;
using CProto;

public class MercenaryPortalCell : MonoBehaviour
{
    public MercenaryData merData
    {
        get;
        private set;
    }
    public GameObject _infoRoot;
    public GameObject _ownRoot;
    public GameObject _notOWnRoot;

    public UILabel _nameLabel;
    public GameObject _heroRoot;
    public Transform _runeRoot;
    public UIPrompt _prompt;
    public HeroCell _heroCellPrefab;
    public EquippingRuneCell _runeItemPrefab;
    public UILabel _medalLabel;
    public GameObject _recruitPrompt;

    int _merID;
    HeroCell _heroCell;

    public void Reset(int merID)
    {
        _merID = merID;

        merData = GameLayer.MercenarySystem.GetMercenary(_merID);
        if (merData != null)
        {            
            ResetOwn(merData);
        }
        else
        {
            merData = GameLayer.MercenarySystem.GetOrCreateLocalMercenary(_merID);
            ResetNotOwn(merData);
        }
    }

    void ResetOwn(MercenaryData merData)
    {
        // ResetInfo must run first, because it creates _heroCell the first time the cell is reset.
        ResetInfo(merData);

        // Sizes the rune row to one child per equipped rune, 40 units apart to the right. Each
        // child is then shrunk to 0.3 scale and filled.
        DRAVEVANHelper.ResetListCount(_runeRoot, _runeItemPrefab.gameObject, 40.0f, merData.RuneList.Count, DRAVEVANHelper.ListDirection.RIGHT, true);
        for (int i = 0; i < merData.RuneList.Count; i++)
        {
            Transform trans = _runeRoot.GetChild(i);
            trans.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            EquippingRuneCell runeCell = trans.GetComponent<EquippingRuneCell>();
            runeCell.Reset(merData.RuneList[i]);
            // Rune colliders are switched off so the small icons do not take clicks.
            runeCell.collider.enabled = false;
        }

        _prompt.Enable(GameLayer.MercenarySystem.MercenaryNotification(_merID));
        _notOWnRoot.SetActive(false);
        // A cell last reset for a hero the player did not own is shown as owned again.
        _ownRoot.SetActive(true);
        // Turns back on the count label and quality sprite that ResetNotOwn hides.
        _heroCell.CountLabel.enabled = _heroCell.MerQualitySprite.enabled = true;
        _infoRoot.GetComponent<UIGrayer>().Recover();
        UIGrayer heroGray = _heroCell.GetComponent<UIGrayer>();
        if (heroGray)
            heroGray.Recover();
    }

    void ResetInfo(MercenaryData merData)
    {
        string temp = Localization.Get(merData.BaseData.name);
        string[] names = temp.Split(new char[] { '#' });
        // Uses the part after the first '#' when there is one, e.g. 'A#B' shows 'B'; a name
        // without '#' is shown whole.
        int index = names.Length > 1 ? 1 : 0;
        _nameLabel.text = names[index];


        if (!_heroCell)
        {
            GameObject heroCellObj = NGUITools.AddChild(_heroRoot, _heroCellPrefab.gameObject);            
            _heroCell = heroCellObj.GetComponent<HeroCell>();
        }

        _heroCell.Reset(merData);
        // The hero cell's collider is disabled as well, so it does not take clicks itself.
        _heroCell.collider.enabled = false;
    }

    void ResetNotOwn(MercenaryData merData)
    {
        ResetInfo(merData);
        
        _heroCell.CountLabel.enabled = false;
        _heroCell.MerQualitySprite.enabled = false;

        int medalAmount = GameLayer.ItemSystem.GetItemObjNum(merData.BaseData.medal);
        _medalLabel.text = medalAmount + "/" + merData.BaseData.medalQuantity;
        // The recruit prompt appears once owned medals reach the required quantity, e.g. 50/50
        // shows it and 30/50 does not.
        _recruitPrompt.SetActive(medalAmount >= merData.BaseData.medalQuantity);
        _ownRoot.SetActive(false);
        _notOWnRoot.SetActive(true);
        UIGrayer gray = _infoRoot.GetComponent<UIGrayer>();
        gray.Gray();

        // Adds a grayer to the hero cell on first need, sharing the gray atlases of the info
        // root's grayer.
        UIGrayer temp = NGUITools.AddMissingComponent<UIGrayer>(_heroCell.gameObject);
        temp._grayAtlases = gray._grayAtlases;

        temp.Gray();
    }

    void OnClick()
    {
        GameLayer.MercenarySystem.inspectingMercenary = _merID;
        UIManager.ShowFullScreenUI("UIPrefabs/FullScreenUI/UIMercenaryInfo");
    }

    
}
