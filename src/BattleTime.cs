/*
 * Holds the battle speed choice and drives Unity's global Time.timeScale. Pause writes 0,
 * unpausing restores the rate mapped to currentScale, and Switch changes that rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleTime
{
    public enum Scale
    {
        Scale1,
        Scale2,
        Scale3,
    }

    private IDictionary<Scale, float> _timeScales = new Dictionary<Scale, float>() {
        { Scale.Scale1, 1.2f },
        { Scale.Scale2, 2f },
        { Scale.Scale3, 1.2f },
    };

	public BattleTime()
	{
	}

    public bool paused { get; private set; }

    public Scale currentScale { get; private set; }
	
    public void Pause(bool pause)
    {
        if(pause == paused)
        {
            //Nothing Now.
        }
        else
        {
            if(pause)
                SetTimeScale(0.0f);
            else
                SetTimeScale(_timeScales[currentScale]);
            paused = pause;
        }
    }

    public void Switch(Scale timeScale, bool continueIfPaused = true)
    {
        if(_timeScales.ContainsKey(timeScale))
        {
            currentScale = timeScale;
            // currentScale is updated before Pause(false), so resuming applies the new rate. With
            // continueIfPaused false, the scale stays 0 and the new rate waits for the next
            // unpause.
            if(!paused)
                SetTimeScale(_timeScales[currentScale]);
            else if(continueIfPaused)
                Pause(false);
        }
        else
        {
            //ERROR
        }
    }

    private void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }
}
