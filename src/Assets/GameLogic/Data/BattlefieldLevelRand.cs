/*
 * Decodes one battlefield matching row of 22 four-byte integers, 88 bytes, in one fixed order. It
 * holds ID, battleLevelId, a player level range, matchProp and a score range. Then come three
 * groups, A, B and C, each with a begin value, an end value and three flags. The fields are
 * declared in the same order they are read, but only the read order defines the stream layout. Key
 * returns ID.
 */
using System;
using System.IO;
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class BattlefieldLevelRand : DataBase
	{
	    public int      ID;
        public int battleLevelId;
        public int      playerLevelBeg;
        public int      playerLevelEnd;
        public int      matchProp;
        public int      matchScoreBeg;
        public int      matchScoreEnd;
        public int      matchMonBegA;
        public int      matchMonEndA;
        /// <summary>
        /// Each group's flags are stored right after that group's begin and end values, not in one
        /// block at the end of the row.
        /// </summary>
        public int[]    monFlagA = new int [3];
        public int      matchMonBegB;
        public int      matchMonEndB;
        public int[]    monFlagB = new int [3];
        public int      matchMonBegC;
        public int      matchMonEndC;
        public int[]    monFlagC = new int [3];

        public BattlefieldLevelRand()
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
            battleLevelId = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            // Each Beg and End pair is read as two independent integers; Decode does not compare
            // them.
            playerLevelBeg = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            playerLevelEnd = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchProp = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchScoreBeg = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchScoreEnd = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            // Group A starts at offset 28. matchMonBegA is at 28, matchMonEndA at 32, and
            // monFlagA[0] to [2] at 36, 40 and 44. Group B then starts at 48 and group C at 68.
            matchMonBegA = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchMonEndA = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagA[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagA[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagA[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchMonBegB = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchMonEndB = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagB[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagB[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagB[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchMonBegC = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            matchMonEndC = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagC[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagC[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            monFlagC[2] = BitConverter.ToInt32(fourbuffer, 0);
        }
	}

}
