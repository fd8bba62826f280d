/*
 * One skill slot. Reset stores the skill, loads its icon, picks the background by slot, shows the
 * rage change, and greys the icon when SkillSystem says the skill cannot be used. A click shows
 * the skill info, and outside auto battle it selects and highlights the skill if it can be used.
 */
using UnityEngine;

public class UISkillButton : MonoBehaviour 
{
	public int pos;

	public SimpleSkillData skillData {
		get;
		private set;
	}

	public bool IsEmpty {
		get { return skillData == null; }
	}

	public UI2DSprite _skillSprite;

	// -- Icon -- //
	public UIPlayerIcon playerIcon;
	public ActorController actorController {
		get {
			return playerIcon._actorController;
		}
	}
	public UIBattleControllWidget uiBattleController;

	public UILabel ragerLabel;

	public UISprite _skillBackground;
	public UISprite _rageBackground;

	private void ResetSkillBgSprite()
	{
		// Slot 0 uses the normal skill backgrounds; every other slot uses the special ones.
		bool normalSkill = pos == 0;
		if (normalSkill) {
			_skillBackground.spriteName = "icon_skill_normal";
			_rageBackground.spriteName = "rage_bg_purple"; 
		} else {
			_skillBackground.spriteName = "icon_skill_special";
			_rageBackground.spriteName = "rager_bg_gold";
		}
	}

	private void ResetRager() 
	{
		// Takes half the rage by integer division and flips the sign for display: rage 5 shows -2,
		// rage 1 shows 0, and rage -3 shows +1.
		var drawRage = skillData.rage / 2;
		if(drawRage > 0)
		{
			ragerLabel.text = "-" + Mathf.Abs(drawRage);
		}
		else if(drawRage == 0)
		{
			ragerLabel.text = Mathf.Abs(drawRage).ToString();
		}
		else
		{
			ragerLabel.text = "+" + Mathf.Abs(drawRage);
		}
	}

	// ---- Public API -- //
	public void Reset(SimpleSkillData data) {
		skillData = data;

		// -- Display icon -- //
		if (data != null) {

			// With null data, the previous icon sprite stays.
			var iconName = GameLayer.SkillSystem.GetSkillSpriteNameByID(data.id);
			_skillSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconSkill/" + iconName);
		}

		ResetSkillBgSprite();
		// ResetRager reads skillData without a null check, so it runs only when a skill is set.
		if (data != null) ResetRager();

		UpdateSkill();
	}


	public void OnClick() {
		if (!IsEmpty) uiBattleController._skillInfo.ShowSkillInfo (transform, skillData, -10);

		if (BattleController.Instance.autoBattle)
		{
			return;
		}

		// Selecting a skill needs a skill in the slot, an actor, and SkillSystem's permission for
		// this slot.
		if (!IsEmpty && actorController != null && GameLayer.SkillSystem.CanUseSkill(actorController, pos)) {
			uiBattleController.battleController.OnSelectedSkill(pos);
			uiBattleController.HighLightSkill(playerIcon, pos);
		}
	}

	/// <summary>
	/// 技能置灰处理
	/// </summary>
	private void UpdateSkill() {
		if (!IsEmpty && actorController != null && _skillSprite != null) {
			// -- Update can use and icon effect. -- //
			if (!GameLayer.SkillSystem.CanUseSkill (actorController, pos)) {
				_skillSprite.material = uiBattleController.matButtonGrey;
			} else {
				_skillSprite.material = uiBattleController.matButtonActive;
			} 
		}
	}
}
