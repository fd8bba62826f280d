using System;
using Assets.GameLogic.Data;

public class MerInfoBox : UIBoxBase
{
    public UILabel titleMerLabel;
    public UILabel hpLabel;
    public UILabel paLabel;
    public UILabel atkSpdLabel;
    public UILabel pdLabel;
    public UILabel maLabel;
    public UILabel criDmgLabel;
    public UILabel mdLabel;
    public UILabel cureLabel;
    public UILabel criHitLabel;
    public UILabel missLabel;
    public CellTable skillTable;

    public UnityEngine.GameObject _skillDesc;
    public UIScrollText _skillDescTxt;
    public void Show(MercenaryData merData)
    {
        // The part after '#' is used when there is one, so "A#B" shows "B".
        String[] temp = Localization.Get(merData.name).Split('#');
        if (temp.Length > 1)
        {
            this.titleMerLabel.text = temp[1];
        }
        else
        {
            this.titleMerLabel.text = temp[0];
        }
        hpLabel.text = merData.HP.ToString();
        paLabel.text = merData.PhyAtk.ToString();
        pdLabel.text = merData.PhyDef.ToString();
        maLabel.text = merData.MagicAtk.ToString();
        mdLabel.text = merData.MagicDef.ToString();
        cureLabel.text = merData.Cure.ToString();
        missLabel.text = merData.Dodge.ToString();
        atkSpdLabel.text = merData.AtkSPD.ToString();
        criDmgLabel.text = merData.CriDmg.ToString();
        criHitLabel.text = merData.CriHit.ToString();
        // Takes the mercenary's stats into the labels, then builds one skill cell per entry in
        // SkillList.
        var skillSystem = GameLayer.SkillSystem;
        
        {
            // SetCellCount rebuilds the cells, so the loop below sees exactly SkillList.Count
            // cells.
            skillTable.SetCellCount(merData.SkillList.Count);
            DisableHighlight();
            for (int i = 0; i < skillTable.CellCount; i++)
            {
                var skillCell = skillTable.GetCell(i).GetComponent<SkillCell>();
                skillCell.Reset(merData.SkillList[i]);
                var data = GameLayer.SkillSystem.GetSkillDataByID(merData.SkillList[i].id);
                // The description is built once for each cell here and captured by the click
                // handler below.
                string skillDesc = Localization.Get(data.name) +":"+ GameLayer.SkillSystem.GetSkillDesc(data.ID, merData.SkillList[i].level, false);
                skillCell.onCellClickEvent = (iconCell) => {
                    // The handler clears every highlight and then highlights only the clicked
                    // cell, so at most one is shown.
                    DisableHighlight();

                    (iconCell as SkillCell).hLightSprite.enabled = true;
                    _skillDescTxt.text = skillDesc; 
                };

            }
            if (skillTable.CellCount>0)
            {
                // This goes through IconCell.OnClick, which calls onCellClickEvent when the cell
                // is clickable, so the first skill starts highlighted and described.
                skillTable.GetCell(0).SendMessage("OnClick", UnityEngine.SendMessageOptions.DontRequireReceiver);
            }
        }
        // The box is shown only after the labels and skills are filled.
        this.Show(true, null, null);
    }

    void DisableHighlight()
    {
        // Only cells below CellCount are visited. Skill cells that are past it and shown as empty
        // slots keep their highlight state.
        for (int i = 0; i < skillTable.CellCount; i++)
        {
            var skillCell = skillTable.GetCell(i).GetComponent<SkillCell>();
            skillCell.hLightSprite.enabled = false;
           
        }
       
    }
}
