/*
 * Plays a treasure box's idle animation. After time seconds, or on click if sooner, it plays the
 * open animation and an optional sound. About 0.6 seconds later it hands the object to
 * ResFlyManager to fly to the battle UI's treasure label, then destroys it. The _fly flag makes
 * the open sequence run only once.
 */
using UnityEngine;
using Assets.GameLogic.Data;

#pragma warning disable 168  //去掉variable foo is declared bug is never used警告
#pragma warning disable 219  //去掉variable foo is declared bug is never used警告

public class TreasureFlyOnTime : MonoBehaviour 
{	
	public new Animation animation;
	public ItemData itemData;
	public AudioClip audioClip;
	public float time = 1f;
	
	bool _fly;
	
	void Awake()
	{
		animation = GetComponent<Animation>();
	}
	
	void Start () 
	{
		Invoke( "PlayBoxOpenAnimation", time );
		animation.Play( "Take 001" );
	}

	void OnClick()
	{
		PlayBoxOpenAnimation();
		// Cancels the pending timed open; the _fly check already stops a second run whichever
		// fires first.
		CancelInvoke( "PlayBoxOpenAnimation" );
	}
	
	
	public void DestroyObject()
	{
		// Hidden first so it disappears at once, since Unity carries out the destroy later.
		gameObject.SetActive( false );
		UnityEngine.Object.DestroyObject( gameObject );
	}

	void PlayBoxOpenAnimation ()
	{
		if( _fly == true )
		{
			return;
		}

		_fly = true;
		animation.Play( "Take 0010" );
		if( audioClip )
		{
			AudioManager.Instance.PlayEffect( audioClip,0f,false,1f,1f );
		}
		
		Invoke( "TreasureBoxFly",0.6f );
	}
	
	//飞窗
	void TreasureBoxFly()
	{
		ResFlyManager.AddFly( gameObject,BattleUI.Instance._treasureLabel.gameObject,itemData, BattleUI.Instance.UpdateTreasureLabel );
		Invoke( "DestroyObject",0.01f );
	}
}
