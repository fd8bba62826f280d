/*
 * Shows one attribute row: the given name, and the number text with a plus sign before it.
 */
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Helper;

public class PropAttribute : MonoBehaviour
{
    public UILabel _attrName;
    public UILabel _attrNum;

    public void SetAttribute(string name, string number)
    { 
        _attrName.text = name;
        _attrNum.text = '+' + number;
    }
}
