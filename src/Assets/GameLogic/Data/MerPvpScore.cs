/*
 * Decodes one fixed-size record of four ints from a MemoryStream, in the order ID, type, value,
 * score, and Key returns the decoded ID.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.GameLogic.Data
{
    public class MerPvpScore : Assets.Core.DataManager.DataBase {
        public int		ID;	///<summary>^</summary>
        public int		type;	///<summary>特殊事件类型1：杀死特殊对象id=value,2：死亡,3：击杀总数,4:波数通过^</summary>
        public int		value;	///<summary>特殊事件计数^</summary>
        public int		score;	///<summary>积分^</summary>


        public int Key()
                {
                    return ID;
                }

        /// <summary>
        /// With no strings, every record is exactly 4*4 = 16 bytes, and each call advances the
        /// stream by that amount.
        /// </summary>
        public void Decode(System.IO.MemoryStream s)
        		{
                    byte[] sa = new byte[1];
       				byte[] sh = new byte[2];
        			byte[] bt = new byte[4];
        			s.Read(bt, 0, 4);
        			ID = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			type = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			value = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			score = BitConverter.ToInt32(bt, 0);
                }


    }
}
