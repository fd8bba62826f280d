/*
 * Singleton Unity component whose string methods pass payment outcomes to GameLayer.PaySystem: the
 * success string goes to verification, and return or cancel hides the lock screen. WriteXML
 * appends a timestamped record to a local XML file.
 */
using UnityEngine;

public class IAP : MonoBehaviour
{
    public static IAP Instance;

    WWW www;

	// Use this for initialization
	void Awake ()
    {
        // The most recently awoken instance overwrites the static reference.
        Instance = this;
	}
	void Start()
    {
    }

    /// <summary>
    /// 成功后充值.
    /// </summary>
    public void VerifyReceipt(string str)
    {
        GameLayer.PaySystem.VerifyITuneReceipt(str);
    }

    public static void EnabelModal(bool enable)
    {
    }

    /// <summary>
    /// 从商店返回触发的方法，关闭等候文字
    /// </summary>
    /// <param name="str"></param>
    public void DisabelRechargeModal(string str)
    {
        EnabelModal(false);
        GameLayer.PaySystem.HideLockScreenRequest();
    }

    /// <summary>
    /// 取消触发的方法，本地调用，关闭等候文字
    /// </summary>
    /// <param name="str"></param>
    public void CancelModal(string str)
    {
        GameLayer.PaySystem.HideLockScreenRequest();
    }

    /// <summary>
    /// 成功后的消息提示
    /// </summary>
    /// <param name="str"></param>
    public void ShowMsg(string str)
    {
    }

    /// <summary>
    /// 写xml方法
    /// </summary>
    /// <param name="str"></param>
    public void WriteXML(string str)
    {
        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
        // A null resolver stops Load from fetching external entities referenced by the file.
        xml.XmlResolver = null;

        // Needs an existing receiptdata file with a root element, since DocumentElement is
        // appended to below.
        xml.Load("receiptdata");

        System.Xml.XmlElement time = xml.CreateElement("Time");
        System.Xml.XmlText timeText = xml.CreateTextNode(System.DateTime.Now.ToString());
        System.Xml.XmlElement receipt = xml.CreateElement("Receipt");
        System.Xml.XmlText receiptText = xml.CreateTextNode(str);

        System.Xml.XmlNode Recoder = xml.CreateNode("element", "Recoder", string.Empty);

        Recoder.AppendChild(time);
        // LastChild is the element just appended, so each text node lands inside its own element.
        Recoder.LastChild.AppendChild(timeText);
        Recoder.AppendChild(receipt);
        Recoder.LastChild.AppendChild(receiptText);

        System.Xml.XmlElement root = xml.DocumentElement;
        root.AppendChild(Recoder);

        xml.Save("receiptdata");
    }
}
