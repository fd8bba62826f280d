/*
 * Shows the pad's output buffer while this input holds selection, and hides it otherwise.
 */
using UnityEngine;

public class GMPadInput : MonoBehaviour {
    public GMPad pad;

    void OnSelect(bool isSelected) {
        if (isSelected) {
            pad.ShowBuffer();
        }
        else {
            pad.HideBuffer();
        }
    }
}
