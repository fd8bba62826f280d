/// <summary>
/// Plain holder of sign-in counters and the next sign-in time.
/// </summary>
public class SignInInfo
{
    public int monthSignNum;
    public int daySignNum;
    public int allSignNum;
    public int curSignMonth;
    public uint nextSignTime;
}
