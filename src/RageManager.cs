/*
 * Tracks an actor's rage and its cap, keeps rage within 0..cap, and sends the values to a RageBar.
 * Initialize must supply the bar before Reset, the RageMax setter or UpdateUi run, because each of
 * them calls it. Tick adds one rage for every two seconds of accumulated time.
 */
using UnityEngine;

public class RageManager
{
	private int _rageMax = 0;
	private int _rage = 0;
	private float _time = 0.0f;
    private RageBar _bar = null;

    public int RageMax   
    {
        get { return _rageMax; }
        set
        {
            _rageMax = value;
            if (_rage > _rageMax)
            {
                _rage = _rageMax;
            }

            _bar.Refresh(_rageMax, _rage);
        }
    }
    
    public int Rage
    {
        get { return _rage; }
        // This setter does not refresh the bar, so UpdateUi is needed to show the new value.
        set { _rage = ((value > _rageMax) ? _rageMax : value); if (_rage < 0) _rage = 0; }
    }

    public void Initialize(RageBar bar)
    {
        _bar = bar;
    }

    public void Reset()
    {
        _rageMax = 10;
        _rage = 0;

        _bar.Refresh(_rageMax, _rage);
    }

    public void UpdateUi()
    {
        _bar.Refresh(_rageMax, _rage);
    }

    public void Tick(float delta)
    {
        _time += delta;
        // Time past two seconds is discarded: a total of 2.5 resets to 0, not 0.5.
        if (_time >= 2.0f)
        {
            ++Rage;
            _time = 0.0f;
        }
    }
}
