/*
 * Lets the player bind or release third-party accounts, or switch to another account, from one
 * list whose mode ResetAccount sets. A click records the account type in lastActionAccount, and a
 * sign-in flow then passes an ID and name to BindSwitchAccountAction. In bind mode that method
 * binds through RoleSystem; in switch mode it verifies and switches. Switching and releasing write
 * AccountType and LoginID to PlayerPrefs before AccountManager.GameReLogin. Type 0 is the guest,
 * which logs in with the device identifier.
 */
using Assets.Core.Helper;
using UnityEngine;
using System.Collections;

public class BindSwitchAccount : UIBoxBase {
	public Transform _accountRoot;
	public GameObject _accountCell;

	public RoleAccountUI roleAccount;

	public UILabel _titleLabel;

	bool bind;

	/// <summary>
	/// Rebuilds the cells for bind mode (true) or switch mode (false). The list has accountCount
	/// cells, plus a trailing guest cell of type 0 when switching while the stored AccountType is
	/// not 0. For example, switching while AccountType is 2 gives three cells: 2, 3 and the guest.
	/// </summary>
	public void ResetAccount(bool _bind) {
		bind = _bind;
		_titleLabel.text = bind? Localization.Get("role_account_bindorrelease_btn") : Localization.Get("role_account_switchaccount_btn");

		int cellCount = RoleAccountUI.accountCount;
		bool needExtraGuest = !bind && PlayerPrefs.GetInt("AccountType", 0) != 0;

		if(needExtraGuest) cellCount++;

		_accountRoot.ResetListCount(_accountCell, 124, cellCount);
		_accountRoot.RecenterWidget();

		int i = 0;
		foreach(int account in RoleAccountUI.AvailableAccount) {
			var binder = _accountRoot.GetChild(i++).GetComponent<RoleAccountCell>();
			binder.ResetAccountData(account, bind);
			binder.OnClickEvent = OnAccountClick;
		}

		if(needExtraGuest) {
			var guest = _accountRoot.GetChild(i++).GetComponent<RoleAccountCell>();
			guest.ResetAccountData(0, bind);
			guest.OnClickEvent = OnAccountClick;
		}

		var pos = _accountRoot.localPosition;
		pos.y = bind? 0: -12;
		_accountRoot.localPosition = pos;
	}

	/// <summary>
	/// Type of the last clicked cell. The asynchronous sign-in callbacks and SwitchAccount read it
	/// after the click, so it is set before any flow starts.
	/// </summary>
	int lastActionAccount;

	private void OnAccountClick(RoleAccountCell accountCell) {
		lastActionAccount = accountCell._account;
		// In bind mode a bound cell is released, and an unbound one starts a sign-in whose result
		// is then bound; in switch mode every cell goes to SwitchLogin.
		if(bind) {
			if(accountCell.binding) {
				ReleaseAccount(accountCell._account);
			} else {
				LoginAccount(accountCell._account);
			}
		} else {
			SwitchLogin(accountCell._account);
		}
	}

	public UIBoxBase TempIDInput;
	public UIInput IDInput;
	public UIInput NameInput;
	/// <summary>
	/// Sends a typed login ID and name down the same path as a sign-in result. If either field is
	/// empty, a YES-only box is shown and nothing is sent.
	/// </summary>
	public void OnTmpIDSubmit() {
		var loginID = IDInput.value;
		if(string.IsNullOrEmpty(loginID)) {
			UIManager.ShowConfirmBox("请输入账号!", UIConfirmBox.ButtonType.YES);
			return;
		}

		var name = NameInput.value;
		if(string.IsNullOrEmpty(name)) {
			UIManager.ShowConfirmBox("请输入账户名字!", UIConfirmBox.ButtonType.YES);
			return;
		}

		BindSwitchAccountAction(loginID, name);
	}

	private void BindSwitchAccountAction(string loginID, string name) {
		if(bind) {
			BindAccount(lastActionAccount, loginID, name);
		} else {
			SwitchAccount(lastActionAccount, loginID);
		}
	}

	/// <summary>
	/// A verification result of 1 means success, and the player is then asked to confirm. YES
	/// stores the account type and ID and logs in again; NO, or a failed verification, hides
	/// TempIDInput.
	/// </summary>
	private void SwitchAccount(int account, string uuid) {
		GameLayer.RoleSystem.OnRoleVerifyValied(account, uuid, (result) => {
			if(result == 1) {
				var previousName = Localization.Get("role_account_type_"+lastActionAccount);
				var displayName = GetAccountName(account);
				UIManager.ShowConfirmBox(Localization.Format("role_switchsuccess_warning", previousName, displayName), UIConfirmBox.ButtonType.YESNO, (resultID) => {
					if(resultID == UIConfirmBox.ResultID.YES) {
						PlayerPrefs.SetInt("AccountType", lastActionAccount);
						PlayerPrefs.SetString("LoginID", uuid);
						AccountManager.GameReLogin();
					} else {
						TempIDInput.Show(false);
					}
				}, btnLabel: Localization.Get("btn_label_account_switch"));
			} else {
				UIManager.ShowConfirmBox(Localization.Get("role_switchfailed_warning"), UIConfirmBox.ButtonType.YES);
				TempIDInput.Show(false);
			}
		});
	}

	private void SwitchLogin(int account) {
		// The guest needs no sign-in: after confirmation it logs back in with the device
		// identifier as LoginID.
		if(account == 0) {
			UIManager.ShowConfirmBox(Localization.Get("role_switchlogindevice_warning"), UIConfirmBox.ButtonType.YESNO, (result) => {
				if(result == UIConfirmBox.ResultID.YES) {
					PlayerPrefs.SetInt("AccountType", account);
					PlayerPrefs.SetString("LoginID", DRAVEVANHelper.deviceUniqueIdentifier);
					AccountManager.GameReLogin();
				}
			}, btnLabel: Localization.Get("btn_label_account_switch"));
		} else {
			LoginAccount(account);
		}
	}

	LockScreenRequest _lockRequest;
	/// <summary>
	/// Type 1 shows a lock request and authenticates Social.localUser, which answers through
	/// HandleAuthenticated. Types 2 and 3 use their own login methods, and any other type,
	/// including 0, does nothing.
	/// </summary>
	private void LoginAccount(int account) {
		switch(account) {
		case 2:
			FaceBookLogin();
			break;
		case 1:
			_lockRequest = UIManager.ShowGamecenterRequest();
			UnityEngine.Social.localUser.Authenticate(HandleAuthenticated);
			break;
		case 3:
			GooglePlayLogin();
			break;
		default:
			break;
		}
	}

	private void HandleAuthenticated(bool sucess)
	{
		// The callback can arrive after another cell was clicked or after the box was deactivated;
		// in either case the result is dropped.
		if(lastActionAccount != 1)
			return;
		if(!isActiveAndEnabled || !gameObject.activeInHierarchy)
			return;

		// The lock request from LoginAccount is hidden only if it is still showing. On success,
		// the local user's id and name become the login ID and account name.
		if(_lockRequest.showing)
			_lockRequest.Show(false);

		if(sucess) {
			BindSwitchAccountAction(UnityEngine.Social.localUser.id, UnityEngine.Social.localUser.userName);
		} else {
			UIManager.ShowConfirmBox(Localization.Get("role_thirdaccountloginfailed_warning"), UIConfirmBox.ButtonType.YES);
		}
	}

	IEnumerator FacebookLogout(System.Action action) {
		yield return null;
	}

	void FaceBookLogin() {
		// When switching, an existing session is logged out first. The half-second delay runs
		// behind an interaction block, and the callback's second argument is used as the login ID.
		if(!bind && FB.IsLoggedIn)
			FB.Logout();
		UIManager.ShowInteractionBlock();
		BootScript.Instance.DelayAction(()=>{
			UIManager.ShowInteractionBlock(false);
			FacebookAccountManager.FBLogin((suc, msg, accountName) => {
				if(suc) {
					BindSwitchAccountAction(msg, accountName);					
				} else {
					UIManager.ShowConfirmBox(Localization.Get("role_thirdaccountloginfailed_warning"), UIConfirmBox.ButtonType.YES);
				}
			});
		}, 0.5f, false);
	}

	void GooglePlayLogin() {
		if(!bind)
			GoogleAccountManager.GoogleLogout();
		// An empty ID counts as failure. The same ID is passed as both login ID and account name,
		// and results that arrive after the box is deactivated are dropped.
		System.Action<string> loginFeedback = loginID => {
			if(string.IsNullOrEmpty(loginID)) {
				UIManager.ShowConfirmBox(Localization.Get("role_thirdaccountloginfailed_warning"), UIConfirmBox.ButtonType.YES);
				return;
			}

			if(!isActiveAndEnabled || !gameObject.activeInHierarchy)
				return;

			BindSwitchAccountAction(loginID, loginID);
		};
		GoogleAccountManager.GoogleLogin(loginFeedback);
	}


	private void ReleaseAccount(int account) {
		IRoleSystem roleSystem = GameLayer.RoleSystem;
		var accountName =  GetAccountName(account);
		var accountFirstName = Localization.Get("role_account_type_"+account);
		UIManager.ShowConfirmBox(Localization.Format("role_unbind_warning", accountFirstName, accountName), UIConfirmBox.ButtonType.YESNO, (result) => {
			if(result == UIConfirmBox.ResultID.YES) {
				GameLayer.RoleSystem.OnReleaseAccount(account, () => {
					// The success box's answer is not checked. When it is dismissed, the matching
					// SDK session is logged out and the game logs back in as the guest.
					UIManager.ShowConfirmBox(Localization.Format("role_unbind_success", accountFirstName, accountName), UIConfirmBox.ButtonType.YES, resultID => {
						if(account == 2) {
							if(FB.IsLoggedIn)
								FB.Logout();							
						} else if(account == 3) {
							GoogleAccountManager.GoogleLogout();
						}
						PlayerPrefs.SetInt("AccountType", 0);
						PlayerPrefs.SetString("LoginID", DRAVEVANHelper.deviceUniqueIdentifier);
						AccountManager.GameReLogin();
					});
				});
			}
		}, btnLabel: Localization.Get("btn_label_account_unbind"));
	}

	private void BindAccount(int account, string uuid, string accountName) {
		IRoleSystem roleSystem = GameLayer.RoleSystem;
		var accountFirstName = Localization.Get("role_account_type_"+account);
		UIManager.ShowConfirmBox(Localization.Format("role_bind_warning", accountFirstName, accountName), UIConfirmBox.ButtonType.YESNO, (result) => {
			if(result == UIConfirmBox.ResultID.YES) {
				GameLayer.RoleSystem.OnBindAccount(account, uuid, accountName, ()=>{
					UIManager.ShowConfirmBox(Localization.Format("role_bind_success", accountFirstName, accountName), UIConfirmBox.ButtonType.YES);
					OnClose();
				});
			}
		}, btnLabel: Localization.Get("btn_label_account_bind"));
	}

	private string GetAccountName(int account) {
		// Reads the stored account ID for that type from RoleSystem.roleAccount; a null or empty
		// value comes back as an empty string for the localized messages.
		var accountName = GameLayer.RoleSystem.roleAccount[account].m_szAccountID.ConvertToString();
		if(string.IsNullOrEmpty(accountName))
			accountName = string.Empty;
		return accountName;
	}

	public override void OnClose ()
	{
		TempIDInput.Show(false);
		base.OnClose ();
	}

	protected override void OnRoleInfoSynced()
	{
		// Rebuilds the list in the current mode so the bound labels follow the new role data.
		ResetAccount(bind);
	}
}
