/*
 * Decodes one battle scene row: ID plus three monster integers, 16 bytes read in order through
 * BitConverter. Key returns ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class BattleSceneData : DataBase
	{
	    public int      ID;
        /// <summary>
        /// Fixed at three entries because Decode writes indices 0 to 2; a smaller array would
        /// throw, and a larger one would keep zeros in the extra slots.
        /// </summary>
        public int[]    monster = new int [3];

        public BattleSceneData()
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
            s.Read(fourbuffer, 0, 4);
            monster[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monster[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monster[2] = BitConverter.ToInt32(fourbuffer, 0);
        }
    }
}
