/*
 * Draws a row of weekday nodes for one of two PVE modes; node i shows the reward of period day i +
 * 1. GetRewardSprite reads a node's reward bit flags and rune colour bits, activates one of its
 * coin, exp, rune or box sprites through SetNodeSpriteActive, and names that sprite. TypeBitToStr
 * turns the same flags into localized tooltip text. Nodes whose record entry is zero are greyed,
 * and the indicator moves to today's node using a 1-based dayOfWeek. _nodeExpSprites sets the node
 * count, so every other per-node array is indexed up to its length.
 */
using System;
using System.Text;
using UnityEngine;
using Assets.GameLogic.Data;

/// <summary>
/// Weekday Activity
/// </summary>
public class TopWeekdayChainActivity : MonoBehaviour
{

	/// <summary>
	/// Node Spite
	/// </summary>
	public UIWidget[] fwSprites;

	/// <summary>
	/// Current sprite position;
	/// </summary>
	public Transform CurNodeIndicator;

	/// <summary>
	/// Node background sprites
	/// </summary>
	public UISprite[] NodeBgSprites;

	/// <summary>
	/// Node Exp Sprites
	/// </summary>
	public UISprite[] _nodeExpSprites;

	/// <summary>
	/// Node Coin Spirites
	/// </summary>
	public UISprite[] _nodeCoinSprites;

	/// <summary>
	/// Note Rune Sprites
	/// </summary>
	public UISprite[] _nodeRuneSprites;

	/// <summary>
	/// Node Box Spirites
	/// </summary>
	public UISprite[] _nodeBoxSprites;

	/// <summary>
	/// Node Sprite Type
	/// </summary>
	private enum NodeType
	{
		/// <summary>
		/// Selects which per-node sprite array SetNodeSpriteActive shows.
		/// </summary>
		EXP = 0,
		COIN = 1,
		RUNE = 2,
		BOX = 3
	}

	void Awake()
	{
		IPVEPeriodSystem pvpSystem = GameLayer.PVEPeriodSystem;
		PVEPeriodData curDayData = pvpSystem.GetPeriodData(pvpSystem.dayOfWeek); ;
	}

	/// <summary>
	/// Type Bit To  String
	/// </summary>
	string TypeBitToStr(int bitType, int color)
	{
		// Bits 0 to 3 of bitType add coin, exp, piece and rune words, and colour bits 0 to 3 add
		// attack, defence, cure and random before the rune word. Parts after the first get an
		// "and" in front. For example, bitType 3 gives coin, and, exp, and bitType 8 with colour 1
		// gives rune_attack then attr_rune.
		string str = string.Empty;

		if ((bitType & (1 << 0)) > 0)
		{
			str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("attr_coin");
		}

		if ((bitType & (1 << 1)) > 0)
		{
			str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("attr_exp");
		}

		if ((bitType & (1 << 2)) > 0)
		{
			str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("attr_piece");
		}

		if ((bitType & (1 << 3)) > 0)
		{
			if ((color & (1 << 0)) > 0)
			{
				str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("rune_attack");
			}

			if ((color & (1 << 1)) > 0)
			{
				str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("rune_defence");
			}

			if ((color & (1 << 2)) > 0)
			{
				str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("rune_cure");
			}

			if ((color & (1 << 3)) > 0)
			{
				str += (str.Length > 0 ? Localization.Get("and") : string.Empty) + Localization.Get("rune_random");
			}

			str += Localization.Get("attr_rune");
		}

		return str;
	}

	/// <summary>
	/// Gets the reward sprite.
	/// </summary>
	/// <returns>The reward sprite.</returns>
	/// <param name="nodeIdx">Node index.</param>
	/// <param name="bitType">Bit type.</param>
	/// <param name="color">Color.</param>
	UISprite GetRewardSprite(int nodeIdx, int bitType, int color)
	{
		// Each set flag, and each rune colour, adds to count; the last matching flag sets the
		// sprite name, and the piece flag clears it. With more than one reward the node shows the
		// box sprite. For example, bitType 3 counts coin and exp as 2, giving the box. Zero flags,
		// or the piece flag alone, activate nothing and return null.
		string spriteName = string.Empty;
		int count = 0;
		UISprite rewardSprite = null;

		if ((bitType & (1 << 0)) > 0)//coin
		{
			rewardSprite = SetNodeSpriteActive(nodeIdx, NodeType.COIN);
			spriteName = "icon_coin";
			count++;
		}

		if ((bitType & (1 << 1)) > 0)//exp
		{
			rewardSprite = SetNodeSpriteActive(nodeIdx, NodeType.EXP);
			spriteName = "icon_bottle";
			count++;
		}

		if ((bitType & (1 << 2)) > 0)//piece
		{
			spriteName = string.Empty;
			count++;

		}


		if ((bitType & (1 << 3)) > 0)
		{
			if ((color & (1 << 0)) > 0)
			{
				count++;
				spriteName = "rune_red";
			}

			if ((color & (1 << 1)) > 0)
			{
				count++;
				spriteName = "rune_blue";
			}

			if ((color & (1 << 2)) > 0)
			{
				count++;
				spriteName = "rune_green";
			}

			if ((color & (1 << 3)) > 0)
			{
				count++;
				spriteName = "rune_white";
			}

			rewardSprite = SetNodeSpriteActive(nodeIdx, NodeType.RUNE);
		}


		if (count > 1)
		{
			rewardSprite = SetNodeSpriteActive(nodeIdx, NodeType.BOX);
			spriteName = "icon_treasure_unopen";
		}

		if (rewardSprite)
		{
			rewardSprite.spriteName = spriteName;
		}


		return rewardSprite;
	}

	/// <summary>
	/// Sets the node sprite active.
	/// </summary>
	/// <returns>The node sprite active.</returns>
	/// <param name="nodeIdx">Node index.</param>
	/// <param name="type">Type.</param>
	UISprite SetNodeSpriteActive(int nodeIdx, NodeType type)
	{
		// All four sprites of the node are hidden first so only the chosen one shows; any type
		// other than coin, exp or rune selects the box.
		_nodeCoinSprites[nodeIdx].cachedGameObject.SetActive(false);
		_nodeExpSprites[nodeIdx].cachedGameObject.SetActive(false);
		_nodeRuneSprites[nodeIdx].cachedGameObject.SetActive(false);
		_nodeBoxSprites[nodeIdx].cachedGameObject.SetActive(false);

		UISprite reward;

		if (type == NodeType.COIN)
		{
			reward = _nodeCoinSprites[nodeIdx];
		}
		else if (type == NodeType.EXP)
		{
			reward = _nodeExpSprites[nodeIdx];
		}
		else if (type == NodeType.RUNE)
		{
			reward = _nodeRuneSprites[nodeIdx];
		}
		else
		{
			reward = _nodeBoxSprites[nodeIdx];
		}

		reward.cachedGameObject.SetActive(true);
		return reward;
	}



	/// <summary>
	/// Show PVE Mode
	/// </summary>
	public void ShowActivity(PVEPeriodUI.PVEMODE mode)
	{
		IPVEPeriodSystem pvpSystem = GameLayer.PVEPeriodSystem;

		// HC reads hcRewardType and honorChallengeRecord, while BQ reads bqRewardType and
		// bountyQuestRecord; the two loops are otherwise the same.
		if (mode == PVEPeriodUI.PVEMODE.HC)
		{
			PVEPlayData periodData = pvpSystem.honorChallengePlayData;

			for (int i = 0; i < _nodeExpSprites.Length; i++)
			{
				PVEPeriodData data = pvpSystem.GetPeriodData(i + 1);
				UISprite rewardSprite = GetRewardSprite(i, data.hcRewardType, data.runeColor);

				// The fwSprites entry is enabled only when the rune flag, bit 3, is set.
				fwSprites[i].enabled = (data.hcRewardType & (1 << 3)) > 0;

				// With no reward sprite, the node gets only its background reset and skips greying
				// and the tooltip.
				if (rewardSprite == null)
				{
					NodeBgSprites[i].transform.localScale = Vector3.one * 0.9f;
					NodeBgSprites[i].spriteName = "activity_circle";
					continue;
				}


				//如果没打过则灰掉这个节点
				UIGrayer grayer = rewardSprite.GetComponent<UIGrayer>();
				if (pvpSystem.honorChallengeRecord[i] == 0)
				{
					grayer.Gray();
				}
				else
				{
					grayer.Recover();
				}

				string str = string.Empty;


				if (data != null)
				{
					str = TypeBitToStr(data.hcRewardType, data.runeColor);
				}


				// The tooltip is added only for non-empty text. AddMissingComponent reuses an
				// existing tip, and localized is turned off because the text is already localized.
				if (!string.IsNullOrEmpty(str))
				{
					UITipObject tipObject = NGUITools.AddMissingComponent<UITipObject>(rewardSprite.gameObject);
					tipObject.text = Localization.Format("PVEPeriod_desc_output", str);
					tipObject.localized = false;
				}

				rewardSprite.transform.localScale = Vector3.one * 0.9f;

				NodeBgSprites[i].transform.localScale = Vector3.one * 0.9f;
				NodeBgSprites[i].spriteName = "activity_circle";

			}

			// dayOfWeek is 1-based, so day 1 maps to node 0; that node's exp sprite is set to
			// white and the indicator is placed on its background.
			_nodeExpSprites[pvpSystem.dayOfWeek - 1].color = Color.white;

			CurNodeIndicator.position = NodeBgSprites[pvpSystem.dayOfWeek - 1].transform.position;
		}
		else if (mode == PVEPeriodUI.PVEMODE.BQ)
		{
			PVEPlayData periodData = pvpSystem.bountyQuestPlayData;
			PVEPeriodData todayData = pvpSystem.PVEPeriodDataOfToday;

			for (int i = 0; i < _nodeExpSprites.Length; i++)
			{
				PVEPeriodData data = pvpSystem.GetPeriodData(i + 1);
				UISprite rewardSprite = GetRewardSprite(i, data.bqRewardType, data.runeColor);

				// The fwSprites entry is enabled only when bit 3 of the BQ reward type is set.
				fwSprites[i].enabled = (data.bqRewardType & (1 << 3)) > 0;

				if (rewardSprite == null)
				{
					NodeBgSprites[i].transform.localScale = Vector3.one * 0.9f;
					NodeBgSprites[i].spriteName = "activity_circle";
					continue;
				}


				//如果没打过则灰掉这个节点
				UIGrayer grayer = rewardSprite.GetComponent<UIGrayer>();
				// A zero bounty quest record for the day greys the node; otherwise its colours are
				// restored.
				if (pvpSystem.bountyQuestRecord[i] == 0)
				{
					grayer.Gray();
				}
				else
				{
					grayer.Recover();
				}

				string str = string.Empty;


				if (data != null)
				{
					str = TypeBitToStr(data.bqRewardType, data.runeColor);
				}


				if (!string.IsNullOrEmpty(str))
				{
					UITipObject tipObject = NGUITools.AddMissingComponent<UITipObject>(rewardSprite.gameObject);
					tipObject.text = Localization.Format("PVEPeriod_desc_output", str);
					tipObject.localized = false;
				}

				rewardSprite.transform.localScale = Vector3.one * 0.9f;

				NodeBgSprites[i].transform.localScale = Vector3.one * 0.9f;
				NodeBgSprites[i].spriteName = "activity_circle";

			}

			// Same 1-based mapping as the HC branch: the node for today is marked and the
			// indicator moves onto it.
			_nodeExpSprites[pvpSystem.dayOfWeek - 1].color = Color.white;

			CurNodeIndicator.position = NodeBgSprites[pvpSystem.dayOfWeek - 1].transform.position;
		}

	}

}
