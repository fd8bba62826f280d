/*
 * Ties a UILabel's text to the CONSTANT key it stands for, so callers read the key and set both at
 * once. Set fetches the label itself when it runs before Awake.
 */
using UnityEngine;
using CProto;

[RequireComponent(typeof(UILabel))]
public class KeyLabel : MonoBehaviour
{
    public UILabel label;
    public CONSTANT key=CONSTANT.OBJNONE;
    public string text{get{return label.text;} }
    void Awake()
    {
        label = gameObject.GetComponent<UILabel>();
    }

    public void Set(CONSTANT _key, string value)
    {
        key = _key;
        if (label == null)
        {
            label = gameObject.GetComponent<UILabel>();
        }
        label.text = value;
    }
}
