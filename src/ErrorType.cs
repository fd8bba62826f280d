/// <summary>
/// Four error categories numbered 0 to 3, so a zero-initialized value reads as SystemError.
/// </summary>
public enum ErrorType
{
	SystemError,
	ClientError,
	NetError,
	ConfigError
}
