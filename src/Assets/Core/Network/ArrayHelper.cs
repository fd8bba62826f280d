/*
 * Copies a byte range between arrays, returning false and writing nothing when either range runs
 * past the end of its array.
 */
using UnityEngine;


namespace Assets.Core.Network
{
    class ArrayHelper
    {
        public static bool Copy(byte[] source, uint sourceStartIndex, byte[] target, uint targetStartIndex, uint length)
        {
            // A 10-byte source with start 6 and length 5 needs 11 bytes, so this returns false.
            if (source.Length < (sourceStartIndex + length))
            {
                return false;
            }
            if (target.Length < (targetStartIndex + length))
            {
                return false;
            }

            for (int i = 0; i < length; i++)
            {
                target[targetStartIndex + i] = source[sourceStartIndex + i];
            }
            return true;
        }
    }
}
