/*
 * Holds a battle button reference and a locked flag, with no behaviour.
 */
using UnityEngine;

public class PveButton : MonoBehaviour
{
	public UIDisableButton battleBtn;

	public bool isLocked;
}
