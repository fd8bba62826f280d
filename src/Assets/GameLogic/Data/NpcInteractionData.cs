/*
 * Decodes one NPC interaction record from a MemoryStream and keys it by ID. The record holds two
 * integers, one sound string, six actionVoice strings, two more integers and three chatTxt
 * strings, every string being length-prefixed UTF-16. The integers take 16 bytes in total, and
 * each of the ten strings adds 2 prefix bytes plus 2 bytes per character.
 */
using UnityEngine;

using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class NpcInteractionData :DataBase
	{
		public int ID;//NpcID
    public int offsetY;//单位高度
    public string sound;//语音
    /// <summary>
    /// Six slots, filled in index order by the six string reads after sound.
    /// </summary>
    public string[] actionVoice = new string[6];
    public int intervaTime;//间隔时间
    public int missTime;//说话时间
    /// <summary>
    /// Three slots, filled by the final three reads of Decode.
    /// </summary>
    public string[] chatTxt = new string[3];


		public NpcInteractionData()
		{

		}

		/// <summary>
		/// Returns ID as the key.
		/// </summary>
		public int Key()
		{
			return ID;
		}
		public void Decode (MemoryStream s)
		{

			byte[] bytes = new byte[1];
			byte[] shortbytes = new byte[2];
			byte[] intbytes = new byte[4];
			s.Read(intbytes,0,4);
			ID = System.BitConverter.ToInt32(intbytes,0);
			// offsetY is read right after ID and before any text, so the first 8 bytes of the
			// record are always these two integers.
			s.Read(intbytes,0,4);
			offsetY = System.BitConverter.ToInt32(intbytes,0);
			// A string is a signed 16-bit count of UTF-16 code units followed by count*2 bytes. A
			// 5-character sound name uses 2 + 10 = 12 bytes, and a count of 0 gives an empty
			// string.
			s.Read(shortbytes,0,2);
			short m_soundlen = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_soundbyte = new byte[m_soundlen*2];
			s.Read(m_soundbyte,0,m_soundlen*2);
			sound = System.Text.Encoding.GetEncoding("unicode").GetString(m_soundbyte);
			s.Read(shortbytes,0,2);
			short m_actionVoice = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_actionVoicebyte = new byte[m_actionVoice*2];
			s.Read(m_actionVoicebyte,0,m_actionVoice*2);
			actionVoice[0] = System.Text.Encoding.GetEncoding("unicode").GetString(m_actionVoicebyte);
			s.Read(shortbytes,0,2);
			short m_actionVoice1 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_actionVoicebyte1 = new byte[m_actionVoice1*2];
			s.Read(m_actionVoicebyte1,0,m_actionVoice1*2);
			actionVoice[1] = System.Text.Encoding.GetEncoding("unicode").GetString(m_actionVoicebyte1);
			s.Read(shortbytes,0,2);
			short m_actionVoice2 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_actionVoicebyte2 = new byte[m_actionVoice2*2];
			s.Read(m_actionVoicebyte2,0,m_actionVoice2*2);
			actionVoice[2] = System.Text.Encoding.GetEncoding("unicode").GetString(m_actionVoicebyte2);
			s.Read(shortbytes,0,2);
			short m_actionVoice3 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_actionVoicebyte3 = new byte[m_actionVoice3*2];
			s.Read(m_actionVoicebyte3,0,m_actionVoice3*2);
			actionVoice[3] = System.Text.Encoding.GetEncoding("unicode").GetString(m_actionVoicebyte3);
			s.Read(shortbytes,0,2);
			short m_actionVoice4 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_actionVoicebyte4 = new byte[m_actionVoice4*2];
			s.Read(m_actionVoicebyte4,0,m_actionVoice4*2);
			actionVoice[4] = System.Text.Encoding.GetEncoding("unicode").GetString(m_actionVoicebyte4);
			s.Read(shortbytes,0,2);
			short m_actionVoice5 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_actionVoicebyte5 = new byte[m_actionVoice5*2];
			s.Read(m_actionVoicebyte5,0,m_actionVoice5*2);
			actionVoice[5] = System.Text.Encoding.GetEncoding("unicode").GetString(m_actionVoicebyte5);
			// intervaTime and missTime sit between the two string groups, so they can be found
			// only after all six actionVoice strings have been read.
			s.Read(intbytes,0,4);
			intervaTime = System.BitConverter.ToInt32(intbytes,0);
			s.Read(intbytes,0,4);
			missTime = System.BitConverter.ToInt32(intbytes,0);
			// chatTxt[0] to chatTxt[2] close the record; the stream is left just past the last
			// byte of chatTxt[2].
			s.Read(shortbytes,0,2);
			short m_chatTxt = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_chatTxtbyte = new byte[m_chatTxt*2];
			s.Read(m_chatTxtbyte,0,m_chatTxt*2);
			chatTxt[0] = System.Text.Encoding.GetEncoding("unicode").GetString(m_chatTxtbyte);
			s.Read(shortbytes,0,2);
			short m_chatTxt1 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_chatTxtbyte1 = new byte[m_chatTxt1*2];
			s.Read(m_chatTxtbyte1,0,m_chatTxt1*2);
			chatTxt[1] = System.Text.Encoding.GetEncoding("unicode").GetString(m_chatTxtbyte1);
			s.Read(shortbytes,0,2);
			short m_chatTxt2 = System.BitConverter.ToInt16(shortbytes,0);
			byte [] m_chatTxtbyte2 = new byte[m_chatTxt2*2];
			s.Read(m_chatTxtbyte2,0,m_chatTxt2*2);
			chatTxt[2] = System.Text.Encoding.GetEncoding("unicode").GetString(m_chatTxtbyte2);
	
		}
	}
}
