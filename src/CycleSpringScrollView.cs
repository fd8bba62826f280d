/*
 * Queues whole-page moves for the scroll view on this object. LeftMove and RightMove change a
 * signed counter, and Update starts a spring of one panel width each time the previous spring has
 * ended. BeginSpring steps the counter back toward zero and clears the flag. SpringPanel finishing
 * or the view stopping sets the flag again, so only one spring runs at a time.
 */
using UnityEngine;

public class CycleSpringScrollView : MonoBehaviour
{
	private UIScrollView _scrollview;
	
	private int _move;
	
	private Vector3 _relativePosition;

	private bool triger = true;

	void Start()
	{
		_scrollview = gameObject.GetComponent<UIScrollView>();
		// One page step is the panel's visible width along x.
		_relativePosition = new Vector3(_scrollview.GetComponent<UIPanel>().GetViewSize().x, 0, 0);
		_scrollview.onStoppedMoving += SpringFinish;
	    
	}

	void OnEnable()
	{
		triger = true;
	}

	void OnDisable()
	{
		_move = 0;
	}

	void BeginSpring()
	{
		// A positive count springs by plus one width, a negative count by minus one width; either
		// way the count moves one step nearer zero.
		if (_move > 0)
		{
			SpringPanel.Begin(_scrollview.gameObject, _scrollview.transform.localPosition + _relativePosition, 10);
			_move--;
		}
		else
		{
			SpringPanel.Begin(_scrollview.gameObject, _scrollview.transform.localPosition - _relativePosition, 10);
			_move++;
		}
		triger = false;
		NGUITools.AddMissingComponent<SpringPanel>(_scrollview.gameObject).onFinished += SpringFinish;
	}

	static object obj = new object();
	void Update()
	{
		lock (obj)
		{
			if (triger)
			{
				if (_move == 0)
				{
					return;
				}
				BeginSpring();
			}
		}
	}

	void SpringFinish()
	{
		triger = true;
	}

	public void LeftMove()
	{
		lock (obj)
		{
			_move--;
		}
	}


	public void RightMove()
	{
		lock (obj)
		{
			_move++;
		}
	}

    public void StopMoving()
    {
        _move = 0;
        triger = true;
    }
}
