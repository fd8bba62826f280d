/*
 * Checks the protocol codec on hand-built values: a login reply encoded and decoded back through
 * PackSC, a header-only error reply and a table row read from little-endian bytes.
 */
using System.IO;
using System.Text;
using Assets.GameLogic.Data;
using CProto;
using Xunit;

namespace Game.Tests
{
	public class ProtocolTests
	{
		static byte[] Utf8(string s) { return Encoding.UTF8.GetBytes(s); }

		[Fact]
		public void LoginReplyRoundTripsThroughPackSC()
		{
			var reply = new CMD_ALOGINSC
			{
				Cmd = command.CMD_ALOGIN, MsgCount = 7, m_nResult = 0, m_nReload = 0,
				m_szKey_arraylen = 16, m_szKey = new byte[16], m_szIV_arraylen = 0, m_szIV = new byte[0],
				m_szLoginMsg_arraylen = 2, m_szLoginMsg = Utf8("hi"),
				m_uSessionID = 0x0102030405060708UL, m_nOneSideCount = 3, m_nTime = 4000000000u,
				m_stThirdAccount_arraylen = 2,
				m_stThirdAccount = new[]
				{
					new ThirdAccount { m_szUID_arraylen = 3, m_szUID = Utf8("abc"), m_szAccountID_arraylen = 0, m_szAccountID = new byte[0] },
					new ThirdAccount { m_szUID_arraylen = 0, m_szUID = new byte[0], m_szAccountID_arraylen = 1, m_szAccountID = Utf8("9") },
				},
			};
			// The last key byte is set so the round trip covers the end of the array.
			reply.m_szKey[15] = 0xAB;
			byte[] buffer = new byte[1024];
			int size = buffer.Length;
			// Size goes in as the buffer's capacity and comes back as the encoded length, which
			// the header must match.
			reply.Encode(ref buffer, ref size, 0);

			// Header in network order: Len, ProtoVer, Cmd 12002 = 0x2EE2.
			Assert.Equal(size, (buffer[0] << 8) | buffer[1]);
			// Cmd sits at bytes 4 and 5, after the two-byte Len and two-byte ProtoVer.
			Assert.Equal(0x2E, buffer[4]);
			Assert.Equal(0xE2, buffer[5]);

			PackSC pack = PackSC.Decode(buffer, size);
			Assert.Equal(7u, pack.msgCount);
			CMD_ALOGINSC back = pack.scCMD_ALOGIN;
			Assert.Equal(command.CMD_ALOGIN, back.Cmd);
			Assert.Equal(0xAB, back.m_szKey[15]);
			Assert.Equal("hi", Encoding.UTF8.GetString(back.m_szLoginMsg));
			Assert.Equal(0x0102030405060708UL, back.m_uSessionID);
			// The value is above int.MaxValue, so it checks the field keeps all 32 bits unsigned.
			Assert.Equal(4000000000u, back.m_nTime);
			Assert.Equal(2, back.m_stThirdAccount.Length);
			Assert.Equal("abc", Encoding.UTF8.GetString(back.m_stThirdAccount[0].m_szUID));
			Assert.Equal("9", Encoding.UTF8.GetString(back.m_stThirdAccount[1].m_szAccountID));
			// Only the slot of the decoded command is filled; the others stay null.
			Assert.Null(pack.scCMD_ROLE_INFO);
		}

		[Fact]
		public void ErrorReplyWithoutBodyLeavesReplyUnset()
		{
			// Len equals the header size, so no body follows and the reply slot stays unset.
			var head = new ProtocolHead { Len = 13, Cmd = command.CMD_SET_ROLE_NAME, ErrCode = 42 };
			byte[] buffer = new byte[13];
			int size = 13;
			head.Encode(ref buffer, ref size, 0);
			PackSC pack = PackSC.Decode(buffer, 13);
			Assert.Equal(42, pack.errCode);
			Assert.Null(pack.scCMD_SET_ROLE_NAME);
		}

		[Fact]
		public void TableRowDecodesFromLittleEndianBytes()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			// The row is key 3, a 2-character UTF-16 name, actionpoint 6 and ten ints split five
			// and five; the trailing 4 belongs to no field.
			writer.Write(3);
			writer.Write((short)2);
			writer.Write(Encoding.Unicode.GetBytes("巡逻"));
			writer.Write(6);
			for (int i = 0; i < 10; i++)
				writer.Write(100 + i);
			writer.Write(4);
			stream.Position = 0;

			var row = new PatrolData();
			row.Decode(stream);
			Assert.Equal(3, row.Key());
			Assert.Equal("巡逻", row.name);
			Assert.Equal(6, row.actionpoint);
			Assert.Equal(new[] { 100, 101, 102, 103, 104 }, row.itemgroup);
			Assert.Equal(new[] { 105, 106, 107, 108, 109 }, row.itemgroupex);
			// The trailing int is left unread, so the row reads exactly its own bytes.
			Assert.Equal(stream.Length - 4, stream.Position);
		}
	}
}
