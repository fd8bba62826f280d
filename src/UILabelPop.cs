/*
 * Sets a label's text and can play the label_pop animator state. Awake fills any unset references
 * from the same GameObject.
 */
using UnityEngine;

public class UILabelPop : MonoBehaviour
{
	public UILabel _label;
	public Animator _animator;
	
	public string text
	{
		get
		{
			return _label.text;
		}
	}

	public void SetText(string text, bool pop)
	{
		_label.text = text;
		if(pop)
		{
			_animator.Play("label_pop");
		}
	}

	void Awake()
	{
		if(!_label)
			_label = GetComponent<UILabel>();
		if(!_animator)
			_animator = GetComponent<Animator>();
	}
}
