/// <summary>
/// 项目里的输入框；用到的成员（value、characterLimit、current…）都是 UIInput 的
/// </summary>
public class UIInputText : UIInput
{
}
