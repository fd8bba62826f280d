/*
 * A modal message box. Each Reset method sets the localized request text and whether _button is
 * shown, and closing runs OnCloseEvent, when set, before the base close.
 */
using UnityEngine;
using System;

public class LockScreenRequest : UIBoxBase {
	public UILabel _requestLabel;
	public GameObject _button;

	public Action OnCloseEvent {get; set;}

	public void ResetGameCenterLoginRequest() {
		_requestLabel.text = Localization.Get("warning_login_request_title");
		_button.SetActive(true);
	}

	public void ResetGoogleLoginRequest() {
		_requestLabel.text = Localization.Get("warning_login_request_title");
		_button.SetActive(false);
	}

	public void ResetPayRequest() {
		_requestLabel.text = Localization.Get("warning_pay_request_title");
		_button.SetActive(false);
	}

	public override void OnClose ()
	{
		if(OnCloseEvent != null)
			OnCloseEvent();
		base.OnClose ();
	}
}
