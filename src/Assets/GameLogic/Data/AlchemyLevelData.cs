/*
 * Decodes one alchemy level row of nine 4-byte integers, 36 bytes in all. The order is ID,
 * rateAdd, highQuailty, two interleaved cost pairs, then developCostId and developCostNum. Key
 * returns ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class AlchemyLevelData : DataBase
	{
	    public int      ID;
		public int      rateAdd;
		public int      highQuailty;
        /// <summary>
        /// Both arrays hold two entries, matching the two item and count pairs that Decode reads in
        /// the order costItem[0], costNum[0], costItem[1], costNum[1].
        /// </summary>
        public int[]    costItem = new int[2];
        public int[]    costNum = new int[2];
	    public int      developCostId;
	    public int      developCostNum;

        public AlchemyLevelData()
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

		    s.Read (fourbuffer, 0, 4);
            ID = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            rateAdd = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            highQuailty = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            costItem[0] = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            costNum[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            costItem[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            costNum[1] = BitConverter.ToInt32(fourbuffer, 0);
            // The develop cost pair comes after the second cost pair, at offsets 28 and 32 within
            // the row.
            s.Read(fourbuffer, 0, 4);
            developCostId = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            developCostNum = BitConverter.ToInt32(fourbuffer, 0);
        }
	}

}
