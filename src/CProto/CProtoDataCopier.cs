using System;

/// <summary>
/// Deep-copies a protocol object: encodes the source into a scratch buffer and decodes the copy
/// from it, so the two share nothing.
/// </summary>
public static class CProtoDataCopier
{
	public delegate void EncodeFn(ref byte[] buffer, ref int buffersize, int startIndex);
	public delegate int DecodeFn(ref byte[] buffer, int startIndex, int tailIndex);

	public static void Copy(EncodeFn encode, DecodeFn decode, int bufferSize = 4096)
	{
		byte[] buffer = new byte[bufferSize];
		int size = bufferSize;
		encode(ref buffer, ref size, 0);
		decode(ref buffer, 0, size);
	}
}
