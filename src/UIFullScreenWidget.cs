using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UIFullScreenWidget : MonoBehaviour
{
	public enum FullScreenWidgetScalingMode
	{
		AspectFit,	// Fit the whole scale panel.
		AspectFill,	// Ensure texture fully covers scale panel, it could be clipped.
		Fill,		// Just fill the scale panel.
	}

    public FullScreenWidgetScalingMode _scalingMode = FullScreenWidgetScalingMode.Fill;

    private void Awake()
    {
        SetFullScreen();
    }

    [ContextMenu("Execute")]
    private void SetFullScreen()
    {
        UIWidget _widget = this.gameObject.AddMissingComponent<UIWidget>();
        Assets.Core.Helper.DRAVEVANHelper.SetWidgetFullScreen(_widget, true, _scalingMode);
    }
}
