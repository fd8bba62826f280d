/*
 * Decodes one reward-group row: an ID followed by five item and count pairs, all 4-byte integers
 * in BitConverter's byte order, 44 bytes in total. Key returns the ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class ActivityRewardGroupData : DataBase
	{
	    public int      ID;
		public int[]    item = new int [5];
	    public int[]    num = new int [5];

        public ActivityRewardGroupData()
        {
        }

        public int Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            byte[] boolbuffer = new byte[1];
	        byte[] twobuffer = new byte[2];
            byte[] fourbuffer = new byte[4];

		    // The pairs are interleaved, item first and then its count, so item[i] and num[i] come
		    // from adjacent slots. ID is at offset 0, item[0] at 4, num[0] at 8, and the second
		    // pair sits at 12 and 16.
		    s.Read (fourbuffer, 0, 4);
            ID = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            item[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            num[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            item[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            num[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            item[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            num[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            item[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            num[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            item[4] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            num[4] = BitConverter.ToInt32(fourbuffer, 0);
        }
    }

}
