/*
 * Shows rage as a row of sprites, with one sprite lit for every two rage points.
 */
using UnityEngine;

public class RageBar : MonoBehaviour
{
	public UISprite[] rageSprites = null;
	
	public void Refresh(int rageMax, int rage)
	{
        foreach(var rageone in rageSprites)
        {
            rageone.enabled = false;
        }

        for (int i = 0; i < rageSprites.Length; i++)
        {
            // Integer division sets the count: rage 5 gives 5/2 = 2, so sprites 0 and 1 are lit
            // and the rest stay hidden.
            if (i < rage / 2)
            {
                rageSprites[i].enabled = true;
            }
        }
    }
}
