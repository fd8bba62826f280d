/*
 * Extension methods that forward Pack and Unpack to the same members of IPackable.
 */
using UnityEngine;

public static class PackableExtension
{
	public static void Pack<T, PACKTYPE>(this IPackable<T, PACKTYPE> p, PACKTYPE pack)
	{
		p.Pack(pack);
	}
	
	public static void Unpack<T, PACKTYPE>(this IPackable<T, PACKTYPE> p, PACKTYPE pack)
	{
		p.Unpack(pack);
	}
}
