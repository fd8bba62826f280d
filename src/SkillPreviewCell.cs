/*
 * Fills one skill preview row. It looks up the skill's config by id and shows a red lock text
 * naming the unlock level when the skill's level is 0, otherwise a green open text. It then sets
 * the icon, the localized name and the description.
 */
using UnityEngine;

public class SkillPreviewCell : MonoBehaviour {

	public UI2DSprite _skillIcon;
	public UILabel _skillDescLabel;
	public UILabel _skillLockDescLabel;
	public UILabel _skillNameLabel;

	private string _unlockLabelStyle = "NumberGreenLight";
	private string _lockLabelStyle = "TextRed";
	
	public void ResetSkillPreview(SimpleSkillData simpleSkillData, int unlockLevel)
	{
		var skillConfig = GameLayer.SkillSystem.GetSkillDataByID(simpleSkillData.id);
		
		if (simpleSkillData.level == 0)
		{
			_skillLockDescLabel.gameObject.GetComponent<UILabelStyle>().style = _lockLabelStyle;
			_skillLockDescLabel.text = Localization.Format("func_lock_desc", unlockLevel);
		}
		else
		{
			_skillLockDescLabel.gameObject.GetComponent<UILabelStyle>().style = _unlockLabelStyle;
			_skillLockDescLabel.text = Localization.Format("func_open_desc");
		}
		
		_skillIcon.sprite2D = ResourceMgr.Load<Sprite>("Images/IconSkill/" + skillConfig.spirit);
		_skillNameLabel.text = Localization.Get(skillConfig.name);
		// The description is always built for level 1 of the skill, whatever level simpleSkillData
		// carries.
		_skillDescLabel.text = GameLayer.SkillSystem.GetSkillDesc(skillConfig.ID, 1, false);
	}
}
