/*
 * Reformats a UILabel's integer text each frame, using spaces as thousands separators. Text is
 * rewritten only when it parses as an integer once spaces are removed, is longer than three
 * characters and differs from what this component last wrote, so text it has already formatted is
 * left alone.
 */
using UnityEngine;

public class NumberFormater : MonoBehaviour {

    private string labelValue
    {
        get { return _labelValue; }
        set
        {
            label.text = value;
            _labelValue = value;
        }
    }
    private UILabel label;
    private string _labelValue = string.Empty;

    private bool valueChagne
    {
        get
        {
            // LabelValue 和 AppLabel不同时 并长度大于3
            return label.text.Length > 3 && !labelValue.Equals(label.text);
        }
    }

    private bool valueNumber
    {
        get
        {
            int result;
            bool isNumber = int.TryParse(label.text.Replace(" ", string.Empty), out result);
            return isNumber;
        }
    }

    void Awake()
    {
        label = GetComponent<UILabel>();
        if (label == null)
        {
            gameObject.SetActive(false);
            Destroy(this);
        }
    }

    void Update()
    {
        if (!valueNumber)
            return;

        if (valueChagne)
        {
            int number;
            if (int.TryParse(label.text, out number))
            {
                // "N" adds group separators and two decimals, which the substring drops; with
                // comma groups and a point decimal, 12345 becomes "12,345.00", then "12 345".
                string v = number.ToString("N").Replace(",", " ");
                int ll = v.Length;
                v = v.Substring(0, ll - 3);
                labelValue = v;
            }
            else
            {
                // Text such as "12 345" that is numeric only once spaces are stripped is recorded
                // unchanged.
                labelValue = label.text;
            }
        }
    }
}
