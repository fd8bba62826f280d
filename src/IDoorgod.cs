/// <summary>
/// Exposes two read-only URL strings, cdnUrl and serverBundleVerUrl.
/// </summary>
public interface IDoorgod
{
	string cdnUrl
	{
		get;
	}

	string serverBundleVerUrl
	{
		get;
	}
}
