/*
 * Decodes a three-integer row of ID, costItem and costNum, 12 bytes read in that order in
 * BitConverter's byte order. Key returns the ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class AlchemyGridAddData : DataBase
	{
	    public int      ID;
        public int      costItem;
	    public int      costNum;

        public AlchemyGridAddData()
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

		    // Each Read reuses fourbuffer, so each value is converted before the next Read
		    // replaces the bytes.
		    s.Read (fourbuffer, 0, 4);
            ID = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            costItem = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            costNum = BitConverter.ToInt32(fourbuffer, 0);
        }
	}

}
