/*
 * Builds one MapMainlandData from a binary record: Decode pulls every field from a MemoryStream in
 * a single fixed sequence, and Key then returns the ID that Decode stored. A record holds an int
 * ID, three length-prefixed UTF-16 strings and two more ints. After those come 206 and 36 ints,
 * written straight into the arrays that the field initializers allocate. The bytes carry no field
 * tags or separators, so the read order, the field types and both array lengths here must match
 * the producer of the data exactly, and one misplaced read shifts every later field.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// Until Decode runs, an instance holds ID 0, null strings and two zero-filled arrays already
    /// at full length, because the arrays come from the field initializers rather than from the
    /// data.
    /// </summary>
    public class MapMainlandData : Assets.Core.DataManager.DataBase {
        /// <summary>
        /// ID comes from the first four bytes of the record, before any string, so its offset is 0
        /// whatever the string lengths are.
        /// </summary>
        public int		ID;	///<summary>大地图层级id^</summary>
        /// <summary>
        /// name is the first string and starts at offset 4; its two-byte prefix is the first value
        /// whose size cannot be known before reading it.
        /// </summary>
        public string		name;	///<summary>名字^</summary>
        public string		prefab;	///<summary>对应Prefab资源包名^</summary>
        public string		unlockDesc;	///<summary>解开此地图的规则描述^</summary>
        /// <summary>
        /// Stored as the raw int from the record; Decode does no lookup or range check, so a value
        /// that matches no other record is kept as it is.
        /// </summary>
        public int		unlockMainland;	///<summary>解开此地图需要完成的地图层级^m_MapMainlandData_iIndex</summary>
        /// <summary>
        /// Read right after unlockMainland and just before level[0], so these two ints sit between
        /// the variable-length strings and the array blocks.
        /// </summary>
        public int		unlockLevel;	///<summary>解开此地图需要完成的前置关卡^m_MapLevelData_iIndex</summary>
        /// <summary>
        /// The length 206 is the number of ints Decode reads into this array, and Decode writes
        /// each index 0 through 205 in order. A shorter array would throw IndexOutOfRangeException
        /// at the first missing index. A longer one would keep zeros in its extra slots while the
        /// stream still advances by exactly 824 bytes.
        /// </summary>
        public int[]		level = new int[206];	///<summary>关卡组^m_MapLevelData</summary>
        /// <summary>
        /// Decode writes each of the 36 slots, index 0 through 35, and these 144 bytes close the
        /// record; nothing is read after fog[35].
        /// </summary>
        public int[]		fog = new int[36];	///<summary>迷雾组^m_MapFogData_iIndex</summary>


        /// <summary>
        /// Returns the ID that Decode read from the first four bytes; an instance that has not been
        /// decoded returns 0, the same as every other undecoded instance.
        /// </summary>
        public int Key()
                {
                    return ID;
                }

        /// <summary>
        /// Reads one whole record from the stream's current position and leaves the position just
        /// past it, so records laid end to end can be read with one call each on the same stream.
        /// Worked size: a 2-character name, a 5-character prefab and an empty unlockDesc give 4 +
        /// (2+4) + (2+10) + (2+0) + 4 + 4 + 206*4 + 36*4 = 1000 bytes. The fixed part is always 986
        /// bytes, plus two bytes per string character.
        /// </summary>
        public void Decode(System.IO.MemoryStream s)
        		{
                    byte[] sa = new byte[1];
       				// sh receives each two-byte string length and bt each four-byte int. Both
       				// buffers are reused for every field, so each BitConverter call must come
       				// directly after the Read that filled its buffer, before the next Read
       				// overwrites it.
       				byte[] sh = new byte[2];
        			byte[] bt = new byte[4];
        			// BitConverter reads bytes in the platform's native order, so the data must be
        			// written in that order too; on a little-endian device the bytes 01 00 00 00
        			// give ID = 1.
        			s.Read(bt, 0, 4);
        			ID = BitConverter.ToInt32(bt, 0);
        			s.Read(sh, 0, 2);
        			// The prefix counts UTF-16 code units, not bytes, hence the doubling: a prefix
        			// of 4 reads 8 bytes. A prefix of 0 allocates an empty buffer, reads nothing
        			// and yields an empty string rather than null.
        			Int16 len_name = BitConverter.ToInt16(sh, 0);
        			byte[] str_name = new byte[len_name * 2];
        			s.Read(str_name, 0, (int)len_name * 2);
        			// In .NET the encoding name "unicode" selects UTF-16 little-endian, which
        			// matches the two bytes per character read above; GetString converts the whole
        			// buffer, so every byte inside the counted length becomes part of the string.
        			name = System.Text.Encoding.GetEncoding("unicode").GetString(str_name);
        			// The same two-byte sh buffer is refilled here, which is why len_name was
        			// copied into its own variable before this Read.
        			s.Read(sh, 0, 2);
        			// prefab uses the same prefix-then-characters layout and starts right after
        			// name's last byte, so its offset moves with the length of name: in the
        			// 1000-byte example its prefix sits at offset 10.
        			Int16 len_prefab = BitConverter.ToInt16(sh, 0);
        			// len_prefab is an Int16, so before doubling it is at most 32767, which caps
        			// the buffer at 65534 bytes.
        			byte[] str_prefab = new byte[len_prefab * 2];
        			s.Read(str_prefab, 0, (int)len_prefab * 2);
        			prefab = System.Text.Encoding.GetEncoding("unicode").GetString(str_prefab);
        			s.Read(sh, 0, 2);
        			// unlockDesc closes the variable-length section; in the example its prefix
        			// sits at offset 22 and holds 0, so the next int starts at offset 24.
        			Int16 len_unlockDesc = BitConverter.ToInt16(sh, 0);
        			byte[] str_unlockDesc = new byte[len_unlockDesc * 2];
        			s.Read(str_unlockDesc, 0, (int)len_unlockDesc * 2);
        			unlockDesc = System.Text.Encoding.GetEncoding("unicode").GetString(str_unlockDesc);
        			// From here to the end every field is a four-byte int with no padding, so each
        			// later offset is a fixed step from where the strings ended; in the example
        			// unlockMainland fills offsets 24 to 27.
        			s.Read(bt, 0, 4);
        			unlockMainland = BitConverter.ToInt32(bt, 0);
        			s.Read(bt, 0, 4);
        			unlockLevel = BitConverter.ToInt32(bt, 0);
        			// The 206 level entries are read in index order with one four-byte Read each;
        			// in the example record level[k] starts at offset 32 + 4k, so level[0] is at
        			// 32.
        			s.Read(bt, 0, 4);
        			level[0]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[1]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[2]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[3]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[4]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[5]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[6]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[7]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[8]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[9]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[10]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[11]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[12]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[13]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[14]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[15]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[16]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[17]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[18]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[19]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[20]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[21]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[22]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[23]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[24]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[25]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[26]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[27]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[28]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[29]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[30]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[31]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[32]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[33]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[34]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[35]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[36]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[37]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[38]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[39]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[40]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[41]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[42]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[43]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[44]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[45]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[46]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[47]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[48]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[49]= BitConverter.ToInt32(bt, 0);	
        			// Trace point: level[50] begins at 32 + 50*4 = 232 in the example record.
        			s.Read(bt, 0, 4);
        			level[50]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[51]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[52]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[53]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[54]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[55]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[56]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[57]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[58]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[59]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[60]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[61]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[62]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[63]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[64]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[65]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[66]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[67]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[68]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[69]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[70]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[71]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[72]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[73]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[74]= BitConverter.ToInt32(bt, 0);	
        			// level[75] begins at 32 + 300 = 332 in the example.
        			s.Read(bt, 0, 4);
        			level[75]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[76]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[77]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[78]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[79]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[80]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[81]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[82]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[83]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[84]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[85]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[86]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[87]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[88]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[89]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[90]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[91]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[92]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[93]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[94]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[95]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[96]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[97]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[98]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[99]= BitConverter.ToInt32(bt, 0);	
        			// level[100] begins at 32 + 400 = 432 in the example; each value is still read
        			// into bt and copied out before the next Read.
        			s.Read(bt, 0, 4);
        			level[100]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[101]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[102]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[103]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[104]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[105]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[106]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[107]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[108]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[109]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[110]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[111]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[112]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[113]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[114]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[115]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[116]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[117]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[118]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[119]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[120]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[121]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[122]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[123]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[124]= BitConverter.ToInt32(bt, 0);	
        			// level[125] begins at 32 + 500 = 532 in the example record.
        			s.Read(bt, 0, 4);
        			level[125]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[126]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[127]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[128]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[129]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[130]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[131]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[132]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[133]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[134]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[135]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[136]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[137]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[138]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[139]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[140]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[141]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[142]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[143]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[144]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[145]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[146]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[147]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[148]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[149]= BitConverter.ToInt32(bt, 0);	
        			// level[150] begins at 32 + 600 = 632 in the example record.
        			s.Read(bt, 0, 4);
        			level[150]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[151]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[152]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[153]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[154]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[155]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[156]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[157]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[158]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[159]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[160]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[161]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[162]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[163]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[164]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[165]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[166]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[167]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[168]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[169]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[170]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[171]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[172]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[173]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[174]= BitConverter.ToInt32(bt, 0);	
        			// level[175] begins at 32 + 700 = 732 in the example.
        			s.Read(bt, 0, 4);
        			level[175]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[176]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[177]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[178]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[179]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[180]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[181]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[182]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[183]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[184]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[185]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[186]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[187]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[188]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[189]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[190]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[191]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[192]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[193]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[194]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[195]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[196]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[197]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[198]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[199]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[200]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[201]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[202]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[203]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			level[204]= BitConverter.ToInt32(bt, 0);	
        			// Last level read: index 205 is the final slot of the 206-entry array and sits
        			// at 32 + 820 = 852 in the example, ending at byte 856.
        			s.Read(bt, 0, 4);
        			level[205]= BitConverter.ToInt32(bt, 0);	
        			// The fog block follows level[205] with no marker between them, so reading a
        			// different number of level entries would shift every fog value by four bytes
        			// per entry; in the example fog[0] starts at offset 856.
        			s.Read(bt, 0, 4);
        			fog[0]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[1]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[2]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[3]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[4]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[5]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[6]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[7]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[8]= BitConverter.ToInt32(bt, 0);	
        			// fog[9] begins at 856 + 36 = 892 in the example record.
        			s.Read(bt, 0, 4);
        			fog[9]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[10]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[11]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[12]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[13]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[14]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[15]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[16]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[17]= BitConverter.ToInt32(bt, 0);	
        			// fog[18] begins at 856 + 72 = 928 in the example record.
        			s.Read(bt, 0, 4);
        			fog[18]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[19]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[20]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[21]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[22]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[23]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[24]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[25]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[26]= BitConverter.ToInt32(bt, 0);	
        			// fog[27] begins at 856 + 108 = 964 in the example.
        			s.Read(bt, 0, 4);
        			fog[27]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[28]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[29]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[30]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[31]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[32]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[33]= BitConverter.ToInt32(bt, 0);	
        			s.Read(bt, 0, 4);
        			fog[34]= BitConverter.ToInt32(bt, 0);	
        			// Last read of the record: fog[35] begins at 856 + 140 = 996 in the example
        			// and ends at byte 1000, where the stream is left for whatever is read next.
        			s.Read(bt, 0, 4);
        			fog[35]= BitConverter.ToInt32(bt, 0);	
                }


    }
}
