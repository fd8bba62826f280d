/*
 * RoleAccountCell shows one account type's icon and bound state and reports clicks through
 * OnClickEvent. RoleAccountUI lists the types from AvailableAccount on open; after hiding itself,
 * it opens BindSwitchAccount in bind or switch mode. accountCount must equal the number of values
 * AvailableAccount yields, because both boxes size their lists by the count and fill them from the
 * enumeration.
 */
using System;
using System.Collections.Generic;
using CProto;
using UnityEngine;
using Assets.Core.Helper;

public class RoleAccountCell : MonoBehaviour {
	public Action<RoleAccountCell> OnClickEvent;

	public UISprite _iconAccount;
	public UILabel _bindingLabel;

	public static string bindStyle = "NumberGreenLight";
	public static string noneBindStyle = "NumberWhiteLight";
	
	public bool binding {get {return _binding;}}	

	private bool _binding = false;
	public int _account;

	public void ResetAccountData(int accountType, bool bind = true) {
		_account = accountType;

		string iconTex = "icon_guest";

		// The guest, type 0, always counts as bound. Other types are bound when the stored UID has
		// a nonzero length and is not null, and unknown types keep the guest icon.
		if(accountType == 0) {
			iconTex = "icon_guest";
			_binding = true;
		}
		else if(accountType == 2) {
			iconTex = "icon_facebook";
		}
		else if(accountType == 1) {
			iconTex = "icon_gamecenter";
		}
		else if(accountType == 3) {
			iconTex = "icon_googleplay";
		} 

		if(accountType != 0) {
			_binding = GameLayer.RoleSystem.roleAccount[accountType].m_szUID_arraylen > 0 
				&& GameLayer.RoleSystem.roleAccount[accountType].m_szUID != null;
		}

		_iconAccount.spriteName = iconTex;
		_bindingLabel.enabled = bind;

		// In switch mode the bound label stays hidden and its style is left untouched.
		if(!bind)
			return;

		var numberStyle = binding? bindStyle : noneBindStyle;
		var bindTex = binding? "role_account_bind_label" : "role_account_nonebind_label";
		_bindingLabel.GetComponent<UILabelStyle>().style = numberStyle;
		_bindingLabel.text = Localization.Get(bindTex);
	}

	private void OnClick() {
		if(OnClickEvent != null)
			OnClickEvent(this);
	}
}


public class RoleAccountUI : UIBoxBase {

	public Transform _accountRoot;

	IEnumerable<int> accountIter;
	public void OnAccountBindRelease() {
		Show(false, () => {
			UIManager.ShowPopupUI<BindSwitchAccount>("UIPrefabs/BindSwitchAccount", ui => {
				ui.ResetAccount(true);
			});
		});
	}

	public void OnAccountSwitch() {
		Show(false, () => {
			UIManager.ShowPopupUI<BindSwitchAccount>("UIPrefabs/BindSwitchAccount", ui => {
				ui.ResetAccount(false);
			});
		});
	}

	protected override void OnUIToggle(bool open) {
		if(open) {
			accountIter = AvailableAccount;
			
			RefreshAccount();
		}
	}

	public static int accountCount {get{return 2;}}
	public static IEnumerable<int> AvailableAccount {
		get {
			yield return 2;
			yield return 3;
		}
	}

	private void RefreshAccount() {
		// The first child is the template for the other cells.
		var cellPrefab = _accountRoot.GetChild(0).gameObject;
		_accountRoot.ResetListCount(cellPrefab, 124, accountCount);
		_accountRoot.RecenterWidget();
		int i = 0;
		foreach(int account in accountIter) {
			var binder = _accountRoot.GetChild(i++).GetComponent<RoleAccountCell>();
			binder.ResetAccountData(account);
		}
	}
}
