/*
 * Spell tip showing the name, description, spot cost and the item count from the item system. It
 * stays at a fixed offset from a target and hides on lost focus or after the hideTimeOut of 3.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class SpellInfoTip : UITipBase
{
	public UILabel _spellNameLabel;

	public UILabel _spellDescLabel;

	public UILabel _spellSpotConsumeLabel;

	public UILabel _spellNumLabel;

	private float yOffset;

	public Transform _uiConstain;

	private Transform _target;

	public void ShowSpellInfo(Transform target, SpellData spellData, float offset)
	{
		this.hideType = UITipBase.HideType.LoseFocusTimeOut;
		this.hideTimeOut = 3;

		yOffset = offset;
		
		_target = target;
		
		var skillData = GameLayer.SkillSystem.GetSkillDataByID(spellData.skillId);
		
		string spell_Name = Localization.Get(skillData.name);
		
		string skillDesc  = Localization.Get(skillData.desc);

		_spellDescLabel.text = skillDesc; 
		
		_spellNameLabel.text = spell_Name;

		_spellSpotConsumeLabel.text = Localization.Format("alchemy_consume_spot_label", spellData.spot);

		int item_Num = GameLayer.ItemSystem.GetItemObjNum( spellData.itemId ); 
		
		_spellNumLabel.text = Localization.Format("alchemy_spellItemNum_desc", item_Num);

		// The inner container is moved back to its local origin on every show.
		_uiConstain.localPosition = Vector3.zero;
		
		// Placement runs once before Show so the tip opens at the target.
		Update();
		
		this.Show(true);
	}
	
	private void Update()
	{
		// Follows the target every frame, raised by the vertical offset in UI units.
		transform.position = _target.position;
		transform.localPosition += new Vector3(0f, yOffset, 0f);
	
		base.Update();
	}


	protected override void LocatePosition()
	{
	}
}
