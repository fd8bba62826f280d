/*
 * Decodes one constraint record: a 4-byte ID, then the job and race strings. Each string is UTF-16
 * and led by an Int16 character count, so both empty give a 8-byte record. Key returns ID.
 */
using UnityEngine;
using System.IO;
using System;

namespace Assets.GameLogic.Data
{
	public class ConstraintData : Assets.Core.DataManager.DataBase
	{
		public  int ID;
		public string job;
		public string race;
		public int Key()
		{return ID;}
		public void Decode(MemoryStream s)
		{
			byte[] pFlag = new byte[1];
			byte[] byte2 = new byte[2];
			byte[] byte4 = new byte[4];
			s.Read(byte4,0,4);
			ID = BitConverter.ToInt32(byte4,0);
			s.Read(byte2,0,2);
			Int16 jobLen = BitConverter.ToInt16(byte2,0);
			byte[] jobbyte1 =new byte[jobLen*2];
			s.Read(jobbyte1,0,jobLen*2);
			job = System.Text.Encoding.GetEncoding("unicode").GetString(jobbyte1);
			s.Read(byte2,0,2);
			Int16 raceLen = BitConverter.ToInt16(byte2,0);
			byte[] racebyte1 =new byte[raceLen*2];
			s.Read(racebyte1,0,raceLen*2);
			race = System.Text.Encoding.GetEncoding("unicode").GetString(racebyte1);
		}
		
	}
}
