/*
 * Popup box whose toggle hook does nothing on open or close.
 */
using UnityEngine;

public class UIRealtimePvpChangeTurn : UIBoxBase 
{
	protected override void OnUIToggle(bool open)
	{
	}
}
