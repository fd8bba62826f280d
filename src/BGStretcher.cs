/*
 * Holds inspector-set references to four corner transforms, four center-strip sprites and two
 * center sizes that default to -1; it has no methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BGStretcher : MonoBehaviour
{
	//四个角
	public Transform _topLTran;
	public Transform _topRTran;
	public Transform _bottomLTran;
	public Transform _bottomRTran;
	//中间竖条
	public UISprite _centerLSprite;
	public UISprite _centerRSprite;
	//中间横条
	public UISprite _topCenterSprite;
	public UISprite _bottomCenterSprite;
	public int _centerWidth = -1; //中间横条的宽度
	public int _centerHeight = -1; //中间竖条的高度
}
