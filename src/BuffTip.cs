/*
 * Builds a coloured rich-text summary of an actor's buffs and shows it as a timed tip over a
 * clicked object. GetText reads actor.BuffManager.buffs once per buff category and writes two
 * sections: a red one for control and harmful effects and a green one for beneficial effects. Each
 * line picks a localization key, usually tip or tiprepeat from the concrete type data depending on
 * multiplicity. FormatKey adds the endless variant to that key, and the key is then formatted with
 * a value from MakeValueString and the remaining count. ShowBuffTip only shows the result when it
 * is long enough.
 */
using System;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Core.Helper;
using UnityEngine;

public class BuffTip : UITipBase
{
	/// <summary>
	/// Receives the whole rich text. It is written only when the text passes the length check in
	/// ShowBuffTip.
	/// </summary>
	public UILabel _textLabel;

	/// <summary>
	/// Builds the text first. When it has 22 characters or fewer, the method returns without
	/// changing the label, the position or the visibility.
	/// </summary>
	public void ShowBuffTip(Transform tran,ActorController actor)
	{
	
		var text = this.GetText(actor);

		if(text.Length > 22)
		{
			_textLabel.text = text;

			// The camera is found by the layer of tran. The screen point of tran under that camera
			// becomes _pos, so the tip opens over the clicked object.
			Camera cam = NGUITools.FindCameraForLayer(tran.gameObject.layer);

			_pos = cam.WorldToScreenPoint(tran.position);

			hideType = UITipBase.HideType.TimeOut;

			Show(true);
		}
	}

	/// <summary>
	/// Joins a percentage and a flat amount. The percentage is factor in hundredths with its sign
	/// dropped. Factor 1500 and add 20 give "15%+20"; factor -2500 and add 0 give "25%"; factor 0
	/// and add 30 give "30"; both zero give an empty string.
	/// </summary>
	private string MakeValueString(int factor,int add)
	{
		string valueStr = String.Empty;
		
		if(factor != 0)
		{
			valueStr = Mathf.Abs( factor / 100.0f).ToString() + "%";
		}
		
		if(add != 0)
		{
			// The plus sign is placed only when both parts are non-zero.
			if(factor != 0)
			{
				valueStr += "+";
			}
			valueStr += add.ToString();
		}

		return valueStr;
	}

	/// <summary>
	/// Each section's builder opens with an NGUI colour tag before any line is added. Because of
	/// that, the later check of its last character never indexes an empty builder. The two sections
	/// are then joined into the result.
	/// </summary>
	private string GetText(ActorController actor)
	{
		var text = new StringBuilder();
	
		var goodBuffText = new StringBuilder();
	
		var buffs = actor.BuffManager.buffs;
		
		text.Append("[" + DRAVEVANHelper.ColorConvertCSS(Color.red) +"]");
		
		#region 控制类
		// For each control type, keeps the non-ended buff with the highest CountRemain; the first
		// one found wins ties. Types with no such buff are dropped, and so are types whose chosen
		// buff is not working. The working check runs only on the chosen buff.
		var controlBuf = BuffConcreteTypeExtension.ctrlBuffTypes.Select(type =>
		                                       {
													var buffArray = buffs.OfType(type);
													Buff maxBuff = null;
													foreach(var buff in buffArray)
													{
														if(buff.IsEnd) continue;
														if(maxBuff == null)
														{
															maxBuff = buff;
															continue;
														}
														
														if( buff.CountRemain > maxBuff.CountRemain)
														{
															maxBuff = buff;
														}										
													}
													return new { buff = maxBuff, type };
										}).Where(buff => buff.buff != null && buff.buff.IsBuffWorking());
										       
		foreach(var buff in controlBuf)
		{
			// Control lines use the type's tip key, with the endless variant for infinite buffs.
			// The remaining count is the only format argument.
			string stateDesc = GameLayer.SkillSystem.GetBuffConcreteTypeData(buff.type).tip;

			stateDesc = FormatKey(stateDesc, buff.buff.CountInfinity);

			var buffcontext = Localization.Format(stateDesc,buff.buff.CountRemain);
			
			text.Append(buffcontext).Append("\n");
		}
		#endregion


		#region 负面状态

		// param[0] names the attribute. AttrChange buffs take the percent part from param[1] and
		// the flat part from param[2]. AttrChangev2 buffs take only a percent part, from param[2].
		var attrDecrease = buffs.OfType(BuffConcreteType.AttrDecreased);
		
		foreach(var buff in attrDecrease)
		{
			string type = BattleAtt.GetAttrDesc( (AttrType)buff.data.param[0] );
			
			// For any other effect type the percent part stays 1 and the flat part stays 0.
			int factor = 1;
			
			int param = 0;
			
			if(buff.data.effectType == (int)_EffectType.AttrChange)
			{
				factor = buff.data.param[1];
				param = buff.data.param[2];
			}
			else if(buff.data.effectType == (int)_EffectType.AttrChangev2)
			{
				factor = buff.data.param[2];
			}
			
			
			string valueStr = MakeValueString(factor,param);
			
			var type32 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.AttrDecreased);
			
			// Stacked buffs, with a multiplicity above 1, use tiprepeat; others use tip. The
			// format arguments are the value, the attribute name and the remaining count, in that
			// order.
			var buffTip = buff.data.multiplicity > 1?type32.tiprepeat:type32.tip;

			buffTip = FormatKey(buffTip, buff.CountInfinity);

			string buffcontext = Localization.Format(buffTip, valueStr, type,buff.CountRemain);
		
			text.Append(buffcontext).Append("\n");
		}
		
		// HOT is removed here because HOT buffs are listed in the green section.
		var badConcreteTypes = BuffConcreteTypeExtension.hpBuffTypes.Where(type => type != BuffConcreteType.HOT);


		// Flattens every working buff of each remaining HP type into (buff, type) pairs, ordered
		// by type and then by buff order.
		var queryBuffSource = badConcreteTypes.SelectMany(type => buffs.OfType(type).Where(b => b.IsBuffWorking()).Select(buff => new { buff, type }));
		
		foreach(var item in queryBuffSource)
		{
			var buff = item.buff;
		
			// param[1] holds the id of a linked buff that carries the numbers. An HP buff whose
			// linked buff is not found is left out.
			var linkedBuffId = buff.data.param[1];
			
			var linkedBuff = actor.BuffManager.GetBuff(linkedBuffId);
			
			if(linkedBuff == null)
			{
				continue;
			}
			
			// Stays empty when the linked buff's effect type is none of the three damage setters.
			string dmgSrcText = string.Empty;
			
			if(linkedBuff.data.effectType == (int)_EffectType.SetDamage)
			{
		
				dmgSrcText = Localization.Get("dmg_physical");
				
			}
			else if(linkedBuff.data.effectType == (int)_EffectType.SetMagicDamage)
			{
		
				dmgSrcText = Localization.Get("dmg_magical");
			}
			else if(linkedBuff.data.effectType == (int)_EffectType.SetFakeDamage)
			{
		
				dmgSrcText = Localization.Get("dmg_real");
				
			}	
			// The displayed value comes from the linked buff: param[0] is the percent part and
			// param[1] the flat part.
			var factor = linkedBuff.data.param[0];
			var param = linkedBuff.data.param[1];
			

			var valueStr = MakeValueString(factor,param);

			var type323 = GameLayer.SkillSystem.GetBuffConcreteTypeData(item.type);

			var buffTip = buff.data.multiplicity > 1 ? type323.tiprepeat : type323.tip;
			buffTip = FormatKey(buffTip, buff.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip, valueStr, dmgSrcText, buff.CountRemain);
			
			text.Append(buffcontext).Append("\n");
		
		}
		
		
		// These buffs are selected by effect type rather than concrete type. They use the fixed
		// buff_tip_setattr key, or its endless variant, formatted with the attribute name,
		// param[1] and the remaining count.
		var buff38sSource = buffs.Where(buff => buff.data.effectType == (int)_EffectType.SetAttrChange);
		
		foreach(var item in buff38sSource)
		{
			var param = item.data.param[1];
			string type = BattleAtt.GetAttrDesc( (AttrType)item.data.param[0] );
	
			var buffTip32 = "buff_tip_setattr";
			buffTip32 = FormatKey(buffTip32, item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip32,type,param,item.CountRemain);
			
			text.Append(buffcontext).Append("\n");				 
		}	
		
		// Trims the trailing newline before the closing tag. When no line was added, the last
		// character is the opening tag's bracket and nothing is removed.
		if(text[text.Length-1] == '\n')
		{
			text.Remove(text.Length -1,1);
		}
		text.Append("[-]");
		
		
		#endregion
		
		#region 增益状态
		
		// The green section follows the red one's pattern: opening tag, one line per buff,
		// trailing newline trimmed, closing tag.
		goodBuffText.Append("[" + DRAVEVANHelper.ColorConvertCSS(Color.green) +"]");
		
		var attrIncrease = buffs.OfType(BuffConcreteType.AttrIncreased);
		
		foreach(var buff in attrIncrease)
		{
			string type = BattleAtt.GetAttrDesc( (AttrType)buff.data.param[0] );
			
			// Here an unmatched effect type leaves both parts at 0, which gives an empty value
			// string.
			int factor = 0;
			int param = 0;
			if(buff.data.effectType == (int)_EffectType.AttrChange)
			{
				factor = buff.data.param[1];
				
				param = buff.data.param[2];
			}
			else if(buff.data.effectType == (int)_EffectType.AttrChangev2)
			{
				factor = (int)buff.data.param[2];
			}
			
			
			var type322 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.AttrIncreased);
			
			var buffTip = buff.data.multiplicity > 1 ? type322.tiprepeat : type322.tip;
			buffTip = FormatKey(buffTip, buff.CountInfinity);
			
			var valueStr = MakeValueString(factor,param);
			
			var buffcontext = Localization.Format(buffTip,valueStr,type, buff.CountRemain);
		
			goodBuffText.Append(buffcontext)
			.Append("\n");
		}

		var hotSource = buffs.OfType(BuffConcreteType.HOT);
		
		foreach(var item in hotSource)
		{
			
			// val, taken from param[0] or from param[2] when param[0] is 0, is passed as the
			// percent part. param[1] is passed as the flat part.
			var val  = item.data.param[0];
			var factor = item.data.param[1];
				
			if(val == 0)
			{
				 val = item.data.param[2];				
			}			
					
			var valueStr = MakeValueString(val,factor);

			var type32 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.HOT);

			var buffTip = item.data.multiplicity > 1 ? type32.tiprepeat : type32.tip;
			buffTip = FormatKey(buffTip,item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip,valueStr, item.CountRemain);
		
			goodBuffText.Append(buffcontext).Append("\n");							
		}		
		
		var shieldSource = buffs.OfType(BuffConcreteType.Shield);
	
		foreach(var item in shieldSource)
		{
			// param[0] is the attribute, param[1] the percent part and param[2] the flat part.
			// Shields use the plain tip key whatever their multiplicity.
			var val  = item.data.param[1];
			var factor = item.data.param[2];
			var type = BattleAtt.GetAttrDesc( (AttrType)item.data.param[0]);
				
			var valueStr = MakeValueString(val,factor);

			var type32 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.Shield);

			var buffTip = type32.tip;
			buffTip = FormatKey(buffTip, item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip ,valueStr,type,item.CountRemain);
		
			goodBuffText.Append(buffcontext).Append("\n");
						
		}
		
		
		//buffconcrete类型反弹伤害
		var reflextSource = buffs.OfType(BuffConcreteType.Reflect);
		foreach(var item in reflextSource)
		{
			// param[0] is the percent part and param[1] the flat part.
			var val = item.data.param[0];
			var factor = item.data.param[1];
			
			var valueStr = MakeValueString(val,factor);

			var type32 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.Reflect);

			var buffTip = item.data.multiplicity > 1 ? type32.tiprepeat : type32.tip;
			buffTip = FormatKey(buffTip, item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip, valueStr, item.CountRemain);
		
			goodBuffText.Append(buffcontext).Append("\n");
					
		}
		
		var guardSource = buffs.OfType(BuffConcreteType.Guard);
		
		foreach(var item in guardSource)
		{
			var val = item.data.param[0];
			var factor = item.data.param[1];
			
			var valueStr = MakeValueString(val,factor);
			
			var type32 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.Guard);

			// Guard lines use the plain tip key even when stacked.
			var buffTip = type32.tip;
			buffTip = FormatKey(buffTip, item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip,valueStr, item.CountRemain);
		
			goodBuffText.Append(buffcontext).Append("\n");			
		}
		
		var nonCostSource = buffs.OfType(BuffConcreteType.NonCost);
		foreach(var item in nonCostSource)
		{
			var type32 = GameLayer.SkillSystem.GetBuffConcreteTypeData(BuffConcreteType.NonCost);

			var buffTip = type32.tip;
			buffTip = FormatKey(buffTip, item.CountInfinity);

			// Only the remaining count is formatted in.
			var buffcontext = Localization.Format(buffTip, item.CountRemain);
		
			goodBuffText.Append(buffcontext).Append("\n");						
		}

		var suckSource = buffs.Where(buff => buff.data.effectType == (int)_EffectType.HPSucked);

		foreach(var item in suckSource)
		{
			var val  = item.data.param[0];
			var factor = item.data.param[1];
						
			var valueStr = MakeValueString(val,factor);

			// Buffs are selected by the HPSucked effect type. Stacked ones use buff_tip_sucksuck
			// and single ones use buff_tip_sucksuck1.
			var buffTip = item.data.multiplicity > 1 ? "buff_tip_sucksuck" : "buff_tip_sucksuck1";
			buffTip = FormatKey(buffTip, item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip,valueStr, item.CountRemain);
		
			goodBuffText.Append(buffcontext).Append("\n");		
					
		}
		
		var antiCtrlSource = buffs.OfType(BuffConcreteType.AntiCtrl);
		
		foreach(var item in antiCtrlSource)
		{
			// param[0] is the resisted status. It is mapped to a concrete type, whose tipimmune
			// key is then used; statuses without a concrete type are skipped.
			var type = (BuffStatusType)item.data.param[0];
			
			BuffConcreteType bcType;
			if(!type.ToConcreteType(out bcType))continue;
			
			var type322 = GameLayer.SkillSystem.GetBuffConcreteTypeData(bcType);

			var buffTip = type322.tipimmune;
			buffTip = FormatKey(buffTip, item.CountInfinity);
			
			var buffcontext = Localization.Format(buffTip,item.CountRemain);
			
			goodBuffText.Append(buffcontext).Append("\n");
						
		}
		
		var antiMDmg = buffs.OfType(BuffConcreteType.AntiMDmg);
		
		foreach(var item in antiMDmg)
		{
			// Uses a fixed key with only the remaining count.
			var buffId = "buff_tip_immune_mdmg";

			buffId = FormatKey(buffId, item.CountInfinity);

			var buffcontext = Localization.Format(buffId, item.CountRemain);
			
			goodBuffText.Append(buffcontext).Append("\n");			
			
		}
		
		var antiPDmg = buffs.OfType(BuffConcreteType.AntiPDmg);
		
		foreach(var item in antiPDmg)
		{
			// A param[0] of 4 selects buff_tip_immune_jue; any other value selects
			// buff_tip_immune_pdmg.
			var buffId = item.data.param[0] == 4 ? "buff_tip_immune_jue" : "buff_tip_immune_pdmg";

			buffId = FormatKey(buffId, item.CountInfinity);

			var buffcontext = Localization.Format(buffId, item.CountRemain);
			
			goodBuffText.Append(buffcontext).Append("\n");			
		}		

		// Same trim as the red section, for the same reason.
		if(goodBuffText[goodBuffText.Length-1] == '\n')
		{
			goodBuffText.Remove(goodBuffText.Length -1,1);
		}
		goodBuffText.Append("[-]");
		#endregion
		
		// The blank line between the sections is added only when both sections are longer than 11
		// characters.
		if(text.Length > 11 && goodBuffText.Length > 11)
		{
			text.Append("\n\n");
		}
		
		return text.Append(goodBuffText).ToString();
	}

	/// <summary>
	/// Appends "_infinity" to pick a key's endless variant, so "buff_tip_setattr" becomes
	/// "buff_tip_setattr_infinity". When infinity is false, the key is returned unchanged.
	/// </summary>
	private string FormatKey(string key, bool infinity = false)
	{
		if(infinity)
		{
			key += "_infinity";
		}
		return key;
	}
}
