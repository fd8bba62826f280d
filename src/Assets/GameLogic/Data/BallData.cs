/*
 * Decodes a five-integer row, 20 bytes in the order ID, type, num, rate, priority, each converted
 * by BitConverter from the same four-byte buffer. Key returns ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class BallData : DataBase
	{
	    public int      ID;
		public int      type;
		public int      num;
		public int      rate;
	    public int      priority;

        public BallData()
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

		    // There are no length prefixes here, so every record has the same size and each call
		    // moves the stream forward by 20 bytes.
		    s.Read (fourbuffer, 0, 4);
            ID = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            type = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            num = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            rate = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            priority = BitConverter.ToInt32(fourbuffer, 0);
        }
	}

}
