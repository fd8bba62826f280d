/*
 * Moves a widget beside a label's printed text, to the left or right, keeping the widget's world
 * height.
 */
using UnityEngine;

public class AlignLabel : MonoBehaviour {

	
	public enum AlignDirection {
		Left, Right
	}
	
	public UILabel _alignLabel;
	public UIWidget _alignWidget;

	public AlignDirection _align = AlignDirection.Left;
	
	[ContextMenu("Align")]
	void Start() {
		// Loads this label's font settings into NGUIText before the text is measured.
		_alignLabel.UpdateNGUIText();
		NGUIText.Update();
		
		Vector3 widgetPos = Vector3.zero;
		
		if(_align == AlignDirection.Right) {
			// Example: text 100 wide gives x = (100+30)/2+8 = 73, in the label's local space.
			widgetPos.x = (NGUIText.CalculatePrintedSize(_alignLabel.text).x + 30.0f) / 2.0f + 8;
		} else {
			widgetPos.x = -(NGUIText.CalculatePrintedSize(_alignLabel.text).x + 30.0f) / 2.0f - 8;
		}
		
		float curY = _alignWidget.transform.position.y;
		
		Vector3 newPos = _alignLabel.transform.TransformPoint(widgetPos);
		newPos.y = curY;
		
		_alignWidget.transform.position = newPos;
	}
}
