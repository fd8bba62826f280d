/*
 * Shows a rune from ItemData. The background, quality and icon sprites are set and resized to
 * their sprites' pixel size. SetItemData also hides the add sign, shows the background only when
 * subtype is 20, and turns off the click collider.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
public class RuneItem : MonoBehaviour
{
    public UISprite _runebg;
    public UISprite _runequality;
    public UISprite _runeSprite;

    public UISprite _addSign;

    public GameObject _runeRoot;

    public static Color greyColor = new Color(0.2f, 0.2f, 0.2f, 0.8f);

    public void SetRuneData(ItemData data)
    {
        _runebg.spriteName = data.runeBg;
        _runequality.spriteName = data.runeDiamond;
        _runeSprite.spriteName = data.runeIcon;
           
        _runebg.MakePixelPerfect();
        _runequality.MakePixelPerfect();
        _runeSprite.MakePixelPerfect();
  
    }

    public void SetItemData(ItemData data)
    {
        _addSign.enabled = false;
        SetRuneData(data);

        _runebg.enabled = data.subtype == 20;

        transform.GetComponent<BoxCollider>().enabled = false;
    }
    
  
}
