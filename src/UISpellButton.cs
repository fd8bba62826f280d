/*
 * Holds one battle spell. Reset stores the SpellData, shows or hides spellRoot and sets the rune
 * sprites from the spell's item data. For a set spell, a click first shows its info. It then
 * selects the spell only if a player-team actor is preparing, auto battle is off, targeting is
 * active, the player icon is visible and the alchemy system allows the spell.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class UISpellButton : MonoBehaviour {

	public GameObject spellRoot;
	public UISprite spellRuneShapeSprite;
	public UISprite spellRuneIconSprite;
	
	public UIGrayer uigrayer;
	
	public UIBattleControllWidget uiBattleController;

	SpellData _spellData;
	
	public SpellData spellData {
		get { return _spellData; }
	}
	
	ItemData itemData;
	
	public void Reset(SpellData spellData) {
		_spellData = spellData;
		if(_spellData != null) {
			itemData = GameLayer.ItemSystem.GetItemData(_spellData.itemId);
		}
		bool isNull = _spellData == null;
		spellRoot.SetActive(!isNull);
		if(!isNull) {
			spellRuneShapeSprite.spriteName = itemData.runeDiamond;
			spellRuneIconSprite.spriteName = itemData.runeIcon;
			spellRuneShapeSprite.MakePixelPerfect();
			spellRuneIconSprite.MakePixelPerfect();
		}
		// Called directly so the gray state follows the new spell without waiting for the object
		// to be enabled again.
		OnEnable();
	}
	
	public void OnClick() {
		if(spellData == null) {
			return;
		}
		uiBattleController._skillInfo.ShowSpellInfo(this.transform,spellData,-20);
		if(BattleController.Instance.currentPreparingActor == null || !BattleController.Instance.currentPreparingActor.IsPlayerTeam) {
			return;
		}
		if(BattleController.Instance.autoBattle) {
			return;
		}
		if(!BattleController.Instance.IsTargeting) {
			return;
		}
		
		if(!BattleUI.Instance.controlWidget.playerIcon.gameObject.activeInHierarchy) {
			return;
		}
		if(GameLayer.AlchemySystem.CanUseSpell(BattleController.Instance.currentPreparingActor,spellData.ID)) {
			BattleController.Instance.OnSelectedSpell(spellData);		
			uiBattleController.HighLightSpell(this.transform);
		}
	}
	
	void OnEnable() {
		// Before the battle starts, or with no preparing actor or no spell, the current gray state
		// is left unchanged.
		if(!BattleController.Instance.battleStarted 
		   || BattleController.Instance.currentPreparingActor == null 
		   || spellData == null) {
			return;
		}
		
		if(!BattleController.Instance.currentPreparingActor.IsPlayerTeam || !GameLayer.AlchemySystem.CanUseSpell(BattleController.Instance.currentPreparingActor,spellData.ID)) {
			uigrayer.Gray();
		}
		else {
			uigrayer.Recover();
		}
	}
}
