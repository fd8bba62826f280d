/*
 * Puts the score on the label and hands the flight toward the target, along with its finish
 * callback, to the WidgetFly component required on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(WidgetFly))]
public class RealtimePvpKillScoreFly : MonoBehaviour
{
    public UILabel _killScoreLabel;

    public void Fly(int score, Transform target, System.Action onFlyFinished)
    {
        _killScoreLabel.text = score.ToString();
        WidgetFly widgetFly = GetComponent<WidgetFly>();
        widgetFly.Fly(target, onFlyFinished);
    }
}
