/*
 * Shows both players before a PvP battle and starts it only after both the waitTime delay has
 * passed and ReadyToGo has been called, in either order; whichever comes second calls Go. Show
 * resets both flags and schedules TimeReady by name. Go hides this panel and starts the battle.
 */
using UnityEngine;
using Assets.Core.Helper;

public class UIPVPBattleStartWaiting : MonoBehaviour {

	private BattleController _bc;

	public UISprite avatarSelf;
	public UISprite avatarEnemy;
	public UILabel  nameSelf;
	public UILabel 	nameEnemy;
	public UILabel  lvSelf;
	public UILabel 	lvEnemy;

	private bool	_timeReady;
	private bool	_readyToGo;

	public float waitTime = 3f;

	void Start () {
		_bc = BattleController.Instance;
	}


	public void Show() {
		_timeReady = false;
		_readyToGo = false;
		_bc = BattleController.Instance;

		var ctx = _bc.context;
		// Without a context, the labels keep their previous values.
		if(ctx != null) {
			avatarSelf.spriteName = DRAVEVANHelper.GetRoleIconName(ctx.roleBaseID);
			avatarEnemy.spriteName = DRAVEVANHelper.GetRoleIconName(ctx.enemyBaseID);
			nameSelf.text = ctx.roleName;
			nameEnemy.text = ctx.enemyName;
			lvSelf.text = ctx.roleLv.ToString();
			lvEnemy.text = ctx.enemyLv.ToString();
		}

		Invoke("TimeReady", waitTime);
	}

	private void TimeReady() {
		_timeReady = true;
		if (_readyToGo) {
			Go ();
		}
	}



	public void ReadyToGo() {
		_readyToGo = true;
		if (_timeReady) {
			Go ();
		}
	}

	public void Go() {
		gameObject.SetActive(false);
		BattleController.Instance.Go();
	}

	// Update is called once per frame
	void Update () {
	}
}
