/*
 * Lets the player choose how many formula researches to run and shows the resource cost. The
 * slider range comes from formulaMax, worked out from the stored resource and the cost per
 * research at the current alchemy level. Each slider change updates the count label and the cost,
 * shown red when it exceeds the stored resource. Confirming sends the research and closes the box
 * when the reply comes, and a role sync also closes it.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class UIFomulaInvestigate : UIBoxBase
{
    public UILabel numLabel;

    public UILabel harvestLabel;

    public UISliderWithButton slider;

    public UIDisableButton button;

    private string _normalLabelStyle = "NumberGoldLight";

    private string _notEnoughLabelStyle = "TextRed";

    int formulaMax
    {
        get
        {
            int storeMax = 99;//限制为99（只是限制配方精炼的最大数量，没限制仓库容量）
            // Clamped to 1..99: 1000 resource at cost 30 gives 33; 10 resource gives 0, raised to
            // 1.
            return Mathf.Max(1,Mathf.Min(storeMax, GameLayer.RoleSystem.buildingResCnt / formulaResCost));//研究上限为仓库容量足够的最大值和最大精炼数的最小值
        }
    }

    int formulaResCost
    {
        get
        {
            int lv = GameLayer.AlchemySystem.alchemyLv;
            AlchemyLevelData levelData = GameLayer.AlchemySystem.GetAlchemyLevelDataByLv(lv);
            return levelData.developCostNum;
        }
    }

    public void ShowFormulaInvestigate()
    {
        slider.steps = formulaMax;
        slider.onValueChange = OnValueChange;
        if (formulaMax == 1)
        {
            slider.slider.value = 1.0f;
        }
        OnValueChange();
		GameLayer.GuideSystem.ShowGuide(30, 3, button.button.gameObject);
    }

    void OnValueChange()
    {
        int _value = slider.value;
        if (_value == 0)
        {
            // Zero is not a valid count, so the slider is moved to its first step; with 34 steps
            // that is 1/33.
            slider.slider.value = 1.0f / (slider.slider.numberOfSteps - 1);
            _value = slider.value;
        }
        numLabel.text = _value + "/" + formulaMax;
        harvestLabel.text =(formulaResCost * _value).ToString();
        UILabelStyle label = harvestLabel.GetComponent<UILabelStyle>();
        bool normal = (formulaResCost * _value) <= GameLayer.RoleSystem.buildingResCnt;
        label.style = normal ? _normalLabelStyle : _notEnoughLabelStyle;
    }

    public void OnInvestigateFormula()
    {
        // Checks against the maximum count, not the selected one: with 10 resource at cost 30 the
        // max is 1 and 10 < 30 refuses.
        if (GameLayer.RoleSystem.buildingResCnt < formulaResCost * formulaMax)
        {
            UIManager.ShowConfirmBox(Localization.Get("alchemy_formula_investigate_res_notenough"), UIConfirmBox.ButtonType.YES, null);
            return;
        }
        GameLayer.AlchemySystem.InvestigateAlchemyFormula(slider.value, (bool suc) =>
        {
            if (!suc)
            {
                UIManager.ShowConfirmBox(Localization.Get("alchemy_formula_investigate_failed"), UIConfirmBox.ButtonType.YES, null);
            }
            // The box closes after the reply whether the research succeeded or not.
            OnClose();
        });
    }

    protected override void OnRoleInfoSynced()
    {
        OnClose();
    }
}
