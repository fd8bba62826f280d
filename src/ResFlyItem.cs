/*
 * Shows what a resource flyer carries: either a sprite chosen by name or a copy of an ItemCell
 * built from item data. ResFlyManager decides whether the sprite goes through the NGUI atlas
 * sprite or a SpriteRenderer loaded from Images/IconFly. ClearItem, called when the flight lands,
 * removes the ItemCell copy and hides the object.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class ResFlyItem : MonoBehaviour
{

    public ItemCell _itemCell;
    public UISprite itemSprite;
    public SpriteRenderer _spriteRenderer;
    GameObject _go;
    public float _itemSacle = 0.6f;

    public void SetSprite(string spriteName)
    {

        if (ResFlyManager.Instance._useNGUIPanel)
        {
            itemSprite.enabled = true;
            itemSprite.spriteName = spriteName;
        }
        else
        {
            _spriteRenderer.sprite = ResourceMgr.Load<Sprite>("Images/IconFly/" + spriteName);
            // The sprite named icon_buildingres2 is scaled to 0.16; every other sprite uses 0.1.
            float scale = spriteName == "icon_buildingres2" ? 0.16f : 0.1f;
            _spriteRenderer.transform.localScale = Vector3.one * scale;
        }
    }

    public void SetItem(ItemData itemData)
    {
        itemSprite.enabled = false;
        // Each call adds a new child. _go tracks only the latest one, so ClearItem removes only
        // that copy.
        _go = NGUITools.AddChild(gameObject, _itemCell.gameObject);
        _go.transform.localScale = Vector3.one * _itemSacle;
        _go.GetComponent<ItemCell>().Reset(itemData);
    }

    public void ClearItem()
    {
        if (_go != null)
        {
            DestroyImmediate(_go);
            _go = null;
        }
        gameObject.SetActive(false);
    }
}
