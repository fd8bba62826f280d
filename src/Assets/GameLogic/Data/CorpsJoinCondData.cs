/*
 * Holds one fixed-size record of six 32-bit integers, an ID followed by five limitNum values,
 * which Decode fills from a stream; Key returns the decoded ID.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class CorpsJoinCondData : DataBase
	{
		public int ID; // ID
		public int[] limitNum = new int[5]; 
		
		public CorpsJoinCondData()
		{
		}
		
		public int Key()
		{
			return this.ID;
		}
		
		/// <summary>
		/// Reads 24 bytes through BitConverter in host byte order: the ID comes first, then
		/// limitNum[0] through limitNum[4] by position.
		/// </summary>
		public void Decode(MemoryStream s)
		{
			byte[] pByte4 = new byte[4];
			
			s.Read(pByte4, 0, 4);
			this.ID = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.limitNum[0] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.limitNum[1] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.limitNum[2] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.limitNum[3] = System.BitConverter.ToInt32(pByte4, 0);
			s.Read(pByte4, 0, 4);
			this.limitNum[4] = System.BitConverter.ToInt32(pByte4, 0);
		}
	}
}
