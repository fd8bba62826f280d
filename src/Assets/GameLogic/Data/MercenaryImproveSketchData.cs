/*
 * Decodes a record made of an ID followed by fifteen length-prefixed UTF-16 strings, which fill
 * the Icon array in index order. The record has no fixed size. It takes 4 bytes of ID plus, for
 * each string, 2 bytes of count and 2 bytes per character, so fifteen empty strings take 4 + 15 ×
 * 2 = 34 bytes. Key returns ID unchanged.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MercenaryImproveSketchData :DataBase
	{
		public int ID;//雇佣兵晋级外观ID
    /// <summary>
    /// Fifteen slots, one per string read in Decode. The size and the read count must change
    /// together; a smaller array makes a later index throw IndexOutOfRangeException.
    /// </summary>
    public string[] Icon = new string[15];

		public MercenaryImproveSketchData()
		{

		}

		/// <summary>
		/// Returns ID as the key.
		/// </summary>
		public int Key()
		{
			return ID;
		}
		/// <summary>
		/// Each of the fifteen blocks repeats the same steps with its own local names: read the
		/// count, allocate count*2 bytes, read them, and decode them as UTF-16 little-endian into
		/// the next Icon slot.
		/// </summary>
		public void Decode (MemoryStream s)
		{

			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			// A count of 3 means 6 bytes follow. A count of 0 leaves an empty byte array and
			// stores an empty string. Because the count is a signed short, the longest string it
			// can describe is 32767 characters.
			s.Read(shortbytes,0,2);
			short m_Iconlen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte = new byte[m_Iconlen*2];
			s.Read(m_Iconbyte,0,m_Iconlen*2);
			// Each string's bytes sit directly in front of the next prefix, so the strings can
			// only be read one after another in this order.
			Icon[0] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte);
			s.Read(shortbytes,0,2);
			short m_Iconlen1 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte1 = new byte[m_Iconlen1*2];
			s.Read(m_Iconbyte1,0,m_Iconlen1*2);
			Icon[1] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte1);
			s.Read(shortbytes,0,2);
			short m_Iconlen2 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte2 = new byte[m_Iconlen2*2];
			s.Read(m_Iconbyte2,0,m_Iconlen2*2);
			Icon[2] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte2);
			s.Read(shortbytes,0,2);
			short m_Iconlen3 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte3 = new byte[m_Iconlen3*2];
			s.Read(m_Iconbyte3,0,m_Iconlen3*2);
			Icon[3] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte3);
			s.Read(shortbytes,0,2);
			short m_Iconlen4 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte4 = new byte[m_Iconlen4*2];
			s.Read(m_Iconbyte4,0,m_Iconlen4*2);
			Icon[4] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte4);
			s.Read(shortbytes,0,2);
			short m_Iconlen5 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte5 = new byte[m_Iconlen5*2];
			s.Read(m_Iconbyte5,0,m_Iconlen5*2);
			Icon[5] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte5);
			s.Read(shortbytes,0,2);
			short m_Iconlen6 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte6 = new byte[m_Iconlen6*2];
			s.Read(m_Iconbyte6,0,m_Iconlen6*2);
			Icon[6] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte6);
			s.Read(shortbytes,0,2);
			short m_Iconlen7 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte7 = new byte[m_Iconlen7*2];
			s.Read(m_Iconbyte7,0,m_Iconlen7*2);
			Icon[7] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte7);
			s.Read(shortbytes,0,2);
			short m_Iconlen8 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte8 = new byte[m_Iconlen8*2];
			s.Read(m_Iconbyte8,0,m_Iconlen8*2);
			Icon[8] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte8);
			s.Read(shortbytes,0,2);
			short m_Iconlen9 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte9 = new byte[m_Iconlen9*2];
			s.Read(m_Iconbyte9,0,m_Iconlen9*2);
			Icon[9] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte9);
			s.Read(shortbytes,0,2);
			short m_Iconlen10 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte10 = new byte[m_Iconlen10*2];
			s.Read(m_Iconbyte10,0,m_Iconlen10*2);
			Icon[10] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte10);
			s.Read(shortbytes,0,2);
			short m_Iconlen11 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte11 = new byte[m_Iconlen11*2];
			s.Read(m_Iconbyte11,0,m_Iconlen11*2);
			Icon[11] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte11);
			s.Read(shortbytes,0,2);
			short m_Iconlen12 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte12 = new byte[m_Iconlen12*2];
			s.Read(m_Iconbyte12,0,m_Iconlen12*2);
			Icon[12] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte12);
			s.Read(shortbytes,0,2);
			short m_Iconlen13 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte13 = new byte[m_Iconlen13*2];
			s.Read(m_Iconbyte13,0,m_Iconlen13*2);
			Icon[13] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte13);
			s.Read(shortbytes,0,2);
			short m_Iconlen14 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_Iconbyte14 = new byte[m_Iconlen14*2];
			s.Read(m_Iconbyte14,0,m_Iconlen14*2);
			// The last slot, Icon[14], ends the record; the stream is left just past its final
			// byte.
			Icon[14] = System.Text.Encoding.GetEncoding("unicode").GetString(m_Iconbyte14);
	
		}
	}
}
