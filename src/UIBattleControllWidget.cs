/*
 * Drives the battle screen's controls. InitBattleUI clears the skill panel, restores the saved
 * speed and lays out the skill backgrounds; ShowSpell and ShowSkills fill the spell and skill
 * buttons from the battle controller's data; the speed and auto buttons change battle state, gated
 * by interactive. The start button stores a callback that StopStartButtonAnimation runs once, and
 * StartBattle hides the button and starts the fight. Each result method opens a popup prefab
 * through UIManager and fills it in its callback. battleController must be set before any method
 * that reads it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Helper;
using CProto;
using Battle.Data;

/// <summary>
/// UI battle conatroller: manage battle UI controlls
/// </summary>
public class UIBattleControllWidget : MonoBehaviour {
	public enum State {
		Normal,
		Targeting,
	}

	public Material matButtonGrey;
	public Material matButtonActive;
	// Start button
	public GameObject startButton;
	// skill button
	public GameObject highlightWidget;
	// accelerate button.
	public UISprite accelerateSprite;
	// auto button
	public GameObject autoFunctioningSprite;

	public UIPlayerIcon playerIcon;
	public List<UISpellButton> spellList;
	public GameObject spellRootTrans;
	public SkillInfoTip _skillInfo;
	public UISprite waveSprite;

	public RageBar _currentActorRageBar;

	public Transform skillBackgroundRoot;
	public GameObject skillBackgroundCell;
	public UIWidget skillBackgroundWidget;

	/// <summary>
	/// When false, the speed and auto buttons ignore clicks.
	/// </summary>
	private bool _interactive = true;

	/// <summary>
	/// Stored by Show and passed to SwitchTargetingStatus by OnHideAnimationFinished.
	/// </summary>
	private bool _isShowed = true;
	private State _state;
	
	/// <summary>
	/// Callback set by ShowStartButton and run at most once by StopStartButtonAnimation.
	/// </summary>
	private Action _action;
	
	/// <summary>
	/// Re-anchors the background widget before reading its width, then grows the cell by 1 for
	/// every 5 pixels beyond 400: width 900 gives 97 + 500/5 = 197, width 400 gives 97 and width
	/// 300 gives 77; integer division truncates toward zero, so width 398 still gives 97.
	/// </summary>
	public int CellWidth {
		get {
			skillBackgroundWidget.ResetAndUpdateAnchors();
			int rootWidth = skillBackgroundWidget.width;
			int w = 97 + (rootWidth - 400)/5;
			return w;
		}
	}

	public BattleController battleController {
		get;
		set;
	}

	public bool actived {
		get;
		set;
	}

	public State currentState {
		get {
			return _state;
		}
	}

	public bool interactive {
		get {
			return _interactive;
		}
		set {
			_interactive = value;
		}
	}

	/// <summary>
	/// Order: ShowSkills(null) hides the player icon and sets the rage bar to 0 of 10, then the
	/// speed and auto buttons are reset, then the skill background is laid out.
	/// </summary>
	public void InitBattleUI() {
		// Clear the characters we do not need.
		ShowSkills (null);

		// -- Init accelerate status. -- //
		InitAccelerate(); 
	
		// -- Init auto button. -- //
		ResetAutoBattleButton();

		InitSkillBackground();
	}

	/// <summary>
	/// Also runnable from the inspector's context menu. The left and right anchors are detached so
	/// that anchoring does not undo the manual shift; the root moves right by the cell's width
	/// beyond 97, then four cells of width w are laid out.
	/// </summary>
	[ContextMenu("Init Skill Bacgground")]
	void InitSkillBackground()
	{
		int w = CellWidth;
		int offsetX = w -97;
		UIWidget rootWidget = skillBackgroundRoot.GetComponent<UIWidget>();
		rootWidget.ResetAndUpdateAnchors();
		rootWidget.leftAnchor.target = null;
		rootWidget.rightAnchor.target = null;

		if(offsetX > 0)
		{
			var pos = skillBackgroundRoot.localPosition;
			pos.x += offsetX;
			skillBackgroundRoot.localPosition = pos;
		}

		DRAVEVANHelper.ResetListCount(skillBackgroundRoot, skillBackgroundCell, w, 4, DRAVEVANHelper.ListDirection.RIGHT, false);

	}
	
	private void InitAccelerate() {
		// Replays keep their current speed. Otherwise the saved speed is applied, and only Scale1
		// and Scale2 update the button sprite.
		if (!battleController.context.replay) {
			BattleTime.Scale as4SpeedLevel = GameLayer.BattleSystem.accelerateSpeed;
			if (as4SpeedLevel == BattleTime.Scale.Scale1) {
				battleController.battleTime.Switch(as4SpeedLevel, true);
				accelerateSprite.spriteName = "btn_icon_x1";
			} else if (as4SpeedLevel == BattleTime.Scale.Scale2) {
				battleController.battleTime.Switch(as4SpeedLevel, true);
				accelerateSprite.spriteName = "btn_icon_x2";
			}
		
		}
	}

	public void ResetAutoBattleButton() {
		autoFunctioningSprite.SetActive(false);
	}

	public void InitCharacterIcon(ActorController actor) {
	}

	public void ShowStartButton(bool show, Action action = null) {
		startButton.SetActive(show);
		if (show) {
			// The wave number is the battle index plus 2, never below 1, so index 0 shows
			// battle_start_wave_2.
			int waveIdx = battleController.context.currentBattleIndex + 2;
			waveIdx = Mathf.Max(waveIdx, 1);
			waveSprite.spriteName = "battle_start_wave_" + waveIdx;
			_action = action;
		}
		// Hiding the button also hides the wave particle if it is active.
		if (!show && battleController.waveParticle.activeInHierarchy) {
			battleController.waveParticle.SetActive(false);
		}
	}

	public void StopStartButtonAnimation(){
		// Cleared after it runs, so a repeated animation event does not run it twice.
		if (_action != null) {
			_action.Invoke();
			_action = null;
		}
	}

	/// <summary>
	/// Shows the arena finish.
	/// </summary>
	/// <param name="win">If set to <c>true</c> win.</param>
	public void ShowArenaFinish(bool win) {
		UIManager.ShowPopupUI<ArenaBattleResultUI>("UIPrefabs/ArenaBattleResultUI", (arenaBattleResultUI) => {
			arenaBattleResultUI.ShowResult(win);
		});
	}
	
	public void ShowLadderBattleFinish(CMD_LADDER_BATTLE_FIGHT_VERIFYSC result) {
		//-- 天梯目前不显示结算信息 -- //
	}




	public void ShowBattleFieldResult(bool victory, CMD_BATTLE_FIELD_FIGHT_OVERSC result) {
		UIManager.ShowPopupUI<BattleFieldResultUI>("UIPrefabs/BattleFieldResultUI", (battleResultUI) => {
			battleResultUI.ShowResult(victory, result);
		});
	}
	public void ShowCorpsBattleResult(bool victory) {
		UIManager.ShowPopupUI<CorpsBattleResultUI>("UIPrefabs/CorpsBattleResultUI", (battleResultUI) => {
			battleResultUI.ShowResult(victory);
		});
	}

	public void ShowLevelFinishButton(bool win, ProtocolHead result = null) {
		UIManager.ShowPopupUI<BattleResultUI>("UIPrefabs/BattleResultUI",  (battleResultUI) => {
			if (!win) {
				battleResultUI.ShowLost();
			} else {
				battleResultUI.ShowWin(result);
			}
		});
	}

	public void ShowInvasionBattleResult(CMD_INVASION_FIGHT_ENDSC result) {
		UIManager.ShowPopupUI<UIInvasionBattleResult>("UIPrefabs/UIInvasionBattleResult", (ui) => {
			ui.ShowResult(result);
		});
	}

	/// <summary>
	/// The spell buttons follow the context's CouldUseSpell, then targeting is switched to match
	/// isShowed.
	/// </summary>
	public void Show(bool isShowed, bool showSpell = false) {

		_isShowed = isShowed;

		// Always show spell controll.
		bool couldUseSpell = battleController.context.CouldUseSpell;
		ShowSpell(couldUseSpell);
		
		OnHideAnimationFinished ();
	}

	public void ShowSpell(bool show){
		if (show) {
			// spellList must hold at least as many buttons as SpellDataList has entries; buttons
			// past the data are cleared with null.
			int size = battleController.SpellDataList.Count;
			for(int i=0; i<size; ++i){
				UISpellButton spell = spellList [i];
				spell.Reset(battleController.SpellDataList[i]);
			}
			if(spellList.Count > size){
				for(int i=size; i <spellList.Count; ++i){
					UISpellButton spell = spellList [i];
					spell.Reset(null);
				}
			}  
		} else {
			for(int i=0; i<spellList.Count; ++i){
				UISpellButton spell = spellList [i];
				spell.Reset(null);
			}
		}
	}

	public void ShowSkills(Character actor) {
		EnableHightWidget(false);

		// With a null actor the icon is hidden and the rage bar shows 0 of 10. Otherwise the bar
		// takes the host's current and maximum rage, and skill 0 is highlighted.
		playerIcon.gameObject.SetActive (actor != null);

		if (actor != null) {
			RageManager rageManager = actor.host.rageManager;
			_currentActorRageBar.Refresh(rageManager.RageMax, rageManager.Rage);
			playerIcon.ResetSkillButtons(actor.host);
			// highlight skill id 0
			HighLightSkill(playerIcon, 0);
		}
		else 
		{
			_currentActorRageBar.Refresh(10, 0);
		}



	}

	public void ResetSpellButton(){
		ShowSpell (true);
	}

	/// <summary>
	/// Highlights a spell button.
	/// </summary>
	/// <param name="spell">Spell.</param>
	public void HighLightSpell(Transform spell) {
		ResetSelectedSkillSprite (spell, false);
	}

	private void ResetSelectedSkillSprite(Transform dt, bool skill = true) {
		// Disable current
		EnableHightWidget(false);
		
		// The highlight is hidden now and placed one frame later at the target's position. It is
		// scaled 1 for skills and 0.92 for spells, and shown only if the player icon is active in
		// the hierarchy.
		BootScript.Instance.DelayActionForFrames(() => {
			var trans = highlightWidget.transform;
			trans.localScale = skill ? Vector3.one : Vector3.one * 0.92f;
			trans.position = dt.transform.position;
			trans.gameObject.SetActive(playerIcon.gameObject.activeInHierarchy);
		}, 1);
	}

	private void EnableHightWidget(bool show) {
		highlightWidget.SetActive(show);
	}
	
	public void HighLightSkill(UIPlayerIcon playerIcon, int skillIdx) {
		playerIcon.NormalizeSkillButtons ();
		UISkillButton skillBtn = playerIcon.GetSkillButton (skillIdx);
		ResetSelectedSkillSprite(skillBtn.transform);
	}

	public GameObject GetSkillButtonGo(int playerIdx, int skillIdx) {
		var skillButton = playerIcon.GetSkillButton (skillIdx);
		return skillButton.gameObject;
	}

	public void OnHideAnimationFinished() {
		battleController.SwitchTargetingStatus(_isShowed);
	}

	// 开始战斗
	public void StartBattle() {
		// Runs only after the game has started and before the battle has started.
		if (battleController.gameStarted && !battleController.battleStarted) {
			ShowStartButton(false);
			battleController.Go ();
		}
	}

	public UISpellButton GetSpellButton(int index) {
		// An out-of-range index returns null.
		return index < 0 || index >= spellList.Count ? null : spellList[index];
	}


	#region move into ui
	public void ResetAccelerate() {
		battleController.battleTime.Switch (BattleTime.Scale.Scale1, true);
	}

	public void OnAccelerateBtn() {
		if (!_interactive) {
			// Disable accelerate during dead exchange...
			return;
		}

		if (!battleController.battleStarted) {
			return;
		}

		// Toggles between Scale1 and Scale2, then saves the result, so InitAccelerate starts the
		// next battle at the same speed.
		if (battleController.battleTime.currentScale == BattleTime.Scale.Scale1) {
			battleController.battleTime.Switch (BattleTime.Scale.Scale2, true);
			accelerateSprite.spriteName = "btn_icon_x2";
		} else if (battleController.battleTime.currentScale == BattleTime.Scale.Scale2) {
			battleController.battleTime.Switch (BattleTime.Scale.Scale1, true);
			accelerateSprite.spriteName = "btn_icon_x1";
		}
		// 保存速度
		GameLayer.BattleSystem.accelerateSpeed = battleController.battleTime.currentScale;
	}

	/// <summary>
	/// Turning auto on needs a prepared battle, and a battle that has not started yet is started
	/// first. Turning auto off skips both checks.
	/// </summary>
	public void OnAutoBtn() {
		// Auto 是否可用
		if(!_interactive)
		{
			return;
		}
		
		// 播放、暂停、迅速播放
		if (!battleController.autoBattle) {
			// 如果是第一次点击开始战斗
			if(!battleController.battlePrepared){
				return;
			}
			if (!battleController.battleStarted) {
				StartBattle();
			}
		} 

		// Switch auto mode.
		autoFunctioningSprite.SetActive(!autoFunctioningSprite.activeSelf);
		// The sprite is flipped from its own state rather than from autoBattle, so the two must
		// start in step.
		battleController.SwitchAutoBattle();

	}


	/// <summary>
	/// Turns off auto, resets the speed and the level's guide steps, and reports the end; then it
	/// advances guide flag 36 if that step is the current one.
	/// </summary>
	public void EndInvasionBattle()
	{
		// Disable auto mode.
		if (battleController.autoBattle) {
			battleController.SwitchAutoBattle();
		}
		
		// Reset acceleration.
		ResetAccelerate();

		// Reset guider.
		GameLayer.GuideSystem.ResetGuideStepsForCurrentBattleLevel();
		
		// Count alive players.
		byte aliveCount = (byte)battleController.PlayerTeam.Count(actor => !actor.IsDead);
		// Living members of PlayerTeam are counted and cast to byte, then reported with a false
		// result.
		battleController.context.OnFinished(false, aliveCount);
		
		// "Step 36, cool down" reset.
		if (GameLayer.GuideSystem.IsCurrentGuideStep(36, 0)) {
			GameLayer.GuideSystem.UpdateGuideFlag(36);
		}
		
	}


	#endregion
}
