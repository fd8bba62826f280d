/*
 * Tip for a skill's name, description and trigger text that stays above a target transform every
 * frame, raised by its background height plus an offset. It hides on lost focus or timeout. Both
 * Show methods fill the labels, point the anchors so the background ends under the last non-empty
 * label, reset the anchors, and call Update before Show so the first frame is already placed.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class SkillInfoTip : UITipBase
{
	public UILabel _skillName;
	public UILabel _skillEffect;
	public UILabel _skillTrigger;
	
	public UISprite _infoBg;

	private float yOffset;

	private  Transform _target;

	public void ShowSpellInfo(Transform target, SpellData spellData, float offset = -20)
	{
		yOffset = offset;

		this.hideType = UITipBase.HideType.LoseFocusTimeOut;
		
		_target = target;
		
		var skillData = GameLayer.SkillSystem.GetSkillDataByID(spellData.skillId);

		string skill_Name = Localization.Get(skillData.name);

		string skillDesc  = Localization.Get(skillData.desc);

		_skillName.text = skill_Name;

		_skillEffect.text = skillDesc;

		// The spell path clears the trigger label and ends the background at the effect label.
		_skillTrigger.text = string.Empty;

		_infoBg.bottomAnchor.target = _skillEffect.transform;

		_skillTrigger.ResetAnchors();

		_infoBg.ResetAnchors();

		Update();
		
		this.Show(true);
	}
	
	public void ShowSkillInfo(Transform target, SimpleSkillData skillData, float offset = -10)
	{
		yOffset = offset;
		
		this.hideType = UITipBase.HideType.LoseFocusTimeOut;
		
		_target = target;

		var skill = GameLayer.SkillSystem.GetSkillDataByID(skillData.id);

		_skillName.text = Localization.Get(skill.name);

		_skillEffect.text = Localization.Get(GameLayer.SkillSystem.GetSkillDesc(skill.ID, skillData.level, false));

		// With an empty description, the trigger label is anchored under the name instead of under
		// the effect label.
		if(Localization.Get(GameLayer.SkillSystem.GetSkillDesc(skill.ID, skillData.level, false)) == string.Empty)
		{
			_skillTrigger.topAnchor.target = _skillName.transform;
		}
		else
		{
			_skillTrigger.topAnchor.target = _skillEffect.transform;
		}
		
		_skillTrigger.text = GameLayer.SkillSystem.GetSkillTriggerrCon(skill.ID);
	
		if(string.IsNullOrEmpty(_skillTrigger.text))
		{
	
			_infoBg.bottomAnchor.target = _skillEffect.transform;

		}
		else
		{
	
			_infoBg.bottomAnchor.target = _skillTrigger.transform;

		}
											
		_skillTrigger.ResetAnchors();
		
		_infoBg.ResetAnchors();
		
		Update();
		
		this.Show(true);
	}
	
	/// <summary>
	/// Hides UITipBase.Update and calls it after placement. The lift uses _infoBg.height, which is
	/// why anchors are reset before this runs.
	/// </summary>
	private void Update()
	{
		transform.position = _target.position;
	
		transform.localPosition += new Vector3(0f, _infoBg.height + yOffset, 0f);
	
		base.Update();
	}

	protected override void LocatePosition()
	{
	}

	public void HideTip()
	{
		gameObject.SetActive(false);
	}
	
}
