/*
 * Shows one turn-queue head: the actor's portrait, an indicator coloured by team, a row offset by
 * team, and an overlay when the actor is dead or under a control status lasting at least to its
 * queue slot. SetHead stores the slot and actor, then runs ResetPosition, RealShowStatus and
 * ResetColor in that order. Clicking the head asks BattleUI to show the actor's buff tip.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class FightHead : MonoBehaviour
{
	public UISprite headIcon;

	public UISprite forbiddenSprite;

	public UI2DSprite monsterHeadSprite;

	private ActorController _actor;

	public UITexture headIndicator;

	public bool isPlayer;

	private int _queueIndex;

	private int _index;

	/// <summary>
	/// Maps each of the five statuses yielded by Status to its overlay sprite name.
	/// </summary>
	private Dictionary<int ,string> spriteDic = new Dictionary<int, string>();

	private void Awake()
	{
		spriteDic.Add((int)BuffStatusType.Stunned,"icon_buff_stunned");
		spriteDic.Add((int)BuffStatusType.Frozen,"icon_buff_frozen");
		spriteDic.Add((int)BuffStatusType.Chaos,"icon_buff_chaos");	
		spriteDic.Add((int)BuffStatusType.Taunt,"icon_buff_taunt");
		spriteDic.Add((int)BuffStatusType.Silent,"icon_buff_silent");
	}

	private bool _currentActor
	{
		get{ return _index == 1; }
	}


	public void SetHead(ActorController actor,int queueIndex,int idx)
	{

		_index = idx;

		// Stores a one-based queue index, so 0 becomes 1.
		_queueIndex = queueIndex = queueIndex + 1;

		_actor = actor;

		isPlayer = actor.IsPlayerTeam;

		// Player and mercenary actors use an atlas sprite from merData. Other actors load a sprite
		// from Images/IconMonster named by monData's headIcon.
		if(actor.IsPlayerTeam || actor.isMercenary)
		{
			headIcon.spriteName = actor.merData.headIcon;
			monsterHeadSprite.enabled = false;
			headIcon.enabled = true;
		}
		else
		{
			monsterHeadSprite.enabled = true;
			headIcon.enabled = false;
			monsterHeadSprite.sprite2D = ResourceMgr.Load<Sprite>("Images/IconMonster/" + actor.monData.headIcon);
		}
		
		ResetPosition();

		RealShowStatus();
		
		ResetColor();
	}
	
	private void ResetColor()
	{
		headIndicator.color = isPlayer ? Color.green : Color.red;
	}

	private void ResetPosition()
	{
		// The current actor, index 1, sits at y 0; player heads sit 9 above and enemy heads 9
		// below. Every other head also passes its y to the tweener so its next move keeps the row.
		float dy = 0f;

		if(_currentActor)
		{
			dy = 0f;
		}
		else if(isPlayer)
		{
			dy = 9f;
		}
		else
		{
			dy = -9f;
		}

		var pos = transform.localPosition;

		pos.y = dy;

		transform.localPosition = pos;

		if(!_currentActor)
		{
			this.GetComponent<CharacterActionTweener>().ResetTweenerDest( dy );
		}
	}

	private void EnableForbiddenSprite(bool showStatus)
	{
		headIcon.color = showStatus? Color.grey : Color.white;
		
		if(showStatus)
		{
			forbiddenSprite.enabled = true;
		}
		else
		{
			forbiddenSprite.enabled = false;
			
		}
	}

	private IEnumerable<int> Status
	{
		get
		{
			yield return (int)BuffStatusType.Stunned;
			
			yield return (int)BuffStatusType.Frozen;

			yield return (int)BuffStatusType.Chaos;
			
			yield return (int)BuffStatusType.Taunt;
			
			yield return (int)BuffStatusType.Silent;
		}
	}

	private void RealShowStatus()
	{
		int sprite = 0;
		
		if(_actor.IsDead)
		{
			forbiddenSprite.spriteName = "icon_dead";

			EnableForbiddenSprite(true);

			return;
		}

		if(!_actor.battleAtt.isControlled )
		{
			EnableForbiddenSprite(false);
			return;
		}

		// Maps each status to the highest CountRemain among its buffs. Taunt effects count as
		// Taunt whatever their param[0].
		Dictionary<int,int> buffMap = new Dictionary<int, int>();

		foreach(var buff in _actor.BuffManager.buffs)
		{
			if(buff.effect is _Skill.BuffEffect_Status || buff.effect is _Skill.BuffEffect_Taunt)
			{
				var type = buff.data.param[0];

				if(buff.effect is _Skill.BuffEffect_Taunt)
				{
					type = (int)BuffStatusType.Taunt;

					if(!buffMap.ContainsKey(type))
					{
						buffMap.Add(type,0);
					}
				}
				else
				{
					if(!buffMap.ContainsKey(type))
					{
						buffMap.Add(type,0);
					}
				}

				if(buffMap[type] != 0)
				{
					buffMap[type] = Mathf.Max(buffMap[type],buff.CountRemain);
				}
				else
				{
					buffMap[type] = buff.CountRemain;
				}
			}
		}

		// Status order sets priority: the first status lasting at least the one-based slot wins.
		// For example, a Stunned CountRemain of 2 shows on slots 1 and 2 but not on slot 3.
		foreach(int type in Status)
		{
			if(buffMap.ContainsKey(type))
			{
				int count = buffMap[type];
				
				if(count >= _queueIndex)
				{
					sprite = type;
					break;
				}
			}
		}

		if(sprite != 0)
		{
			if(spriteDic.ContainsKey(sprite))
			{
				forbiddenSprite.spriteName = spriteDic[sprite];
			}
		}

		// A sprite value of 0 means no status matched, which hides the overlay and restores the
		// white icon colour.
		EnableForbiddenSprite( sprite == 0? false : true );
	}	
	
	private void OnClick()
	{
		if(_actor != null)
		{
			BattleUI.Instance.ShowBuffTip(this.transform,_actor);
		}
	}
}
