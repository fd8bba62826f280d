/*
 * Fills one map level record from a binary stream, reading its fields in one fixed order: a 32-bit
 * ID, four length-prefixed UTF-16 strings, a long run of 32-bit integers, two more strings, then
 * interleaved mapLevel/diff pairs and five closing integers. The read order is the record layout
 * itself, so moving, adding or removing any read shifts every field after it. The array fields are
 * created at fixed sizes so that Decode can write into them by index, and Key exposes the ID read
 * first.
 */
using System;
using System.Text;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	public class MapLevelData : DataBase 
	{
		public int ID;
		public string name;
		public string desc;
		public string sceneName;
		public string spriteName;
		public int iconScale;
		public int offsetX;
		public int offsetY;
		public int type;
		public int subtype;
		public int actionpoint;
		public int coinCost;
		public int buildingResCost;
		public int productivity;
		public int ticketNum;
		public int ticketProb;
		public int belongBossTower;
		public int hardLevel;
		public int preLevel;
		/// <summary>
		/// Two slots, filled in index order by Decode. Making the array longer would not make
		/// Decode read more values.
		/// </summary>
		public int[] postLevel = new int[2];
		public int scoreMin;
		public int scoreMax;
		/// <summary>
		/// Five slots, each read as its own 4-byte integer. The monster, item and battle arrays
		/// below follow the same pattern.
		/// </summary>
		public int[] uncoverLevel = new int[5];
		public int fog;
		public int doodad;
		public int[] monster = new int[5];
		public int[] item = new int[5];
		public int[] battle = new int[5];
		public int coin;
		public int exp;
		public int merExp;
		public int itemID;
		public int itemNum;
		public int guardTime;
		public int occuProb;
		/// <summary>
		/// Two strings, each stored in the same length-prefixed UTF-16 form as name.
		/// </summary>
		public string[] condition = new string[2];
		/// <summary>
		/// The values of mapLevel and diff come from the stream interleaved as mapLevel[0],
		/// diff[0], mapLevel[1], diff[1], not one array after the other.
		/// </summary>
		public int[] mapLevel = new int[2];
		public int[] diff = new int[2];
		public int assistId;
		public int repeat;
		public int roundLimit;
		public int useSpot;
		public int timeLimit;
	
		public MapLevelData()
		{
		}
	
		/// <summary>
		/// Returns the ID that Decode reads first, so the value is only meaningful after decoding.
		/// </summary>
		public int Key() {
			return ID;
		}
	
		/// <summary>
		/// Reads from the stream's current position and leaves it just past this record. A record
		/// holds 57 integers (228 bytes) plus six strings, each with a 2-byte prefix. With a
		/// 3-character name and five empty strings, the record spans 228 + 12 + 6 = 246 bytes.
		/// </summary>
		public void Decode(MemoryStream s) {
			// Scratch buffers reused for every field. Each value is converted before the next Read
			// overwrites the buffer.
			byte[] u16 = new byte[2];
			byte[] u32 = new byte[4];
			
			s.Read(u32, 0, 4);
			ID = BitConverter.ToInt32(u32, 0);
			
			s.Read(u16, 0, 2);
			// The signed 16-bit prefix counts UTF-16 characters, not bytes. A prefix of 3 reads 6
			// bytes, and a prefix of 0 gives an empty string. A negative prefix makes the array
			// allocation throw.
			short nameLeth = BitConverter.ToInt16(u16, 0);
			byte[] bytesName = new byte[nameLeth * 2];
			s.Read(bytesName, 0, nameLeth * 2); 
			// "unicode" selects little-endian UTF-16 in .NET, which matches the two bytes per
			// character read above.
			name = Encoding.GetEncoding("unicode").GetString(bytesName);
			
			s.Read(u16, 0, 2);
			short descLeth = BitConverter.ToInt16(u16, 0);
			byte[] bytesDesc = new byte[descLeth * 2];
			s.Read(bytesDesc, 0, descLeth * 2); 
			desc = Encoding.GetEncoding("unicode").GetString(bytesDesc);
			
			s.Read(u16, 0, 2);
			short sceneNameLeth = BitConverter.ToInt16(u16, 0);
			byte[] bytesSceneName = new byte[sceneNameLeth * 2];
			s.Read(bytesSceneName, 0, sceneNameLeth * 2); 
			sceneName = Encoding.GetEncoding("unicode").GetString(bytesSceneName);
			
			s.Read(u16, 0, 2);
			short spriteNameLeth = BitConverter.ToInt16(u16, 0);
			byte[] bytesSpriteName = new byte[spriteNameLeth * 2];
			s.Read(bytesSpriteName, 0, spriteNameLeth * 2); 
			spriteName = Encoding.GetEncoding("unicode").GetString(bytesSpriteName);
			
			// From here on, each field is a 4-byte integer. BitConverter interprets the bytes in
			// the platform's byte order.
			s.Read(u32, 0, 4);
			iconScale = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			offsetX = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			offsetY = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			type = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			subtype = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			actionpoint = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			coinCost = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			buildingResCost = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			productivity = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			ticketNum = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			ticketProb = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			belongBossTower = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			hardLevel = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			preLevel = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			// Array elements are read one by one in index order, with no count stored in the
			// stream.
			postLevel[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			postLevel[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			scoreMin = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			scoreMax = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			uncoverLevel[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			uncoverLevel[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			uncoverLevel[2] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			uncoverLevel[3] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			uncoverLevel[4] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			fog = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			doodad = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			monster[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			monster[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			monster[2] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			monster[3] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			monster[4] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			item[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			item[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			item[2] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			item[3] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			item[4] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			battle[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			battle[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			battle[2] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			battle[3] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			battle[4] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			coin = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			exp = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			merExp = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			itemID = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			itemNum = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			guardTime = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			occuProb = BitConverter.ToInt32(u32, 0);
			
			// The two condition strings sit after the reward integers, in the same layout as the
			// name string.
			s.Read(u16, 0, 2);
			short 	conditionLeth = BitConverter.ToInt16(u16, 0);
			byte[] 	bytesCondition = new byte[	conditionLeth * 2];
			s.Read(	bytesCondition, 0, 	conditionLeth * 2); 
			condition[0] = Encoding.GetEncoding("unicode").GetString(	bytesCondition);
			
			s.Read(u16, 0, 2);
			short 	conditionLeth1 = BitConverter.ToInt16(u16, 0);
			byte[] 	bytesCondition1 = new byte[	conditionLeth1 * 2];
			s.Read(	bytesCondition1, 0, 	conditionLeth1 * 2); 
			condition[1] = Encoding.GetEncoding("unicode").GetString(	bytesCondition1);
			
			s.Read(u32, 0, 4);
			// This starts the interleaved pairs, so each diff value belongs to the mapLevel value
			// read just before it.
			mapLevel[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			diff[0] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			mapLevel[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			diff[1] = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			assistId = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			repeat = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			roundLimit = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			useSpot = BitConverter.ToInt32(u32, 0);
			
			s.Read(u32, 0, 4);
			// This is the last field of the record, so the stream is left at the byte after
			// timeLimit.
			timeLimit = BitConverter.ToInt32(u32, 0);
		}
	
	}
	
}
