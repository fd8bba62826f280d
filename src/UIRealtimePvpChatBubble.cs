/*
 * Shows a text bubble: it plays a tween in, stays for the tween's duration plus a configured
 * value, plays the tween out, then hides itself.
 */
using UnityEngine;
using System.Collections;

public class UIRealtimePvpChatBubble : MonoBehaviour
{
	public UILabel _textLabel;
	public UITweener _preTween;

	public void ShowText(string text)
	{
		_textLabel.text = text;
		gameObject.SetActive(true);
		// Restarting the coroutine by name makes a new message reset the timing, so the old run
		// cannot hide it early.
		StopCoroutine("EffectCoroutine");
		StartCoroutine("EffectCoroutine");
	}

	private IEnumerator EffectCoroutine()
	{
		_preTween.PlayForward();
		var duration = GlobalConf.GetValue(CProto.CONSTANT.MAX_ACCOUNT_ID_LEN);
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_preTween.duration + (float)duration));
		_preTween.PlayReverse();
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(_preTween.duration));
		gameObject.SetActive(false);
	}
}
