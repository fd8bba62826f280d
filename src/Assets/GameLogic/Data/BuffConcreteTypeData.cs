/*
 * Decodes one buff-type text record: a 4-byte ID followed by eight UTF-16 strings read in
 * declaration order, from name through tipimmune. Each string is led by an Int16 count of
 * characters and then twice that many bytes, so a record with every string empty is 20 bytes: 4
 * for ID plus eight 2-byte prefixes. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class BuffConcreteTypeData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public string name;
		public string presentation;
		public string actionWord;
		public string word;
		public string wordimmune;
		public string tip;
		public string tiprepeat;
		public string tipimmune;
		public int Key()
		{return ID;}
		public void Decode(MemoryStream s)
		{
			byte[] pFlag = new byte[1];
			byte[] byte2 = new byte[2];
			byte[] byte4 = new byte[4];
			s.Read(byte4,0,4);
			ID = BitConverter.ToInt32(byte4,0);
			// Every string block repeats one pattern: read the 2-byte count, allocate count*2
			// bytes, read them, and decode them as UTF-16. A prefix of 3 therefore consumes 6
			// bytes.
			s.Read(byte2,0,2);
			Int16 nameLen = BitConverter.ToInt16(byte2,0);
			byte[] namebyte1 =new byte[nameLen*2];
			s.Read(namebyte1,0,nameLen*2);
			name = System.Text.Encoding.GetEncoding("unicode").GetString(namebyte1);
			s.Read(byte2,0,2);
			Int16 presentationLen = BitConverter.ToInt16(byte2,0);
			byte[] presentationbyte1 =new byte[presentationLen*2];
			s.Read(presentationbyte1,0,presentationLen*2);
			presentation = System.Text.Encoding.GetEncoding("unicode").GetString(presentationbyte1);
			s.Read(byte2,0,2);
			Int16 actionWordLen = BitConverter.ToInt16(byte2,0);
			byte[] actionWordbyte1 =new byte[actionWordLen*2];
			s.Read(actionWordbyte1,0,actionWordLen*2);
			actionWord = System.Text.Encoding.GetEncoding("unicode").GetString(actionWordbyte1);
			s.Read(byte2,0,2);
			Int16 wordLen = BitConverter.ToInt16(byte2,0);
			byte[] wordbyte1 =new byte[wordLen*2];
			s.Read(wordbyte1,0,wordLen*2);
			word = System.Text.Encoding.GetEncoding("unicode").GetString(wordbyte1);
			s.Read(byte2,0,2);
			Int16 wordimmuneLen = BitConverter.ToInt16(byte2,0);
			byte[] wordimmunebyte1 =new byte[wordimmuneLen*2];
			s.Read(wordimmunebyte1,0,wordimmuneLen*2);
			wordimmune = System.Text.Encoding.GetEncoding("unicode").GetString(wordimmunebyte1);
			// The three tip strings come last in the stream, after the four display words.
			s.Read(byte2,0,2);
			Int16 tipLen = BitConverter.ToInt16(byte2,0);
			byte[] tipbyte1 =new byte[tipLen*2];
			s.Read(tipbyte1,0,tipLen*2);
			tip = System.Text.Encoding.GetEncoding("unicode").GetString(tipbyte1);
			s.Read(byte2,0,2);
			Int16 tiprepeatLen = BitConverter.ToInt16(byte2,0);
			byte[] tiprepeatbyte1 =new byte[tiprepeatLen*2];
			s.Read(tiprepeatbyte1,0,tiprepeatLen*2);
			tiprepeat = System.Text.Encoding.GetEncoding("unicode").GetString(tiprepeatbyte1);
			s.Read(byte2,0,2);
			Int16 tipimmuneLen = BitConverter.ToInt16(byte2,0);
			byte[] tipimmunebyte1 =new byte[tipimmuneLen*2];
			s.Read(tipimmunebyte1,0,tipimmuneLen*2);
			tipimmune = System.Text.Encoding.GetEncoding("unicode").GetString(tipimmunebyte1);
		}
		
	}
}
