/*
 * Decodes one battlefield buff group: an ID followed by seven slots. Each slot is stored as three
 * consecutive integers: buffId, buffLas and prop. The row is 22 integers, 88 bytes, read in
 * BitConverter's byte order through one reused buffer. Key returns ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class BattleFieldBuffGroupData : DataBase
	{
	    public int      ID;
		/// <summary>
		/// The three parallel arrays share index i for one slot, and all three must keep length 7
		/// to match the seven groups that Decode reads.
		/// </summary>
		public int[]    buffId = new int [7];
	    public int[]    buffLas = new int [7];
		public int[]    prop = new int [7];

        public BattleFieldBuffGroupData()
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
            // Slot i takes bytes 4+12*i through 15+12*i of the record. For slot 2, buffId[2],
            // buffLas[2] and prop[2] sit at offsets 28, 32 and 36.
            s.Read(fourbuffer, 0, 4);
            buffId[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffId[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffId[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffId[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffId[4] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[4] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[4] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffId[5] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[5] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[5] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            // The last slot ends at byte 88, and the stream is left there for the next read.
            buffId[6] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            buffLas[6] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            prop[6] = BitConverter.ToInt32(fourbuffer, 0);
        }
	}

}
