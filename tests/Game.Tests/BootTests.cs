using System.Collections.Generic;
using _netcmd;
using Assets.Core.Helper;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start (J1-J3) and the network layer's login rules, against the server stand-in.
	public class BootTests
	{
		[Fact]
		public void StartGoesFromBootSceneThroughLoginToTheCamp()
		{
			var missing = new List<string>();
			// Collects only the DataManager messages about missing tables during Boot; the hook is
			// removed right after, so later logging is not collected.
			Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("DataManager: table not found")) missing.Add(text); });
			using (var game = new GameSession())
			{
				game.Boot();
				Application.RegisterLogCallback(null);
				Assert.Empty(missing);

				Assert.True(Doorgod.Instance.gameOpen);
				Assert.Equal("Tester", GameLayer.RoleSystem.roleName);
				Assert.Equal(10, GameLayer.RoleSystem.GetRoleAttr(CONSTANT.PLAYERATT_LEADERSHIP));
				Assert.Equal(100000, GameLayer.RoleSystem.GetRoleAttr(CONSTANT.PLAYERATT_COIN));
				Assert.Equal(6, GameLayer.MercenarySystem.MercenaryDict.Count);
				Assert.Empty(game.Exceptions);
			}
		}

		[Fact]
		public void NetCmdSystemLogsInThroughTheGateAndSyncsTheRole()
		{
			using (var game = new GameSession(role => role["name"] = "Ann"))
			{
				game.Boot();
				var net = new NetCmdSystem();
				NetResCode? result = null;
				// This is a second NetCmdSystem, set up by hand: the version, the gate address and
				// port, then the response hook, all before BeginConnect.
				net.InitAccountInfo("1.0.0.0");
				net.InitNetwork("127.0.0.1", game.Server.GatePort);
				net.RegisterNetResponse((code, errCode, cmd) => result = code);
				LoginManager.LoginID = "second-device";
				net.BeginConnect();
				// Each step calls this instance's Update, and the wait ends once the login hook
				// has set a code.
				game.StepUntil(() => { net.Update(); return result != null; });
				Assert.Equal(NetResCode.allSuc, result);

				CMD_ROLE_INFOSC info = null;
				net.ExcuteCmd(new CMD_ROLE_INFOCS { Cmd = command.CMD_ROLE_INFO, Crypted = 1 }, pack => info = pack.scCMD_ROLE_INFO);
				game.StepUntil(() => { net.Update(); return info != null; });
				Assert.Equal("Ann", info.m_stMasterData.m_stBaseData.m_szName.ConvertToString());
				Assert.True(net.IsConnected());
				net.Dispose();
			}
		}

		[Fact]
		public void ACommandSentWhileDroppedIsResentAfterTheReconnect()
		{
			using (var game = new GameSession())
			{
				game.Boot();
				game.RestartServer();
				// Restarting the server drops the client's link; the wait ends once the client
				// sees that it is disconnected.
				game.StepUntil(() => !GameLayer.NetCmdSystem.IsConnected());

				PackSC reply = null;
				// While disconnected, ExcuteCmd returns false, yet the callback still fires once
				// the reconnect has resent the command.
				Assert.False(GameLayer.NetCmdSystem.ExcuteCmd(new CMD_ROLE_INFOCS { Cmd = command.CMD_ROLE_INFO, Crypted = 1 }, pack => reply = pack));
				game.StepUntil(() => reply != null);
				Assert.Equal("Tester", reply.scCMD_ROLE_INFO.m_stMasterData.m_stBaseData.m_szName.ConvertToString());
				Assert.True(GameLayer.NetCmdSystem.IsConnected());
			}
		}

		[Fact]
		public void RequestsAfterTheKeyChangeAreEncryptedWithTheSessionKey()
		{
			using (var game = new GameSession(role => { role["cryptKey"] = "0123456789abcdef"; role["cryptIV"] = "fedcba9876543210"; }))
			{
				// CMD_ROLE_INFO is the first encrypted request after the login reply's key: the
				// stand-in answers it only if it decrypts with that key.
				game.Boot(() => GameLayer.roleInfoInited);
				// The role name arrives only through that encrypted CMD_ROLE_INFO reply.
				Assert.Equal("Tester", GameLayer.RoleSystem.roleName);
			}
		}
	}
}
