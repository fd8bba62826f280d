/*
 * The rune and medal panel shows the equipped runes, the coin balance and medal progress toward
 * the next quality, and drives quality and honor upgrades. Both upgrades confirm a coin cost,
 * block interaction, send a request and play an animation in the response callback. The honor path
 * sets the enchant animation's upgrading flag, so data refreshes arriving meanwhile leave the rune
 * cells alone until HonorUpAnim forces a redraw. Refresh(merData, controller) must run first,
 * since every other method reads the stored mercenary and controller.
 */
using System.Collections;
using System.Linq;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic;
using UnityEngine;

public class MercenaryFuncRune : MercenaryFuncBase, IMercenaryDataRefresher, IRoleInfoRefresher
{
    public UILabel _coinLabel;
    public EquippingRuneCell[] _runeCells;
    public RuneEnchantAnimation _runeEnchantAnim;
    public UIDisableButton _honorUpBtn;

    public UILabel _medalLabel;
    public UISprite _medalSprite;
    public UIDisableButton _medalUpBtn;
    public UILabel _medalUpBtnLabel;
    public Transform _medalUpAnimRoot;
    public GameObject _medalUpAnimPrefab;

    MercenaryData _merData;
    /// <summary>
    /// Only one medal upgrade animation exists at a time; starting a new one or switching mercenary
    /// destroys the old one.
    /// </summary>
    GameObject _medalUpAnim;
    IUIMercenaryController _uiController;

    void IRoleInfoRefresher.Refresh()
    {
        this._coinLabel.text = GameLayer.RoleSystem.coin.ToString();
    }

    void IMercenaryDataRefresher.Refresh()
    {
        RefreshRunes();

        ShowGuide();
    }

    public override void Refresh(MercenaryData merData, IUIMercenaryController uiController)
    {
        _merData = merData;
        _uiController = uiController;

        _coinLabel.text = GameLayer.RoleSystem.coin.ToString();

        RefreshRunes();

        RefreshMedal();

        if (_medalUpAnim)
        {
            GameObject.Destroy(_medalUpAnim);
        }

        ShowGuide();
    }

    void RefreshRunes(bool force = false)
    {
        // While the enchant animation runs, ordinary refreshes are skipped so the new rune state
        // does not appear before the animation shows it; only a forced call redraws.
        if (!force && this._runeEnchantAnim.upgrading)
            return;

        for (int i = 0; i < _runeCells.Length; i++)
        {
            // Slots past the end of RuneList are reset with null.
            if (i < _merData.RuneList.Count)
            {
                _runeCells[i].Reset(_merData.RuneList[i]);
            }
            else
            {
                _runeCells[i].Reset(null);
            }
        }
        // The honor upgrade is offered only when the mercenary's runes are filled.
        _honorUpBtn.Enable(_merData.RunesFilled);
    }

    void RefreshMedal()
    {
        IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;

        MercenaryBaseData baseData = mercenarySystem.GetBaseData(_merData.BaseId);
        MercenaryQualityData qualityData = mercenarySystem.GetQualityData(_merData.BaseId, _merData.Quality);

        // Compares the medals held with the amount this quality needs; the button text switches to
        // upgrade once enough are held.
        int medalNum = GameLayer.ItemSystem.GetItemObjNum(baseData.medal);
        _medalLabel.text = medalNum + "/" + qualityData.medalAmount;
        _medalUpBtnLabel.text = Localization.Get(medalNum >= qualityData.medalAmount ? "mercenary_info_upgrade_quality" : "mercenary_info_medal_acquire");
        _medalSprite.spriteName = DRAVEVANHelper.GetMercenaryQualityIconName(_merData.Quality);
    }

    void ShowGuide()
    {
        // Only the first matching guide step is handled per call, checked in the order 18, 29, 19.
        if (GameLayer.GuideSystem.IsCurrentGuideStep(18, 2))
        {
            GuideBaseData baseData = GameLayer.GuideSystem.GetGuideBaseData(18);
            // Points the guide at the first rune slot meeting the guide's equip condition; if none
            // matches, no guide is shown.
            EquippingRuneCell firstNoneRoneCell = _runeCells.FirstOrDefault(c => GameLayer.GuideSystem.CheckRuneEquipCondition(c.data, baseData));
            if (firstNoneRoneCell)
                GameLayer.GuideSystem.ShowGuide(18, 2, firstNoneRoneCell.gameObject);
            
        }
        else if (GameLayer.GuideSystem.IsCurrentGuideStep(29, 2))
        {
            if (GameLayer.GuideSystem.ConditionSatisfied(29, _merData))
            {
                GameLayer.GuideSystem.ShowGuide(29, 2, _medalUpBtn.button.gameObject);
            }
        }
        else if (GameLayer.GuideSystem.IsCurrentGuideStep(19, 0)) // 荣耀
        {
            if (GameLayer.GuideSystem.ConditionSatisfied(19, this._merData))
            {
                GameLayer.GuideSystem.ShowGuide(19, 0, _honorUpBtn.button.gameObject);
            }
        }
    }

    public void OnUpgradeQuality()
    {
        IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;
        MercenaryQualityData qualityDataNext = mercenarySystem.GetQualityData(this._merData.BaseId, this._merData.Quality + 1);
        // No quality data above the current one means the maximum quality is reached.
        if (qualityDataNext == null)
        {
            UIManager.ShowConfirmBox(Localization.Get("desc_quality_level_limit"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
            return;
        }

        MercenaryBaseData baseData = mercenarySystem.GetBaseData(this._merData.BaseId);
        MercenaryQualityData qualityData = mercenarySystem.GetQualityData(this._merData.BaseId, this._merData.Quality);
        int medalNum = GameLayer.ItemSystem.GetItemObjNum(baseData.medal);

        // Short of medals, the medal box opens instead of the cost prompt.
        if (medalNum < qualityData.medalAmount)
        {
            UIManager.ShowMedalMsgBox(this._merData.BaseId, this._merData.Quality);
        }
        else
        {
            GameLayer.GuideSystem.SetChainingGuide(29, true);

            UIManager.ShowCostCoinBox(
                Localization.Format("showmercenary_dlg_quality", qualityData.coin),
                qualityData.coin,
                delegate
                {
                    UIManager.ShowInteractionBlock(true);

                    GameLayer.MercenarySystem.RequestUpgradeQuality(this._merData.BaseId, delegate
                    {
                        RefreshMedal();
                        UIManager.ShowInteractionBlock(true);

                        if (_medalUpAnim)
                        {
                            GameObject.Destroy(_medalUpAnim);
                        }

                        // Assigning a parent keeps world position, so the prefab's local position,
                        // scale and rotation are saved and restored to place it relative to the
                        // anchor root.
                        _medalUpAnim = GameObject.Instantiate(_medalUpAnimPrefab) as GameObject;
                        Transform animTrans = _medalUpAnim.transform;
                        Vector3 localPosition = animTrans.localPosition;
                        Vector3 localScale = animTrans.localScale;
                        Quaternion localRotation = animTrans.localRotation;
                        animTrans.parent = _medalUpAnimRoot;
                        animTrans.localPosition = localPosition;
                        animTrans.localScale = localScale;
                        animTrans.localRotation = localRotation;
                        AnimationEvents events = _medalUpAnim.GetComponent<AnimationEvents>();
                        // Interaction stays blocked until the animation finishes; only then is the
                        // upgrade event fired and input released.
                        events.onAnimationFinished = delegate() {
                            GetComponentInParent<UIMercenaryInfo>().FireUpgradePerformanceEvent();
                            UIManager.ShowInteractionBlock(false);

                            GameObject.Destroy(_medalUpAnim);
                        };
                        // Tinted with the color for one quality below the current Quality value.
                        Color color = DRAVEVANHelper.GetMercenaryQualityColor(this._merData.Quality - 1);
                        _medalUpAnim.renderer.material.SetColor("_TintColor", color);
                    });
                },
                Localization.Get("btn_label_upgrade"));
        }
    }

    public void OnUpgradeHonor()
    {
        IMercenarySystem mercenarySystem = GameLayer.MercenarySystem;
        MercenaryHonorData honorDataNext = mercenarySystem.GetHonorData(this._merData.BaseId, this._merData.Honor + 1);
        if (honorDataNext == null)
        {
            UIManager.ShowConfirmBox(Localization.Get("desc_honor_level_limit"), UIConfirmBox.ButtonType.YES, null, UIConfirmBox.ResultID.All, false, null, null);
            return;
        }

        GameLayer.GuideSystem.SetChainingGuide(19, true);

        MercenaryHonorData honorData = mercenarySystem.GetHonorData(this._merData.BaseId, this._merData.Honor);
        UIBoxBase box = UIManager.ShowCostCoinBox(
            Localization.Format("showmercenary_dlg_honor", honorData.coin),
            honorData.coin,
            delegate
            {
                // Set before the request so refreshes triggered by the response do not redraw the
                // runes ahead of the animation.
                this._runeEnchantAnim.upgrading = true;
                UIManager.ShowInteractionBlock(true);
                GameLayer.MercenarySystem.RequestUpgradeHonor(this._merData.BaseId, delegate
                {
                    UIManager.ShowInteractionBlock(true);
                    StartCoroutine(HonorUpAnim());
                });
            },
            Localization.Get("btn_label_upgrade")
        );
        // The cost box closes without a fade animation.
        box.FadeAwayAniType = UIBoxAnimator.AniType.NONE;
    }

    IEnumerator HonorUpAnim()
    {
        // The enchant animation plays for three seconds, then the runes are redrawn with force,
        // and half a second later the controller is told the honor rank changed.
        _honorUpBtn.Enable(_merData.RunesFilled);
        _runeEnchantAnim.Enchant();
        yield return new WaitForSeconds(3f);

        RefreshRunes(true);
        yield return new WaitForSeconds(.5f);

        _uiController.OnChangeHonorRank();
    }

    public void OnAddCoin()
    {
        RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
        UIManager.ShowRechargeShopBox();
    }

    public void OnMedalLabelClick()
    {
        UIManager.ShowMedalMsgBox(this._merData.BaseId, this._merData.Quality);
    }
}
