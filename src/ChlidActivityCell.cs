/*
 * Exposes inspector-assigned label, grayer, item and count references for a child activity row,
 * with public reset and reward entry points.
 */
using UnityEngine;

public class ChlidActivityCell : MonoBehaviour
{
    public UILabel _conLabel;

    public UILabel _completeLabel;
    
    public UIGrayer _grayer;
    
    public GameObject[] _items;
    
    public UILabel[] _nums;

    public void ResetChildActivityData()
    {
    }

#region Activity Reward
    public void OnActivityReward()
    {
    }
#endregion
}
