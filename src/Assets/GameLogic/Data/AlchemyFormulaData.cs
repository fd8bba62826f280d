/*
 * Decodes one alchemy formula row in a single fixed sequence: ID, a length-prefixed UTF-16 name,
 * fifteen 4-byte integers, then two more length-prefixed strings for the shape and the rune. With
 * all three strings empty the row is 70 bytes: 16 integers plus three 2-byte prefixes. Key returns
 * ID.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class AlchemyFormulaData : DataBase
	{
	    public int      ID;
	    public string   name;
		public int      quality;
		public int      rollRate;
	    public int      sucRate;
	    public int      criRate;
        /// <summary>
        /// Two-slot arrays that Decode fills as interleaved pairs, in the order costItem[0],
        /// costNum[0], costItem[1], costNum[1]; both lengths must stay at two to match the reads.
        /// </summary>
        public int[]    costItem = new int[2];
        public int[]    costNum = new int[2];
        public int      decItem;
	    public int      decNum;
	    public int      failItem;
	    public int      failNum;
	    public int      maxNum;
	    public int      scrollID;
	    public int      spellID;
	    public string   formulaShape;
	    public string   formulaRune;

        public AlchemyFormulaData()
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
		    // The name's Int16 prefix counts UTF-16 code units, so a prefix of 4 reads 8 bytes,
		    // and every field after the name shifts by that variable length.
		    s.Read(twobuffer, 0, 2);
            Int16 lenname = BitConverter.ToInt16(twobuffer, 0);
		    byte[] nameData = new byte[lenname*2];
            s.Read(nameData, 0, lenname*2);
		    name = Encoding.GetEncoding ("unicode").GetString (nameData);
            s.Read(fourbuffer, 0, 4);
            quality = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            rollRate = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            sucRate = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            criRate = BitConverter.ToInt32(fourbuffer, 0);
            // This is the first cost pair; the second pair follows directly, before decItem.
            s.Read(fourbuffer, 0, 4);
            costItem[0] = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            costNum[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            costItem[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            costNum[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            decItem = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            decNum = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            failItem = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            failNum = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            maxNum = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            scrollID = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            spellID = BitConverter.ToInt32(fourbuffer, 0);
		    // formulaShape and formulaRune are only read as text here; Decode does not interpret
		    // their contents.
		    s.Read(twobuffer, 0, 2);
            Int16 lenformulaShape = BitConverter.ToInt16(twobuffer, 0);
		    byte[] formulaShapeData = new byte[lenformulaShape*2];
            s.Read(formulaShapeData, 0, lenformulaShape*2);
		    formulaShape = Encoding.GetEncoding ("unicode").GetString (formulaShapeData);
		    s.Read(twobuffer, 0, 2);
            Int16 lenformulaRune = BitConverter.ToInt16(twobuffer, 0);
		    byte[] formulaRuneData = new byte[lenformulaRune*2];
            s.Read(formulaRuneData, 0, lenformulaRune*2);
		    formulaRune = Encoding.GetEncoding ("unicode").GetString (formulaRuneData);
	    }
	}

}
