/*
 * Client-side wire records, each a class of public fields whose Encode packs them into a shared
 * byte array via Protocol.TPackBuffer and whose Decode reads them back via Protocol.TUnpackBuffer
 * in exactly the same order. Variable-length parts go out as a short count, kept in its own field
 * beside the array, followed by that many elements. A record holding another hands it the shared
 * buffer, the current position and the remaining capacity, then advances its own buffer by the
 * size the nested call reports. RoleSyncData is the outermost aggregate; RolePvpData nests
 * PvpFormation and PvpFightData, GoodsPromotionCliData nests RewardItem, and CorpsBattleData
 * stands alone.
 */
namespace CProto
{
    /// <summary>
    /// Fixed-layout record of five 32-bit values with no count or length prefix; Encode and Decode
    /// both walk the fields in declaration order, so reordering either method alone shifts every
    /// later value read from the wire.
    /// </summary>
    public class MercenaryWorkData
    {

        public int m_nBuildId;
        public int m_nMerID;
        public int m_nRate;
        /// <summary>
        /// Held as uint but packed with PackInt after an int cast and restored with a uint cast; in
        /// C#'s default unchecked context the bits survive, so 3000000000 goes out as -1294967296
        /// and decodes back to 3000000000. m_uEndTime takes the same route.
        /// </summary>
        public uint m_uBeginTime;
        public uint m_uEndTime;

        /// <summary>
        /// Leaves every field at zero; encoding a fresh instance sends five zero ints.
        /// </summary>
        public MercenaryWorkData()
        {
        }

        /// <summary>
        /// buffersize is in-and-out: on entry it is the capacity given to TPackBuffer, on return it
        /// holds the size the pack buffer reports for this record. Parent records rely on that
        /// returned size to move past it.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            //m_nBuildId 
            //(int)m_nBuildId
            entryBuffer.PackInt((int)m_nBuildId);

            //m_nMerID 
            //(int)m_nMerID
            entryBuffer.PackInt((int)m_nMerID);

            //m_nRate 
            //(int)m_nRate
            entryBuffer.PackInt((int)m_nRate);

            //m_uBeginTime 
            //(int)m_uBeginTime
            entryBuffer.PackInt((int)m_uBeginTime);

            //m_uEndTime 
            //(int)m_uEndTime
            entryBuffer.PackInt((int)m_uEndTime);

            // Without this assignment the caller would still see the capacity it passed in and
            // would hand that, not the encoded size, to SetPointOffset.
            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Reads the five values in the order Encode wrote them, starting at startIndex with
        /// tailIndex as the end bound, and returns the size consumed so the caller can step past
        /// the record.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            // m_nBuildId
            m_nBuildId = entryBuffer.UnPackInt();

            // m_nMerID
            m_nMerID = entryBuffer.UnPackInt();

            // m_nRate
            m_nRate = entryBuffer.UnPackInt();

            // m_uBeginTime
            m_uBeginTime = (uint)entryBuffer.UnPackInt();

            // m_uEndTime
            m_uEndTime = (uint)entryBuffer.UnPackInt();


            // Parent decoders such as RoleSyncData pass this value to SetPointOffset before
            // reading their next field, so it must cover everything read here.
            int size = entryBuffer.GetSize();
            return size;
        }
    }

    //*******************************************************
    // Describe				:	GoodsPromotionCliData
    //*******************************************************
    public class GoodsPromotionCliData
    {

        //int
        //每个服务器不重复
        public int m_nPos;

        //int
        //1是礼包2是锻造3是活动
        public int m_nShowType;

        //int
        public int m_nPromationId;

        //TM_COUNT
        //秒计
        public uint m_uEndTime;

        //int
        //-1不是都现实在音游充值、无效ID、跳服务器充值-2跳到KK-3跳到zs-4跳到地球-5跳到地球（智能）-6跳到世界-7跳到世界（智能）-8极光-9 paypal
        public int m_nRechargeID;

        //int
        //1居中2居右3红钻
        public int m_nAlign;

        //int
        public int m_nDiscount;

        //int
        public int m_nLevel;

        //int
        //渠道要求
        public int m_nVipScore;

        //int
        //美元
        public int m_nWorth2;

        //价格原价
        public int m_nCostType;

        //限时间还有次数限制
        public int m_nLimitType;

        //通用
        public short m_szOriginPrice_arraylen;
        /// <summary>
        /// Packed as m_szOriginPrice_arraylen followed by the array through PackByteArray, and read
        /// back as exactly that many bytes; the count field is not derived from the array, so it
        /// must equal m_szOriginPrice.Length before encoding or the reader, which takes the count
        /// at its word, falls out of step with the writer.
        /// </summary>
        public byte[] m_szOriginPrice;

        //通用
        public short m_szRealPrice_arraylen;
        /// <summary>
        /// Same count-then-bytes layout as the original price, counted by m_szRealPrice_arraylen.
        /// </summary>
        public byte[] m_szRealPrice;

        //通用 网络 安 企鹅
        public short m_szItunesID_arraylen;
        /// <summary>
        /// Stored as raw bytes; no text encoding is applied by Encode or Decode, so any conversion
        /// to a string happens in the code that consumes the record.
        /// </summary>
        public byte[] m_szItunesID;

        //PAYPAL专用
        public short m_szGoogleID_arraylen;
        /// <summary>
        /// Count-then-bytes like its neighbours; packed after m_szItunesID and before m_szIcon.
        /// </summary>
        public byte[] m_szGoogleID;

        //通用弹框
        public short m_szIcon_arraylen;
        public byte[] m_szIcon;

        //通用弹框
        public short m_szDesc_arraylen;
        /// <summary>
        /// Last of the six byte arrays packed before the RewardItem list.
        /// </summary>
        public byte[] m_szDesc;

        //数组
        //通用
        public short m_szGives_arraylen;
        /// <summary>
        /// Unlike the byte arrays, each element is a RewardItem with its own Encode and Decode, so
        /// m_szGives_arraylen counts elements rather than bytes and the list's encoded size is the
        /// sum of what each element reports.
        /// </summary>
        public RewardItem[] m_szGives;

        //渠道要求
        public short m_szProductName_arraylen;
        /// <summary>
        /// Packed after the RewardItem list, so a reader reaches it only after every element of
        /// m_szGives has been decoded.
        /// </summary>
        public byte[] m_szProductName;

        //安企鹅专用
        public short m_szAlvenixID_arraylen;
        /// <summary>
        /// Last byte array in the layout; only m_nCommodityAcount follows it.
        /// </summary>
        public byte[] m_szAlvenixID;

        //int
        //在兑换英雄类界面上显示人数（充值次数-此人物）
        public int m_nCommodityAcount;


        /// <summary>
        /// All arrays start null; with every count at zero Encode never indexes m_szGives, but each
        /// byte array is still handed to PackByteArray.
        /// </summary>
        public GoodsPromotionCliData()
        {
        }



        /// <summary>
        /// Wire order: twelve 32-bit values from m_nPos to m_nLimitType, six count-prefixed byte
        /// arrays, the count-prefixed RewardItem list, two more byte arrays, then
        /// m_nCommodityAcount. Decode follows the same sequence, so a field added here must be
        /// added at the same point there.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            //m_nPos 
            //(int)m_nPos
            entryBuffer.PackInt((int)m_nPos);

            //m_nShowType 
            //(int)m_nShowType
            entryBuffer.PackInt((int)m_nShowType);

            //m_nPromationId 
            //(int)m_nPromationId
            entryBuffer.PackInt((int)m_nPromationId);

            //m_uEndTime 
            //(int)m_uEndTime
            entryBuffer.PackInt((int)m_uEndTime);

            //m_nRechargeID 
            //(int)m_nRechargeID
            entryBuffer.PackInt((int)m_nRechargeID);

            //m_nAlign 
            //(int)m_nAlign
            entryBuffer.PackInt((int)m_nAlign);

            //m_nDiscount 
            //(int)m_nDiscount
            entryBuffer.PackInt((int)m_nDiscount);

            //m_nLevel 
            //(int)m_nLevel
            entryBuffer.PackInt((int)m_nLevel);

            //m_nVipScore 
            //(int)m_nVipScore
            entryBuffer.PackInt((int)m_nVipScore);

            //m_nWorth2 
            //(int)m_nWorth2
            entryBuffer.PackInt((int)m_nWorth2);

            //m_nCostType 
            //(int)m_nCostType
            entryBuffer.PackInt((int)m_nCostType);

            //m_nLimitType 
            //(int)m_nLimitType
            entryBuffer.PackInt((int)m_nLimitType);

            //m_szOriginPrice_arraylen
            entryBuffer.PackShort((short)m_szOriginPrice_arraylen);

            //m_szOriginPrice
            entryBuffer.PackByteArray(
                ref m_szOriginPrice );


            //m_szRealPrice_arraylen
            entryBuffer.PackShort((short)m_szRealPrice_arraylen);

            //m_szRealPrice
            entryBuffer.PackByteArray(
                ref m_szRealPrice );


            //m_szItunesID_arraylen
            entryBuffer.PackShort((short)m_szItunesID_arraylen);

            //m_szItunesID
            entryBuffer.PackByteArray(
                ref m_szItunesID );


            //m_szGoogleID_arraylen
            entryBuffer.PackShort((short)m_szGoogleID_arraylen);

            //m_szGoogleID
            entryBuffer.PackByteArray(
                ref m_szGoogleID );


            //m_szIcon_arraylen
            entryBuffer.PackShort((short)m_szIcon_arraylen);

            //m_szIcon
            entryBuffer.PackByteArray(
                ref m_szIcon );


            //m_szDesc_arraylen
            entryBuffer.PackShort((short)m_szDesc_arraylen);

            //m_szDesc
            entryBuffer.PackByteArray(
                ref m_szDesc );


            //m_szGives_arraylen
            entryBuffer.PackShort((short)m_szGives_arraylen);

            //m_szGives
            //RewardItem
            for (int i = 0; i < m_szGives_arraylen; i++)             {
                 // The loop runs on m_szGives_arraylen, not m_szGives.Length, so the array must
                 // hold at least that many non-null elements; a count of zero skips the loop and
                 // never touches the array.
                 RewardItem _m_szGives = m_szGives[i];
                 // The element writes into the same buffer array at the outer buffer's current
                 // position rather than into a separate array.
                 int _position  = entryBuffer.GetCurrentPosition();
                 // Capacity left for the element: the caller's original buffersize minus what has
                 // been packed so far; with 512 given and 80 packed, the RewardItem gets 432.
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 // After the call _buffersize no longer holds capacity but the element's own
                 // encoded size.
                 _m_szGives.Encode(ref buffer, ref _buffersize, _position);
                 // Moves the outer pack buffer on by the element's size so the next element, or
                 // the count that follows the list, is packed after it and GetSize includes it.
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_szProductName_arraylen
            entryBuffer.PackShort((short)m_szProductName_arraylen);

            //m_szProductName
            entryBuffer.PackByteArray(
                ref m_szProductName );


            //m_szAlvenixID_arraylen
            entryBuffer.PackShort((short)m_szAlvenixID_arraylen);

            //m_szAlvenixID
            entryBuffer.PackByteArray(
                ref m_szAlvenixID );


            //m_nCommodityAcount 
            //(int)m_nCommodityAcount
            entryBuffer.PackInt((int)m_nCommodityAcount);

            // Reports the whole record's size, nested RewardItems included, back through the ref
            // parameter.
            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Reads fields in the same order Encode writes them, rebuilding each array from the count
        /// that precedes it; tailIndex bounds this record and is handed unchanged to nested
        /// RewardItem decoders.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            // m_nPos
            m_nPos = entryBuffer.UnPackInt();
            // m_nShowType
            m_nShowType = entryBuffer.UnPackInt();
            // m_nPromationId
            m_nPromationId = entryBuffer.UnPackInt();
            // m_uEndTime
            m_uEndTime = (uint)entryBuffer.UnPackInt();
            // m_nRechargeID
            m_nRechargeID = entryBuffer.UnPackInt();
            // m_nAlign
            m_nAlign = entryBuffer.UnPackInt();
            // m_nDiscount
            m_nDiscount = entryBuffer.UnPackInt();
            // m_nLevel
            m_nLevel = entryBuffer.UnPackInt();
            // m_nVipScore
            m_nVipScore = entryBuffer.UnPackInt();
            // m_nWorth2
            m_nWorth2 = entryBuffer.UnPackInt();
            // m_nCostType
            m_nCostType = entryBuffer.UnPackInt();
            // m_nLimitType
            m_nLimitType = entryBuffer.UnPackInt();
            // m_szOriginPrice
            m_szOriginPrice_arraylen = (short)entryBuffer.UnPackShort();
            // The count is a short straight from the wire; if it is negative, creating the array
            // throws OverflowException before any bytes are read.
            m_szOriginPrice = new byte[(int)m_szOriginPrice_arraylen];
            // The field ends up holding the array UnPackByteArray returns for that count.
            m_szOriginPrice
                  = entryBuffer.UnPackByteArray(m_szOriginPrice_arraylen);

            // m_szRealPrice
            m_szRealPrice_arraylen = (short)entryBuffer.UnPackShort();
            m_szRealPrice = new byte[(int)m_szRealPrice_arraylen];
            m_szRealPrice
                  = entryBuffer.UnPackByteArray(m_szRealPrice_arraylen);

            // m_szItunesID
            m_szItunesID_arraylen = (short)entryBuffer.UnPackShort();
            // Each byte array repeats the same pair of steps: read the short count, then read that
            // many bytes.
            m_szItunesID = new byte[(int)m_szItunesID_arraylen];
            m_szItunesID
                  = entryBuffer.UnPackByteArray(m_szItunesID_arraylen);

            // m_szGoogleID
            m_szGoogleID_arraylen = (short)entryBuffer.UnPackShort();
            m_szGoogleID = new byte[(int)m_szGoogleID_arraylen];
            m_szGoogleID
                  = entryBuffer.UnPackByteArray(m_szGoogleID_arraylen);

            // m_szIcon
            m_szIcon_arraylen = (short)entryBuffer.UnPackShort();
            m_szIcon = new byte[(int)m_szIcon_arraylen];
            m_szIcon
                  = entryBuffer.UnPackByteArray(m_szIcon_arraylen);

            // m_szDesc
            m_szDesc_arraylen = (short)entryBuffer.UnPackShort();
            m_szDesc = new byte[(int)m_szDesc_arraylen];
            m_szDesc
                  = entryBuffer.UnPackByteArray(m_szDesc_arraylen);

            // m_szGives
            m_szGives_arraylen = (short)entryBuffer.UnPackShort();
            // Sized from the decoded count before any element is read; a zero count leaves an
            // empty array and skips the loop.
            m_szGives = new RewardItem[(int)m_szGives_arraylen];
            for (int i = 0; i < m_szGives_arraylen; i++)             {
                // Each element starts wherever the outer unpack buffer currently stands, which is
                // right after the previous element.
                int _position = entryBuffer.GetCurrentPosition();
                RewardItem _m_szGives
                = new RewardItem();
                // tailIndex is passed unchanged, so each element gets the end bound of the
                // enclosing data, not one of its own.
                int _bufferSize = _m_szGives.Decode(ref buffer, _position, tailIndex);
                // Advances the outer buffer by what the element consumed; the next element, and
                // the m_szProductName count after the loop, are read only after this step.
                entryBuffer.SetPointOffset(_bufferSize);
                 // The slot is filled only after the element has been fully decoded.
                 m_szGives[i] =_m_szGives;
            }
            // m_szProductName
            m_szProductName_arraylen = (short)entryBuffer.UnPackShort();
            // Same count-then-bytes read as the arrays before the RewardItem list.
            m_szProductName = new byte[(int)m_szProductName_arraylen];
            m_szProductName
                  = entryBuffer.UnPackByteArray(m_szProductName_arraylen);

            // m_szAlvenixID
            m_szAlvenixID_arraylen = (short)entryBuffer.UnPackShort();
            m_szAlvenixID = new byte[(int)m_szAlvenixID_arraylen];
            m_szAlvenixID
                  = entryBuffer.UnPackByteArray(m_szAlvenixID_arraylen);

            // m_nCommodityAcount
            m_nCommodityAcount = entryBuffer.UnPackInt();

            // Covers all fields including nested RewardItems; RoleSyncData hands this value to
            // SetPointOffset for each promotion it decodes.
            int size = entryBuffer.GetSize();
            return size;
        }
    }

    /// <summary>
    /// Alchemy state: two ints, a count-prefixed int list of formula ids, and one trailing int. Its
    /// encoded size varies with the list length, which is why parents take the size Encode and
    /// Decode report.
    /// </summary>
    public class AlchemyData
    {
        // int 炼金台等级
        public int m_nLV;

        // int 可以配置药草格子数
        public int m_nGridNum;

        /// <summary>
        /// Element count for m_nFormula, packed ahead of the list; Encode trusts it rather than
        /// m_nFormula.Length.
        /// </summary>
        public short m_nFormula_arraylen;
        public int[] m_nFormula;	// int 配方id

        /// <summary>
        /// Packed after the list, so its position on the wire depends on how many formula ids
        /// precede it.
        /// </summary>
        public int m_nFormulaAdded;	// int 新解锁配方id


        public AlchemyData()
        {
        }

        /// <summary>
        /// With m_nFormula_arraylen of 3 this makes two PackInt calls, one PackShort, three PackInt
        /// calls for the ids and one final PackInt: six ints and a short in all.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer entryBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            entryBuffer.PackInt((int)m_nLV);
            entryBuffer.PackInt((int)m_nGridNum);
            // Packed without a cast because the field is already a short.
            entryBuffer.PackShort(m_nFormula_arraylen);
            // If the count exceeds m_nFormula.Length the indexing throws IndexOutOfRangeException
            // part-way through packing.
            for (int i = 0; i < m_nFormula_arraylen; ++i)
            {
                entryBuffer.PackInt((int)m_nFormula[i]);
            }
            entryBuffer.PackInt((int)m_nFormulaAdded);

            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Mirrors Encode: level, grid count, formula count, that many ids, then the newly added
        /// id; returns the size consumed.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer entryBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nLV = entryBuffer.UnPackInt();
            m_nGridNum = entryBuffer.UnPackInt();
            m_nFormula_arraylen = entryBuffer.UnPackShort();
            // A negative count throws OverflowException here; zero gives an empty array and the
            // loop below does nothing.
            m_nFormula = new int[m_nFormula_arraylen];
            for (int i = 0; i < m_nFormula_arraylen; ++i)
            {
                m_nFormula[i] = entryBuffer.UnPackInt();
            }
            // Read only after the full list, matching where Encode put it.
            m_nFormulaAdded = entryBuffer.UnPackInt();

            // Returned so RoleSyncData can step past the variable-length record.
            int size = entryBuffer.GetSize();
            return size;
        }
    }

	// 消费信息
    public class ConsumeData
    {
        public int m_nVipLV;		// Vip等级信息
        public int m_nVipExp;		// Vip经验信息
        public int m_nCashConsume;	// 钻石消耗信息
        public int m_nCrystalConsume;	// 水晶消耗信息

        public ConsumeData()
        {
        }

        /// <summary>
        /// Four ints packed in declaration order, with no count or nested record, so the encoded
        /// layout is fixed.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer entryBuffer = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            entryBuffer.PackInt(m_nVipLV);
            entryBuffer.PackInt(m_nVipExp);
            entryBuffer.PackInt(m_nCashConsume);
            entryBuffer.PackInt(m_nCrystalConsume);

            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Reads the four ints back in the same order; swapping any two lines here or in Encode
        /// silently swaps the values.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer entryBuffer = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            m_nVipLV = entryBuffer.UnPackInt();
            m_nVipExp = entryBuffer.UnPackInt();
            m_nCashConsume = entryBuffer.UnPackInt();
            m_nCrystalConsume = entryBuffer.UnPackInt();

            // RoleSyncData uses this size to advance before decoding m_stPvpData.
            int size = entryBuffer.GetSize();
            return size;
        }
    }

    //*******************************************************
    // Describe				:	RoleSyncData
    //*******************************************************
    public class RoleSyncData
    {

        //RoleBase
        //玩家基础数据
        public CProto.RoleBase m_stBaseData;

        //int
        //背包容量
        public int m_nBagSize;

        //byte
        //是否显示第一次战斗
        public byte m_bFirstBattleShowed;

        //数组
        public short m_stItemList_arraylen;
        /// <summary>
        /// Item elements are nested records; m_stItemList_arraylen counts them and is packed just
        /// before the first one.
        /// </summary>
        public CProto.Item[] m_stItemList;

        //数组
        public short m_listMers_arraylen;
        public CProto.MercenarySyncData[] m_listMers;

        //数组
        public short m_dailyLimitList_arraylen;
        /// <summary>
        /// Plain int list: each element is packed directly with PackInt rather than through a
        /// nested Encode.
        /// </summary>
        public int[] m_dailyLimitList;


        //CampSyncData
        //阵营系统的数量记录
        public CProto.CampSyncData m_stCamp;

        //QuestSyncData
        //任务系统的任务记录
        public CProto.QuestSyncData m_stQuest;

        //SignInSyncData
        //签到系统的结果记录
        public CProto.SignInSyncData m_stSignIn;

        //RandShopSyncData
        //随机商店的记录
        public CProto.RandShopSyncData m_stRandShop;

        //数组
        public short m_nplotAvailList_arraylen;
        /// <summary>
        /// Nested plotToCliData records, encoded and decoded one after another after their count.
        /// </summary>
        public CProto.plotToCliData[] m_nplotAvailList;

        //int
        public short m_nPlotFinished_arraylen;
        /// <summary>
        /// Int list packed directly, like m_dailyLimitList.
        /// </summary>
        public int[] m_nPlotFinished;

        //TravellerBarSyncData
        public CProto.TravellerBarSyncData m_stTravellerBar;

        //byte
        public byte m_uHasNewMail;

        //GuideSyncData
        public CProto.GuideSyncData m_stGuideData;

        //ArenaSyncData
        //竞技场信息
        public CProto.ArenaSyncData m_stArenaData;

        //BattleFieldSyncData
        //主界面战场入口信息
        public CProto.BattleFieldSyncData m_stBattleFieldData;

        //数组
        //转生相关信息
        public short m_ballDataList_arraylen;
        public CProto.BallInfo[] m_ballDataList;

        //数组
        public short m_MerWorkData_arraylen;
        /// <summary>
        /// Holds MercenaryWorkData records, each of fixed layout, so only the count varies this
        /// list's size.
        /// </summary>
        public CProto.MercenaryWorkData[] m_MerWorkData;

        //数组
        //记录已经显示过的促销广告
        public short m_bPromptFinish_arraylen;
        public int[] m_bPromptFinish;

        //数组
        public short m_bPromotionShow_arraylen;
        /// <summary>
        /// Each GoodsPromotionCliData itself nests a RewardItem list, so capacity and size pass
        /// through two levels of nesting for this field.
        /// </summary>
        public CProto.GoodsPromotionCliData[] m_bPromotionShow;

        //数组
        public short m_rgFunctionState_arraylen;
        /// <summary>
        /// Unlike the other arrays here, packed in one PackByteArray call after its count instead
        /// of element by element.
        /// </summary>
        public byte[] m_rgFunctionState;

        //InvasionDefSetting
        public CProto.InvasionDefSetting m_stInvasionDefSetting;

        //数组
        public short m_stInvFightRec_arraylen;
        public CProto.InvFightRec[] m_stInvFightRec;

        //AlchemyData
        public CProto.AlchemyData m_stAlchemyInfo;		// 炼金信息

        //ConsumeData
        public CProto.ConsumeData m_stConsumeInfo;		// 玩家消耗信息

        //RolePvpData
        public CProto.RolePvpData m_stPvpData;


        /// <summary>
        /// Leaves every nested record and array null; Encode calls Encode on each nested record
        /// without a null check, so all must be assigned first, while Decode assigns them itself.
        /// </summary>
        public RoleSyncData()
        {
        }



        /// <summary>
        /// Packs the role snapshot field by field: scalars with PackInt or PackByte, lists as a
        /// short count then the elements, and each nested record through its own Encode at the
        /// current position. The sequence here defines the wire layout and must stay identical to
        /// Decode's.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            //m_stBaseData 
            {
            	// Position where the nested record begins, taken from the outer buffer after
            	// everything packed so far; for this first field nothing has been packed yet.
            	int _position  = entryBuffer.GetCurrentPosition();
            	// Remaining capacity, computed from the buffersize passed in, which Encode does
            	// not change until its last line; given 4096 with 100 already packed, a nested
            	// record would get 3996.
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	// RoleBase writes into the same buffer and replaces _buffersize with its own
            	// encoded size.
            	m_stBaseData.Encode(ref buffer, ref _buffersize, _position);
            	// Advances this buffer past RoleBase so m_nBagSize is packed after it and the
            	// final GetSize counts it.
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_nBagSize 
            //(int)m_nBagSize
            entryBuffer.PackInt((int)m_nBagSize);

            //m_bFirstBattleShowed 
            //(byte)m_bFirstBattleShowed
            entryBuffer.PackByte((byte)m_bFirstBattleShowed);

            //m_stItemList_arraylen
            entryBuffer.PackShort((short)m_stItemList_arraylen);

            //m_stItemList
            //Item
            for (int i = 0; i < m_stItemList_arraylen; i++)             {
                 // Loop bound is the stored count; m_stItemList must hold at least that many
                 // non-null Items.
                 Item _m_stItemList = m_stItemList[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_stItemList.Encode(ref buffer, ref _buffersize, _position);
                 // Each item advances the outer buffer before the next item's capacity is
                 // computed, so the capacity shrinks as the list is packed.
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_listMers_arraylen
            entryBuffer.PackShort((short)m_listMers_arraylen);

            //m_listMers
            //MercenarySyncData
            for (int i = 0; i < m_listMers_arraylen; i++)             {
                 MercenarySyncData _m_listMers = m_listMers[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_listMers.Encode(ref buffer, ref _buffersize, _position);
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_dailyLimitList_arraylen
            entryBuffer.PackShort((short)m_dailyLimitList_arraylen);

            //m_dailyLimitList
            //int
            for (int i = 0; i < m_dailyLimitList_arraylen; i++)             {
                // Ints go straight into the outer buffer, so no offset adjustment is needed after
                // them.
                entryBuffer.PackInt(m_dailyLimitList[i]);
            }
            //m_stCamp 
            {
            	// Same nested pattern as m_stBaseData: position, remaining capacity, nested
            	// Encode, then advance.
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	// m_stCamp, and likewise m_stQuest, m_stSignIn and m_stRandShop below, must be
            	// non-null or this call throws NullReferenceException.
            	m_stCamp.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stQuest 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stQuest.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stSignIn 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stSignIn.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stRandShop 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stRandShop.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_nplotAvailList_arraylen
            entryBuffer.PackShort((short)m_nplotAvailList_arraylen);

            //m_nplotAvailList
            //plotToCliData
            for (int i = 0; i < m_nplotAvailList_arraylen; i++)             {
                 plotToCliData _m_nplotAvailList = m_nplotAvailList[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_nplotAvailList.Encode(ref buffer, ref _buffersize, _position);
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_nPlotFinished_arraylen
            entryBuffer.PackShort((short)m_nPlotFinished_arraylen);

            //m_nPlotFinished
            //int
            for (int i = 0; i < m_nPlotFinished_arraylen; i++)             {
                // Each m_nPlotFinished entry is a single PackInt; the count was packed just above.
                entryBuffer.PackInt(m_nPlotFinished[i]);
            }
            //m_stTravellerBar 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	// TravellerBarSyncData is packed between the plot lists and the m_uHasNewMail
            	// byte.
            	m_stTravellerBar.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_uHasNewMail 
            //(byte)m_uHasNewMail
            entryBuffer.PackByte((byte)m_uHasNewMail);

            //m_stGuideData 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stGuideData.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stArenaData 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stArenaData.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stBattleFieldData 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stBattleFieldData.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_ballDataList_arraylen
            entryBuffer.PackShort((short)m_ballDataList_arraylen);

            //m_ballDataList
            //BallInfo
            for (int i = 0; i < m_ballDataList_arraylen; i++)             {
                 // BallInfo elements follow the same per-element nested pattern as the item list.
                 BallInfo _m_ballDataList = m_ballDataList[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_ballDataList.Encode(ref buffer, ref _buffersize, _position);
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_MerWorkData_arraylen
            entryBuffer.PackShort((short)m_MerWorkData_arraylen);

            //m_MerWorkData
            //MercenaryWorkData
            for (int i = 0; i < m_MerWorkData_arraylen; i++)             {
                 // MercenaryWorkData.Encode writes the same five ints for every element, but the
                 // size still comes back through _buffersize like any nested record.
                 MercenaryWorkData _m_MerWorkData = m_MerWorkData[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_MerWorkData.Encode(ref buffer, ref _buffersize, _position);
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_bPromptFinish_arraylen
            entryBuffer.PackShort((short)m_bPromptFinish_arraylen);

            //m_bPromptFinish
            //int
            for (int i = 0; i < m_bPromptFinish_arraylen; i++)             {
                entryBuffer.PackInt(m_bPromptFinish[i]);
            }
            //m_bPromotionShow_arraylen
            entryBuffer.PackShort((short)m_bPromotionShow_arraylen);

            //m_bPromotionShow
            //GoodsPromotionCliData
            for (int i = 0; i < m_bPromotionShow_arraylen; i++)             {
                 // A promotion may carry RewardItems; its Encode computes their capacity from the
                 // _buffersize given here, so the remaining-capacity figure is passed down another
                 // level.
                 GoodsPromotionCliData _m_bPromotionShow = m_bPromotionShow[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_bPromotionShow.Encode(ref buffer, ref _buffersize, _position);
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_rgFunctionState_arraylen
            entryBuffer.PackShort((short)m_rgFunctionState_arraylen);

            //m_rgFunctionState
            //byte
            entryBuffer.PackByteArray(
                ref m_rgFunctionState );


            //m_stInvasionDefSetting 
            {
            	// Nested record packed right after the function-state bytes.
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stInvasionDefSetting.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stInvFightRec_arraylen
            entryBuffer.PackShort((short)m_stInvFightRec_arraylen);

            //m_stInvFightRec
            //InvFightRec
            for (int i = 0; i < m_stInvFightRec_arraylen; i++)             {
                 InvFightRec _m_stInvFightRec = m_stInvFightRec[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_stInvFightRec.Encode(ref buffer, ref _buffersize, _position);
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_stAlchemyInfo 
            {
            	// AlchemyData has a variable-length formula list, so the advance taken from its
            	// reported size differs from role to role.
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stAlchemyInfo.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stConsumeInfo 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stConsumeInfo.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_stPvpData 
            {
            	// Last field of the layout; RolePvpData itself nests PvpFormation and PvpFightData
            	// records.
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	m_stPvpData.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 


            // Final size covers every field and nested record packed above; the caller receives it
            // through buffersize.
            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Rebuilds the snapshot in Encode's order. Each nested record and each list element is
        /// created fresh, decoded at the current position with the same tailIndex, and then the
        /// outer buffer is advanced by the size it returns. After a full decode every nested record
        /// field is non-null.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            // m_stBaseData
            {
                // Any previously held RoleBase is replaced, not updated in place.
                m_stBaseData
                = new CProto.RoleBase();
                int _position = entryBuffer.GetCurrentPosition();
                // tailIndex is passed through unchanged, giving RoleBase the same end bound as
                // this record.
                int _bufferSize = m_stBaseData.Decode(ref buffer, _position, tailIndex);
                // Advancing here is what puts the m_nBagSize read after RoleBase's data.
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_nBagSize
            m_nBagSize = entryBuffer.UnPackInt();

            // m_bFirstBattleShowed
            m_bFirstBattleShowed = entryBuffer.UnPackByte();

            // m_stItemList
            m_stItemList_arraylen = (short)entryBuffer.UnPackShort();
            // Array sized from a short read off the wire: a negative count throws
            // OverflowException, zero yields an empty list.
            m_stItemList = new CProto.Item[(int)m_stItemList_arraylen];
            for (int i = 0; i < m_stItemList_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.Item _m_stItemList
                = new CProto.Item();
                int _bufferSize = _m_stItemList.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_stItemList[i] =_m_stItemList;
            }
            // m_listMers
            m_listMers_arraylen = (short)entryBuffer.UnPackShort();
            m_listMers = new CProto.MercenarySyncData[(int)m_listMers_arraylen];
            for (int i = 0; i < m_listMers_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.MercenarySyncData _m_listMers
                = new CProto.MercenarySyncData();
                int _bufferSize = _m_listMers.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_listMers[i] =_m_listMers;
            }
            // m_dailyLimitList
            m_dailyLimitList_arraylen = (short)entryBuffer.UnPackShort();
            // Plain ints need no nested decoder; each UnPackInt is read directly from the outer
            // buffer with no SetPointOffset call.
            m_dailyLimitList = new int[(int)m_dailyLimitList_arraylen];
            for (int i = 0; i < m_dailyLimitList_arraylen; i++)             {
                m_dailyLimitList[i]= entryBuffer.UnPackInt();
            }
            // m_stCamp
            {
                // Each nested sync record below gets the same treatment: new instance, decode at
                // the current position, advance by its size.
                m_stCamp
                = new CProto.CampSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stCamp.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stQuest
            {
                m_stQuest
                = new CProto.QuestSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stQuest.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stSignIn
            {
                m_stSignIn
                = new CProto.SignInSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stSignIn.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stRandShop
            {
                m_stRandShop
                = new CProto.RandShopSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stRandShop.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_nplotAvailList
            m_nplotAvailList_arraylen = (short)entryBuffer.UnPackShort();
            m_nplotAvailList = new CProto.plotToCliData[(int)m_nplotAvailList_arraylen];
            for (int i = 0; i < m_nplotAvailList_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.plotToCliData _m_nplotAvailList
                = new CProto.plotToCliData();
                int _bufferSize = _m_nplotAvailList.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_nplotAvailList[i] =_m_nplotAvailList;
            }
            // m_nPlotFinished
            m_nPlotFinished_arraylen = (short)entryBuffer.UnPackShort();
            m_nPlotFinished = new int[(int)m_nPlotFinished_arraylen];
            for (int i = 0; i < m_nPlotFinished_arraylen; i++)             {
                m_nPlotFinished[i]= entryBuffer.UnPackInt();
            }
            // m_stTravellerBar
            {
                m_stTravellerBar
                = new CProto.TravellerBarSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stTravellerBar.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_uHasNewMail
            m_uHasNewMail = entryBuffer.UnPackByte();

            // m_stGuideData
            {
                m_stGuideData
                = new CProto.GuideSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stGuideData.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stArenaData
            {
                m_stArenaData
                = new CProto.ArenaSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stArenaData.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stBattleFieldData
            {
                m_stBattleFieldData
                = new CProto.BattleFieldSyncData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stBattleFieldData.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_ballDataList
            m_ballDataList_arraylen = (short)entryBuffer.UnPackShort();
            m_ballDataList = new CProto.BallInfo[(int)m_ballDataList_arraylen];
            for (int i = 0; i < m_ballDataList_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.BallInfo _m_ballDataList
                = new CProto.BallInfo();
                int _bufferSize = _m_ballDataList.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_ballDataList[i] =_m_ballDataList;
            }
            // m_MerWorkData
            m_MerWorkData_arraylen = (short)entryBuffer.UnPackShort();
            // Decoded element by element through MercenaryWorkData.Decode, whose returned size
            // advances the outer buffer.
            m_MerWorkData = new CProto.MercenaryWorkData[(int)m_MerWorkData_arraylen];
            for (int i = 0; i < m_MerWorkData_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.MercenaryWorkData _m_MerWorkData
                = new CProto.MercenaryWorkData();
                int _bufferSize = _m_MerWorkData.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_MerWorkData[i] =_m_MerWorkData;
            }
            // m_bPromptFinish
            m_bPromptFinish_arraylen = (short)entryBuffer.UnPackShort();
            m_bPromptFinish = new int[(int)m_bPromptFinish_arraylen];
            for (int i = 0; i < m_bPromptFinish_arraylen; i++)             {
                m_bPromptFinish[i]= entryBuffer.UnPackInt();
            }
            // m_bPromotionShow
            m_bPromotionShow_arraylen = (short)entryBuffer.UnPackShort();
            // Each promotion decodes its own byte arrays and RewardItem list before this loop
            // moves on.
            m_bPromotionShow = new CProto.GoodsPromotionCliData[(int)m_bPromotionShow_arraylen];
            for (int i = 0; i < m_bPromotionShow_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.GoodsPromotionCliData _m_bPromotionShow
                = new CProto.GoodsPromotionCliData();
                int _bufferSize = _m_bPromotionShow.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_bPromotionShow[i] =_m_bPromotionShow;
            }
            // m_rgFunctionState
            m_rgFunctionState_arraylen = (short)entryBuffer.UnPackShort();
            // Read as a single block of m_rgFunctionState_arraylen bytes, matching the single
            // PackByteArray call in Encode; a negative count throws OverflowException at this
            // allocation.
            m_rgFunctionState = new byte[(int)m_rgFunctionState_arraylen];
            m_rgFunctionState
                  = entryBuffer.UnPackByteArray(m_rgFunctionState_arraylen);

            // m_stInvasionDefSetting
            {
                m_stInvasionDefSetting
                = new CProto.InvasionDefSetting();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stInvasionDefSetting.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stInvFightRec
            m_stInvFightRec_arraylen = (short)entryBuffer.UnPackShort();
            m_stInvFightRec = new CProto.InvFightRec[(int)m_stInvFightRec_arraylen];
            for (int i = 0; i < m_stInvFightRec_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                CProto.InvFightRec _m_stInvFightRec
                = new CProto.InvFightRec();
                int _bufferSize = _m_stInvFightRec.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);
                 m_stInvFightRec[i] =_m_stInvFightRec;
            }
            // m_stAlchemyInfo
            {
                // AlchemyData's returned size depends on its formula count, so the advance below
                // is not a fixed amount.
                m_stAlchemyInfo
                = new CProto.AlchemyData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stAlchemyInfo.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stConsumeInfo
            {
                m_stConsumeInfo
                = new CProto.ConsumeData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stConsumeInfo.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_stPvpData
            {
                // RolePvpData is decoded last; nothing of this record follows it.
                m_stPvpData
                = new CProto.RolePvpData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stPvpData.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            

            // Returned to whichever decoder called this one, covering everything read above.
            int size = entryBuffer.GetSize();
            return size;
        }
    }

    //*******************************************************
    // Describe				:	CorpsBattleData
    //*******************************************************
    public class CorpsBattleData
    {

        //int
        public int m_nMapChaNums;


        public int m_nMapOverNums;


        public int m_nLastMapChaNums;


        public int m_nLastMapOverNums;


        public int m_nSucProp;



        /// <summary>
        /// A fresh instance holds five zeros; none of the other records here nest CorpsBattleData,
        /// so it is encoded and decoded on its own.
        /// </summary>
        public CorpsBattleData()
        {
        }



        /// <summary>
        /// Five ints in declaration order, with no count or nested record: m_nMapChaNums,
        /// m_nMapOverNums, m_nLastMapChaNums, m_nLastMapOverNums, m_nSucProp.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            //m_nMapChaNums 
            //(int)m_nMapChaNums
            entryBuffer.PackInt((int)m_nMapChaNums);

            //m_nMapOverNums 
            //(int)m_nMapOverNums
            entryBuffer.PackInt((int)m_nMapOverNums);

            //m_nLastMapChaNums 
            //(int)m_nLastMapChaNums
            entryBuffer.PackInt((int)m_nLastMapChaNums);

            //m_nLastMapOverNums 
            //(int)m_nLastMapOverNums
            entryBuffer.PackInt((int)m_nLastMapOverNums);

            //m_nSucProp 
            //(int)m_nSucProp
            entryBuffer.PackInt((int)m_nSucProp);


            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Reads the five ints in the order Encode wrote them and returns the consumed size.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            // m_nMapChaNums
            m_nMapChaNums = entryBuffer.UnPackInt();
            // m_nMapOverNums
            m_nMapOverNums = entryBuffer.UnPackInt();
            // m_nLastMapChaNums
            m_nLastMapChaNums = entryBuffer.UnPackInt();
            // m_nLastMapOverNums
            m_nLastMapOverNums = entryBuffer.UnPackInt();
            // m_nSucProp
            m_nSucProp = entryBuffer.UnPackInt();

            int size = entryBuffer.GetSize();
            return size;
        }
    }
    /// <summary>
    /// Two count-prefixed lists of uint values; each value travels as an int and is cast back to
    /// uint on decode.
    /// </summary>
    public class PvpFormation
    {
        //数组
        public short m_formation_arraylen;
        /// <summary>
        /// Counted by m_formation_arraylen, which Encode trusts instead of the array's length.
        /// </summary>
        public uint[] m_formation;


        //数组
        //时间序列
        public short m_uScroll_arraylen;
        public uint[] m_uScroll;



        public PvpFormation()
        {
        }

        /// <summary>
        /// With m_formation_arraylen 2 and m_uScroll_arraylen 1 the sequence is PackShort, two
        /// PackInt, PackShort, one PackInt; an empty list still costs its count.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            //m_formation_arraylen
            entryBuffer.PackShort((short)m_formation_arraylen);

            //m_formation
            //uint
            for (int i = 0; i < m_formation_arraylen; i++)             {
                // uint to int in the default unchecked context keeps the bits; 4294967295 is
                // packed as -1 and decoded back to 4294967295.
                entryBuffer.PackInt((int)m_formation[i]);
            }
            //m_uScroll_arraylen
            entryBuffer.PackShort((short)m_uScroll_arraylen);

            //m_uScroll
            //uint
            for (int i = 0; i < m_uScroll_arraylen; i++)             {
                entryBuffer.PackInt((int)m_uScroll[i]);
            }

            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Reads the first count, that many values, then the second count and its values; the
        /// second count's position depends on the first list's length.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            // m_formation
            m_formation_arraylen = (short)entryBuffer.UnPackShort();
            // A negative count from the wire throws OverflowException here; zero skips the loop.
            m_formation = new uint[(int)m_formation_arraylen];
            for (int i = 0; i < m_formation_arraylen; i++)             {
                // The uint cast undoes the int cast made in Encode.
                m_formation[i]= (uint)entryBuffer.UnPackInt();
            }
            // m_uScroll
            m_uScroll_arraylen = (short)entryBuffer.UnPackShort();
            m_uScroll = new uint[(int)m_uScroll_arraylen];
            for (int i = 0; i < m_uScroll_arraylen; i++)             {
                m_uScroll[i]= (uint)entryBuffer.UnPackInt();
            }

            // RolePvpData advances by this size after each formation it decodes.
            int size = entryBuffer.GetSize();
            return size;
        }
    }
    /// <summary>
    /// Five uint values, each sent through PackInt with an int cast and restored with a uint cast,
    /// in declaration order and with no prefix.
    /// </summary>
    public class PvpFightData
    {
        //当前积分
        public uint m_uScore;


        //当周杀人积分
        public uint m_uKillScore;


        public uint m_uRewardGetTimes;


        public uint m_uRewardCanGetTime;

        //上次战斗该周结束时间戳
        public uint m_uEndTime;



        public PvpFightData()
        {
        }

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            //m_uScore 
            //(int)m_uScore
            entryBuffer.PackInt((int)m_uScore);

            //m_uKillScore 
            //(int)m_uKillScore
            entryBuffer.PackInt((int)m_uKillScore);

            //m_uRewardGetTimes 
            //(int)m_uRewardGetTimes
            entryBuffer.PackInt((int)m_uRewardGetTimes);

            //m_uRewardCanGetTime 
            //(int)m_uRewardCanGetTime
            entryBuffer.PackInt((int)m_uRewardCanGetTime);

            //m_uEndTime 
            //(int)m_uEndTime
            entryBuffer.PackInt((int)m_uEndTime);


            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Order must stay m_uScore, m_uKillScore, m_uRewardGetTimes, m_uRewardCanGetTime,
        /// m_uEndTime to match Encode.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);

            // m_uScore
            m_uScore = (uint)entryBuffer.UnPackInt();
            // m_uKillScore
            m_uKillScore = (uint)entryBuffer.UnPackInt();
            // m_uRewardGetTimes
            m_uRewardGetTimes = (uint)entryBuffer.UnPackInt();
            // m_uRewardCanGetTime
            m_uRewardCanGetTime = (uint)entryBuffer.UnPackInt();
            // m_uEndTime
            m_uEndTime = (uint)entryBuffer.UnPackInt();

            // RolePvpData uses this size to advance before reading m_nEndedImproperly.
            int size = entryBuffer.GetSize();
            return size;
        }
    }
    /// <summary>
    /// PvP part of the role snapshot: a count-prefixed PvpFormation list, one nested PvpFightData,
    /// then three 32-bit values. It is the final field RoleSyncData packs and unpacks.
    /// </summary>
    public class RolePvpData
    {
        //数组
        //阵型数据, 组数
        public short m_stFormation_arraylen;
        /// <summary>
        /// Each entry is a nested PvpFormation whose size depends on its own two lists;
        /// m_stFormation_arraylen counts entries.
        /// </summary>
        public CProto.PvpFormation[] m_stFormation;

        //PvpFightData
        //战斗信息
        public CProto.PvpFightData m_stFightData;


        //int
        //是否为非法退出或中断
        public int m_nEndedImproperly;


        //u32
        //当前积分阶段
        public uint m_uCurStage;


        //u32
        //更新时间戳
        public uint m_uChgTime;



        /// <summary>
        /// All nested fields start null; m_stFightData must be set before Encode since it is
        /// encoded without a check.
        /// </summary>
        public RolePvpData()
        {
        }

        /// <summary>
        /// Layout: formation count, each formation through its own Encode, PvpFightData through its
        /// Encode, then m_nEndedImproperly, m_uCurStage and m_uChgTime as ints.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            //TPackBuffer
            Protocol.TPackBuffer entryBuffer
                = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);

            //m_stFormation_arraylen
            entryBuffer.PackShort((short)m_stFormation_arraylen);

            //m_stFormation
            //PvpFormation
            for (int i = 0; i < m_stFormation_arraylen; i++)             {
                 PvpFormation _m_stFormation = m_stFormation[i];
                 int _position  = entryBuffer.GetCurrentPosition();
                 // Capacity for this formation: the original buffersize minus what is already
                 // packed, so later formations get less.
                 int _buffersize  = buffersize - entryBuffer.GetSize();
                 _m_stFormation.Encode(ref buffer, ref _buffersize, _position);
                 // Advances past this formation so the next one, or PvpFightData after the loop,
                 // is packed after it.
                 entryBuffer.SetPointOffset(_buffersize);
            }
            //m_stFightData 
            {
            	int _position  = entryBuffer.GetCurrentPosition();
            	int _buffersize  = buffersize - entryBuffer.GetSize();
            	// Receives the same shared buffer and leaves its encoded size in _buffersize.
            	m_stFightData.Encode(ref buffer, ref _buffersize, _position);
            	entryBuffer.SetPointOffset(_buffersize);
            }
 
            //m_nEndedImproperly 
            //(int)m_nEndedImproperly
            entryBuffer.PackInt((int)m_nEndedImproperly);

            //m_uCurStage 
            //(int)m_uCurStage
            entryBuffer.PackInt((int)m_uCurStage);

            //m_uChgTime 
            //(int)m_uChgTime
            entryBuffer.PackInt((int)m_uChgTime);


            buffersize = entryBuffer.GetSize();
        }

        /// <summary>
        /// Decodes formations one by one, then a fresh PvpFightData, then the three trailing
        /// values, each nested call starting at the current position with tailIndex unchanged.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            //构造数据缓冲器		
            Protocol.TUnpackBuffer entryBuffer
                = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            // m_stFormation
            m_stFormation_arraylen = (short)entryBuffer.UnPackShort();
            // Sized before decoding any formation; each slot is filled only after its formation is
            // fully read.
            m_stFormation = new PvpFormation[(int)m_stFormation_arraylen];
            for (int i = 0; i < m_stFormation_arraylen; i++)             {
                int _position = entryBuffer.GetCurrentPosition();
                PvpFormation _m_stFormation
                = new PvpFormation();
                int _bufferSize = _m_stFormation.Decode(ref buffer, _position, tailIndex);
                // Advances by the formation's consumed size; the next formation's position comes
                // from GetCurrentPosition, so it depends on this step.
                entryBuffer.SetPointOffset(_bufferSize);
                 m_stFormation[i] =_m_stFormation;
            }
            // m_stFightData
            {
                // A new PvpFightData replaces any previous one before decoding.
                m_stFightData
                = new CProto.PvpFightData();
                int _position = entryBuffer.GetCurrentPosition();
                int _bufferSize = m_stFightData.Decode(ref buffer, _position, tailIndex);
                entryBuffer.SetPointOffset(_bufferSize);

            }
            
            // m_nEndedImproperly
            m_nEndedImproperly = entryBuffer.UnPackInt();
            // m_uCurStage
            m_uCurStage = (uint)entryBuffer.UnPackInt();
            // m_uChgTime
            m_uChgTime = (uint)entryBuffer.UnPackInt();

            // Returned to RoleSyncData.Decode, which advances by it as its final step.
            int size = entryBuffer.GetSize();
            return size;
        }
    }
}
