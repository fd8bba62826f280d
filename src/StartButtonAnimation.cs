/*
 * Receives animation events from the start button and forwards them to the control widget and
 * battle controller cached in Start; the wave particle is enabled only if it exists.
 */
using UnityEngine;

public class StartButtonAnimation : MonoBehaviour {
	private UIBattleControllWidget _controlWidget;
	private BattleController _battleController;

	void Start(){
		_controlWidget = GetComponentInParent<BattleUI>().controlWidget;
		_battleController = BattleController.Instance;
	}

	public void DisableAnimation(){
		_controlWidget.StopStartButtonAnimation ();
	}

	public void EnableWaveParticle(){
		// 加上空判断. 因为是在播放动画帧中处理的事件, 而在设置地图视角位置的时候确有可能把整个UI都设置不活跃了
		if(_battleController.waveParticle != null)
		{
			_battleController.waveParticle.SetActive (true);
		}
		
	}

	public void InitNextBattle(){
		_battleController.InitNextRoundBattle ();
	}
}
