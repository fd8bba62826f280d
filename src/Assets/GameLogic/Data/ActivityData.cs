/*
 * Reads one activity record from a binary stream into public fields, in one fixed sequence.
 * Integers are 4 bytes each, converted by BitConverter in the platform's byte order. Strings are a
 * 16-bit count of UTF-16 code units followed by that many units. Key gives back ID as the record's
 * key. Nothing in the stream names a field, so the order of reads in Decode is the whole layout,
 * and a record decodes correctly only if it was written in exactly that order.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
	/// <summary>
	/// Holds one table row on top of DataBase; the array fields are allocated at fixed lengths up
	/// front so Decode can write straight into indices 0 to 9.
	/// </summary>
	public class ActivityData : DataBase
    {
	    public int      ID;
        public int order;
        public string activitiTitle;
	    public string activityDescription;
	    public string detailDescription;
	    public string conditionDescription;
        public int      isPkg;
        public int      joinCon;
        public int      joinConParam;
        public int      completeCon;
	    /// <summary>
	    /// Ten slots, matching the ten target reads in Decode; a shorter array would make Decode
	    /// throw IndexOutOfRangeException, and a longer one would keep zeros in the extra slots.
	    /// </summary>
	    public int[]    target = new int [10];
	    public int[]    reward = new int [10];
	    /// <summary>
	    /// Starts as ten null references; Decode assigns every slot, so an empty string in the
	    /// stream ends up as "" rather than null.
	    /// </summary>
	    public string[] description = new string [10];
	    public string   beginTime;
	    public string   endTime;
        public int inFront;
        public string postTitle;
        public string postDesc;

        /// <summary>
        /// Returns ID unchanged, so two records with the same ID give the same key.
        /// </summary>
        public int Key()
        {
            return ID;
        }

        /// <summary>
        /// Reads one record starting at the stream's current position and leaves the position just
        /// past it, so repeated calls on one stream walk through consecutive records. With every
        /// string empty the record is 144 bytes: 27 integers of 4 bytes plus 18 two-byte length
        /// prefixes.
        /// </summary>
        public void Decode(MemoryStream s)
        {
            byte[] boolbuffer = new byte[1];
	        byte[] twobuffer = new byte[2];
            byte[] fourbuffer = new byte[4];

		    // All fixed-width fields reuse fourbuffer; each value is converted right after its
		    // Read, before the next Read overwrites the buffer.
		    s.Read (fourbuffer, 0, 4);
            ID = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            order = BitConverter.ToInt32(fourbuffer, 0);
		    // String layout is an Int16 count of UTF-16 code units, then count*2 bytes. A count of
		    // 3 reads 6 bytes and decodes 3 characters. A count of 0 allocates an empty array and
		    // yields an empty string. A negative count gives a negative array size and throws
		    // OverflowException.
		    s.Read(twobuffer, 0, 2);
            Int16 lenactivitiTitle = BitConverter.ToInt16(twobuffer, 0);
		    byte[] activitiTitleData = new byte[lenactivitiTitle*2];
            s.Read(activitiTitleData, 0, lenactivitiTitle*2);
		    // .NET maps the name "unicode" to little-endian UTF-16, which is why the byte count is
		    // twice the character count.
		    activitiTitle = Encoding.GetEncoding ("unicode").GetString (activitiTitleData);
		    s.Read(twobuffer, 0, 2);
            Int16 lenactivityDescription = BitConverter.ToInt16(twobuffer, 0);
		    byte[] activityDescriptionData = new byte[lenactivityDescription*2];
            s.Read(activityDescriptionData, 0, lenactivityDescription*2);
		    activityDescription = Encoding.GetEncoding ("unicode").GetString (activityDescriptionData);
		    s.Read(twobuffer, 0, 2);
            Int16 lendetailDescription = BitConverter.ToInt16(twobuffer, 0);
		    byte[] detailDescriptionData = new byte[lendetailDescription*2];
            s.Read(detailDescriptionData, 0, lendetailDescription*2);
		    detailDescription = Encoding.GetEncoding ("unicode").GetString (detailDescriptionData);
            s.Read(twobuffer, 0, 2);
            Int16 lenconditionDescription = BitConverter.ToInt16(twobuffer, 0);
            byte[] conditionDescriptionData = new byte[lenconditionDescription*2];
            s.Read(conditionDescriptionData, 0, lenconditionDescription*2);
		    conditionDescription = Encoding.GetEncoding ("unicode").GetString (conditionDescriptionData);
		    s.Read (fourbuffer, 0, 4);
            isPkg = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            joinCon = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            joinConParam = BitConverter.ToInt32(fourbuffer, 0);
		    s.Read (fourbuffer, 0, 4);
            completeCon = BitConverter.ToInt32(fourbuffer, 0);
            // The ten target values form one contiguous 40-byte block, and the ten reward values
            // follow directly after it rather than alternating with it by index.
            s.Read(fourbuffer, 0, 4);
            target[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[4] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[5] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[6] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[7] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[8] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            target[9] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[0] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[1] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[2] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[3] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[4] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[5] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[6] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[7] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[8] = BitConverter.ToInt32(fourbuffer, 0);
            s.Read(fourbuffer, 0, 4);
            reward[9] = BitConverter.ToInt32(fourbuffer, 0);
            // Ten description strings follow, each with its own length prefix, so the position of
            // every later field depends on the lengths read here.
            s.Read(twobuffer, 0, 2);
            Int16 lendescription0 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description0Data = new byte[lendescription0*2];
            s.Read(description0Data, 0, lendescription0*2);
            description[0] = Encoding.GetEncoding ("unicode").GetString (description0Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription1 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description1Data = new byte[lendescription1*2];
            s.Read(description1Data, 0, lendescription1*2);
            description[1] = Encoding.GetEncoding ("unicode").GetString (description1Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription2 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description2Data = new byte[lendescription2*2];
            s.Read(description2Data, 0, lendescription2*2);
            description[2] = Encoding.GetEncoding ("unicode").GetString (description2Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription3 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description3Data = new byte[lendescription3*2];
            s.Read(description3Data, 0, lendescription3*2);
            description[3] = Encoding.GetEncoding ("unicode").GetString (description3Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription4 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description4Data = new byte[lendescription4*2];
            s.Read(description4Data, 0, lendescription4*2);
            description[4] = Encoding.GetEncoding ("unicode").GetString (description4Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription5 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description5Data = new byte[lendescription5*2];
            s.Read(description5Data, 0, lendescription5*2);
            description[5] = Encoding.GetEncoding ("unicode").GetString (description5Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription6 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description6Data = new byte[lendescription6*2];
            s.Read(description6Data, 0, lendescription6*2);
            description[6] = Encoding.GetEncoding ("unicode").GetString (description6Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription7 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description7Data = new byte[lendescription7*2];
            s.Read(description7Data, 0, lendescription7*2);
            description[7] = Encoding.GetEncoding ("unicode").GetString (description7Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription8 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description8Data = new byte[lendescription8*2];
            s.Read(description8Data, 0, lendescription8*2);
            description[8] = Encoding.GetEncoding ("unicode").GetString (description8Data);
            s.Read(twobuffer, 0, 2);
            Int16 lendescription9 = BitConverter.ToInt16(twobuffer, 0);
		    byte[] description9Data = new byte[lendescription9*2];
            s.Read(description9Data, 0, lendescription9*2);
            description[9] = Encoding.GetEncoding ("unicode").GetString (description9Data);
		    // beginTime and endTime are kept as raw text; Decode does not parse them into dates.
		    s.Read(twobuffer, 0, 2);
            Int16 lenbeginTime = BitConverter.ToInt16(twobuffer, 0);
		    byte[] beginTimeData = new byte[lenbeginTime*2];
            s.Read(beginTimeData, 0, lenbeginTime*2);
		    beginTime = Encoding.GetEncoding ("unicode").GetString (beginTimeData);
		    s.Read(twobuffer, 0, 2);
            Int16 lenendTime = BitConverter.ToInt16(twobuffer, 0);
		    byte[] endTimeData = new byte[lenendTime*2];
            s.Read(endTimeData, 0, lenendTime*2);
		    endTime = Encoding.GetEncoding ("unicode").GetString (endTimeData);
            // inFront is the only fixed-width field after the description block, sitting between
            // the time strings and the post strings.
            s.Read(fourbuffer, 0, 4);
            inFront = BitConverter.ToInt32(fourbuffer, 0);
            // postTitle and postDesc are the last two fields; the stream position after postDesc
            // is where the next read begins.
            s.Read(twobuffer, 0, 2);
            Int16 lenpostTitle = BitConverter.ToInt16(twobuffer, 0);
            byte[] postTitleData = new byte[lenpostTitle * 2];
            s.Read(postTitleData, 0, lenpostTitle * 2);
            postTitle = Encoding.GetEncoding("unicode").GetString(postTitleData);
            s.Read(twobuffer, 0, 2);
            Int16 lenpostDesc = BitConverter.ToInt16(twobuffer, 0);
            byte[] postDescData = new byte[lenpostDesc * 2];
            s.Read(postDescData, 0, lenpostDesc * 2);
            postDesc = Encoding.GetEncoding("unicode").GetString(postDescData);
        }
	}

}
