/*
 * Turns a prompt sprite on or off; Start fetches a child sprite when none is assigned.
 */
using UnityEngine;

public class UIPrompt : MonoBehaviour {
    public UISprite promptSprite;

    void Start()
    {
        if (!promptSprite)
        {
            promptSprite = this.GetComponentInChildren<UISprite>();
        }
    }

    public void Enable(bool enable)
    {
        promptSprite.enabled = enable;
    }
}
