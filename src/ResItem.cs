/*
 * Fills one resource-point row from MapLevelData. It sets the localized description, the
 * productivity rate, the hour text and the resource icon, plus a sign sprite and scale chosen from
 * the icon name.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class ResItem : MonoBehaviour {

    public UILabel _descLabel;
    public UILabel _rateLabel;
    public UILabel _hourLabel;

    public UISprite _resSprite;
    public UISprite _signSprite;

    float coinScale = 0.34f;
    float crystalScale = 0.30f;
    float lexpScale = 0.35f;

    public void SetData(MapLevelData mapLevelData, string resSpriteName)
    {
        _descLabel.text = Localization.Format("Construction_ResPoint_Desc", Localization.Get(mapLevelData.name));
        _rateLabel.text = mapLevelData.productivity.ToString();
        _hourLabel.text = Localization.Get("Construction_Hour_Desc");
        _resSprite.spriteName = resSpriteName;
        // Coin rows tint the rate and hour labels yellow (255,222,0). Every other resource uses
        // light blue (78,224,255).
        if (resSpriteName == "icon_coin")
        {
            _rateLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(255, 222, 0));
            _hourLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(255, 222, 0));
        }
        else
        {
            _rateLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(78, 224, 255));
            _hourLabel.color = DRAVEVANHelper.ConvertRGBToColor(new Vector3(78, 224, 255));
        }
        //图片设置    
        if (resSpriteName == "icon_coin")
        {
            _signSprite.spriteName = "jinkuang";
            _signSprite.MakePixelPerfect();
            _signSprite.transform.localScale = Vector3.one * coinScale;
        }
        else if (resSpriteName == "icon_diamond")
        {
            _signSprite.spriteName = "jingkuang";
            _signSprite.MakePixelPerfect();
            _signSprite.transform.localScale = Vector3.one * crystalScale;
        }
        else
        {
            _signSprite.spriteName = "yueliangjin";
            _signSprite.MakePixelPerfect();
            _signSprite.transform.localScale = Vector3.one * lexpScale;
        }
    }
}
