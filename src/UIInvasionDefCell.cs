/*
 * One defence slot. ResetUnlock switches between the lock sprite with its "Lv." requirement and
 * the _qSprite look. ResetHeroCell creates a HeroCell under the anchor on first use, resets it for
 * each mercenary and hides it when given null.
 */
using UnityEngine;

public class UIInvasionDefCell : MonoBehaviour {
    public UISprite _lockSprite;
    public UISprite _qSprite;

    public UILabel _unlockLabel;

    public GameObject _heroCellAnchor;
    public HeroCell _heroCellPrefab;

    HeroCell _heroCell;

    public void ResetUnlock(bool unlocked,int level) {
        if(unlocked) {
            _lockSprite.enabled = false;
            _qSprite.enabled = true;
            _unlockLabel.enabled = false;
        }
        else {
            _lockSprite.enabled = true;
            _qSprite.enabled = false;
            _unlockLabel.enabled = true;
            _unlockLabel.text = "Lv." + level;
        }
    }

    public void ResetHeroCell(MercenaryData merData) {
        if(merData != null) {
            // The Unity null check also treats a destroyed cell as missing, so a new one is
            // created.
            if(!_heroCell) {
                _heroCell = NGUITools.AddChild(_heroCellAnchor,_heroCellPrefab.gameObject).GetComponent<HeroCell>();
            }
            _heroCell.gameObject.SetActive(true);
            _heroCell.Reset(merData);
        }
        else {
            if(_heroCell) {
                _heroCell.gameObject.SetActive(false);
            }
        }
    }
}
