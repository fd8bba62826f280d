/*
 * Unit tests for the game's infrastructure that run without a GameSession: binary data tables, the
 * IAsync sequence and coroutine operations, helper text, time and duration conversions,
 * EventManager dispatch, and the arena's mercenary picks. xUnit builds a new instance for each
 * test, so _got starts empty and _net holds the net command system as it was when that test began.
 * Dispose puts back everything a test can change: the log callback, every event listener and the
 * private GameLayer net field, then resets the engine. The arena test swaps in a SentCmds proxy
 * through that field and reads back what would have been sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Assets.Core.DataManager;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The rules that the jobs rest on: tables, the async sequence, the helper's conversions and
	// time, event dispatch and the arena picks.
	public class InfraTests : IDisposable
	{
		/// <summary>
		/// Private static field behind GameLayer.NetCmdSystem, reached by reflection so a test can
		/// put a recorder in its place and Dispose can restore the captured value.
		/// </summary>
		static readonly FieldInfo NetField = typeof(GameLayer).GetField("_netcmdSystem", BindingFlags.NonPublic | BindingFlags.Static);
		/// <summary>
		/// Ordered record of callbacks. The assertions compare whole sequences, so both order and
		/// count matter.
		/// </summary>
		readonly List<string> _got = new List<string>();
		object _net = NetField.GetValue(null);

		/// <summary>
		/// Runs after every test. The log callback goes first and Engine.Reset last, so nothing a
		/// test hooked runs while the engine is being reset.
		/// </summary>
		public void Dispose()
		{
			Application.RegisterLogCallback(null);
			EventManager.Instance.RemoveAll();
			NetField.SetValue(null, _net);
			Engine.Reset();
		}

		// Records what the game sends instead of sending it.
		public class SentCmds : DispatchProxy
		{
			/// <summary>
			/// Every ProtocolHead passed to ExcuteCmd, in call order.
			/// </summary>
			public readonly List<ProtocolHead> sent = new List<ProtocolHead>();

			/// <summary>
			/// Every interface call on the proxy arrives here. Only ExcuteCmd is recorded, using
			/// its first argument. A method returning bool gets true, and any other method gets
			/// null.
			/// </summary>
			protected override object Invoke(MethodInfo method, object[] args)
			{
				if (method.Name == "ExcuteCmd")
					sent.Add((ProtocolHead)args[0]);
				return method.ReturnType == typeof(bool) ? (object)true : null;
			}
		}

		/// <summary>
		/// An empty component, used only as an owner for StartCoroutine.
		/// </summary>
		class Host : MonoBehaviour
		{
		}

		#region DataManager

		[Fact]
		public void TableRowsAreReadBackToBackAndKeyedInFileOrder()
		{
			new GameObject("res").AddComponent<ResourceMgr>();
			// Each row is two Int32 values written back to back with no header: the id, then id ×
			// 10. Load takes the path under Resources without the .bytes extension.
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Data");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "InfraTestItemExp.bytes");
			using (var w = new BinaryWriter(File.Create(file)))
				foreach (int id in new[] { 30, 10, 20 })
				{
					w.Write(id);
					w.Write(id * 10);
				}
			// The finally block deletes the file even when an assertion fails, so the next run
			// starts with no table.
			try
			{
				var table = new DataManager<ItemExpData>();
				table.Load("Data/InfraTestItemExp");
				// BattleFieldSystem reuses one list for two tables: each call replaces its contents.
				var keys = new List<object> { 99 };
				table.GetKeyList(ref keys);
				// Keys come back as 30, 10, 20, the order they were written, not sorted.
				Assert.Equal(new object[] { 30, 10, 20 }, keys);
				// Row 20 was written as (20, 200), so its exp is 20 × 10.
				Assert.Equal(200, ((ItemExpData)table.GetData(20)).exp);
				// An id that was never written gives null rather than throwing.
				Assert.Null(table.GetData(40));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void MissingTableLogsAnErrorAndStaysEmpty()
		{
			new GameObject("res").AddComponent<ResourceMgr>();
			var errors = new List<string>();
			Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Error) errors.Add(text); });
			var table = new DataManager<ItemExpData>();
			table.Load("Data/InfraTestNoSuchTable");
			// keys starts as null. Assert.Empty rejects null, so GetKeyList has to hand back a
			// real, empty list.
			List<object> keys = null;
			table.GetKeyList(ref keys);
			// Exactly one error is logged for the missing file, and the table holds no rows.
			Assert.Single(errors);
			Assert.Empty(keys);
			Assert.Equal(0, table.GetDataCount());
		}

		#endregion

		#region Async

		[Fact]
		public void SequenceRunsEachStepWhenTheLastContinuedAndReadsItsResult()
		{
			Action pending = null;
			Action<PackSC> reply = null;
			IEnumerator<IAsync> Seq()
			{
				_got.Add("begin");
				// This step continues inside its own start, so Start passes straight through it.
				yield return new AsyncPrimitive(cont => cont());
				// This step keeps its continuation in pending, so the sequence stops here until
				// pending is called.
				yield return new AsyncAction(cont => pending = cont);
				_got.Add("shown");
				// As NetCmdSystem.ExecuteAsync: sent when reached, the reply read after the yield.
				Async<PackSC> execute = new AsyncPrimitive<PackSC>(act => { _got.Add("sent"); reply = act; });
				yield return execute;
				_got.Add("err " + execute.Result.errCode);
			}

			// Creating the iterator runs none of its body; only Start does.
			IEnumerator<IAsync> seq = Seq();
			Assert.Empty(_got);
			seq.Start();
			Assert.Equal(new[] { "begin" }, _got);
			// Resuming runs "shown" and then reaches the send step in the same call.
			pending();
			Assert.Equal(new[] { "begin", "shown", "sent" }, _got);
			// The reply with errCode 7 resumes the sequence, which then reads it back through
			// Result.
			reply(new PackSC { errCode = 7 });
			Assert.Equal(new[] { "begin", "shown", "sent", "err 7" }, _got);
		}

		[Fact]
		public void CoroutineOperationHoldsTheCoroutineUntilTheOperationCallsBack()
		{
			Action done = null;
			var host = new GameObject("host").AddComponent<Host>();
			IEnumerator Routine()
			{
				// The outer routine waits on a nested coroutine that runs the CoroutineOperation.
				// The operation's callback is captured as done.
				yield return host.StartCoroutine(new CoroutineOperation(ac => done = ac));
				_got.Add("after");
			}

			host.StartCoroutine(Routine());
			// Two frames pass with done captured but not yet called, and "after" has not been
			// added.
			Engine.Step(0.1f);
			Engine.Step(0.1f);
			Assert.NotNull(done);
			Assert.Empty(_got);
			done();
			// Once done is called, two more frames are stepped so both coroutines can move on.
			Engine.Step(0.1f);
			Engine.Step(0.1f);
			Assert.Equal(new[] { "after" }, _got);
		}

		#endregion

		#region DRAVEVANHelper

		[Fact]
		public void TextConversionsKeepProtocolStringsAndDefaults()
		{
			byte[] name = DRAVEVANHelper.ConvertToBytes("佣兵a");
			// UTF-8 gives 7 bytes here: two three-byte characters plus one single-byte letter.
			Assert.Equal(7, name.Length);   // the byte count goes in m_szName_arraylen
			Assert.Equal("佣兵a", name.ConvertToString());
			// An empty name from the server opens the set-name screen (RoleSystem.TriggerSetName).
			Assert.Equal(string.Empty, new byte[0].ConvertToString());
			Assert.Null(DRAVEVANHelper.ConvertToBytes(null));   // RoleSystem.OnRoleVerifyValied checks for null
			// ParseToInt keeps the sign, and for an empty string it returns 0 instead of throwing.
			Assert.Equal(-42, "-42".ParseToInt());
			Assert.Equal(0, string.Empty.ParseToInt());   // an unset config value (UIRealtimePvpSeasonReward)
			// The string overload and the byte overload of the UTF-8 text must give the same
			// lowercase hex digest.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DRAVEVANHelper.Md5Sum("abc"));
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", DRAVEVANHelper.Md5Sum(Encoding.UTF8.GetBytes("abc")));
		}

		[Fact]
		public void DurationsShowHoursPastADayAndTheLargestUnit()
		{
			// 90069 s is 25 h (90000 s) plus 69 s, which is 1 min 9 s. Hours are not wrapped at
			// 24.
			Assert.Equal("25:01:09", DRAVEVANHelper.Time2String(90069));
			// 2 days plus 5 h prints only "2" and the day unit: the largest unit is kept and the
			// rest dropped.
			Assert.Equal("2" + Localization.Get("corps_battlerecord_timeunitday"), DRAVEVANHelper.LocalTimeString(2 * 86400 + 5 * 3600));
			// 86399 s is one second short of a day, so it rounds down to 23 hours. Likewise 3599 s
			// gives 59 minutes.
			Assert.Equal("23" + Localization.Get("corps_battlerecord_timeunithour"), DRAVEVANHelper.LocalTimeString(86399));
			Assert.Equal("59" + Localization.Get("corps_battlerecord_timeunitminute"), DRAVEVANHelper.LocalTimeString(3599));
			// A message stamped just after serverTime: ChatTextItem's unsigned difference wraps around.
			ulong serverTime = 1000, stamp = 1001;
			// 1000 − 1001 as ulong is ulong.MaxValue, which still formats, in days.
			Assert.EndsWith(Localization.Get("corps_battlerecord_timeunitday"), DRAVEVANHelper.LocalTimeString(serverTime - stamp));
		}

		[Fact]
		public void ServerStampsShareTheFrameOfTheLocalClockPlusTimeSpanServer()
		{
			string tz = Environment.GetEnvironmentVariable("TZ");
			// Setting TZ and clearing the cache makes TimeZoneInfo.Local re-read the zone.
			// Asia/Shanghai has a fixed +8 h offset, which makes the results deterministic.
			Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
			TimeZoneInfo.ClearCachedData();
			try
			{
				new GameObject("res").AddComponent<ResourceMgr>();
				GameLayer.Spawn();
				IRoleSystem role = GameLayer.RoleSystem;
				// As the server stand-in and LoginManager.OnAccountLogin do at login.
				uint login = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				// The epoch date carries UTC digits while DateTime.Now carries local ones, so in
				// UTC+8 the span is about −8 h. DateTime.Now plus the span then equals the server
				// clock.
				role.timeSpanServer = new DateTime(1970, 1, 1).AddSeconds(login) - DateTime.Now;
				// ±1 s allows the clock to tick between reading login and reading serverTime.
				Assert.InRange(role.serverTime, login - 1UL, login + 1UL);
				// Countdowns: a stamp 90 s ahead is 90 s away from DateTime.Now + timeSpanServer.
				double left = ((login + 90u).GetTimeByTimeZone() - DateTime.Now.AddSeconds(role.timeSpanServer.TotalSeconds)).TotalSeconds;
				Assert.InRange(left, 89, 91);
				// Shown in the device's local time.
				string before = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm");
				string shown = DRAVEVANHelper.GetLocalTimeRelativeServer(login + 3600);
				Assert.Contains(shown, new[] { before, DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm") });
				Assert.Equal(8, DRAVEVANHelper.GetCurTimeZone());   // hours east of UTC, sent at login
			}
			finally
			{
				// TZ is restored and the cache cleared again, so later tests see the machine's own
				// zone.
				Environment.SetEnvironmentVariable("TZ", tz);
				TimeZoneInfo.ClearCachedData();
			}
		}

		#endregion

		#region EventManager

		void OnClose(GamePostCloseEvent e) { _got.Add("close"); }
		void OnStop(RealtimePvpRoundWaitingStopEvent e) { _got.Add("stop"); }
		void OnCloseFirst(GamePostCloseEvent e)
		{
			_got.Add("first");
			// As a screen closed by the event unhooks itself and the screen behind it.
			EventManager.Instance.RemoveListener<GamePostCloseEvent>(OnCloseFirst);
			EventManager.Instance.RemoveListener<GamePostCloseEvent>(OnClose);
		}

		[Fact]
		public void ListenersGetOnlyTheirEventTypeUntilRemoved()
		{
			EventManager em = EventManager.Instance;
			em.AddListener<GamePostCloseEvent>(OnClose);
			em.AddListener<RealtimePvpRoundWaitingStopEvent>(OnStop);
			em.TriggerEvent(new GamePostCloseEvent());
			em.TriggerEvent(new RealtimePvpRoundWaitingStopEvent());
			// Removal works by equality: a new delegate for the same method and the same target
			// matches the one that was added.
			em.RemoveListener<GamePostCloseEvent>(OnClose);   // a new delegate for the same method, as callers pass it
			em.TriggerEvent(new GamePostCloseEvent());
			em.TriggerEvent(new RealtimePvpRoundWaitingStopEvent());
			Assert.Equal(new[] { "close", "stop", "stop" }, _got);
		}

		[Fact]
		public void ListenersRemovedDuringDispatchAreSkippedAndTheRestRun()
		{
			EventManager em = EventManager.Instance;
			em.AddListener<GamePostCloseEvent>(OnCloseFirst);
			em.AddListener<GamePostCloseEvent>(OnClose);
			// A lambda can't be removed by RemoveListener from outside, so Dispose's RemoveAll is
			// what clears it.
			em.AddListener<GamePostCloseEvent>(e => _got.Add("last"));
			em.TriggerEvent(new GamePostCloseEvent());
			em.TriggerEvent(new GamePostCloseEvent());
			// OnClose, removed during the first dispatch, is skipped even within that dispatch.
			// The lambda added after it still runs both times.
			Assert.Equal(new[] { "first", "last", "last" }, _got);
		}

		[Fact]
		public void RemoveAllDropsEveryListener()
		{
			EventManager em = EventManager.Instance;
			em.AddListener<GamePostCloseEvent>(OnClose);
			em.AddListener<RealtimePvpRoundWaitingStopEvent>(OnStop);
			em.RemoveAll();
			em.TriggerEvent(new GamePostCloseEvent());
			em.TriggerEvent(new RealtimePvpRoundWaitingStopEvent());
			// Listeners added after RemoveAll work as normal.
			em.AddListener<GamePostCloseEvent>(OnClose);
			em.TriggerEvent(new GamePostCloseEvent());
			Assert.Equal(new[] { "close" }, _got);
		}

		#endregion

		#region Arena

		[Fact]
		public void ArenaPicksAreKeyedByBaseIdAndTheChoiceIsSent()
		{
			new GameObject("res").AddComponent<ResourceMgr>();
			GameLayer.Spawn();
			// Read again after Spawn, so Dispose restores the spawned system rather than the one
			// present before.
			_net = NetField.GetValue(null);
			var net = DispatchProxy.Create<INetCmdSystem, SentCmds>();
			NetField.SetValue(null, net);
			var arena = new _Arena.ArenaSystem();
			var first = new MercenaryData();
			foreach (int baseId in new[] { 101, 102, 103 })
				arena.addChooseMers(baseId, new MercenaryData());
			arena.addChooseMers(101, first);
			arena.delChooseMers(102);
			Assert.Equal(2, arena.chooseMers.Count);
			Assert.Same(first, arena.chooseMers[101]);

			arena.ArenaChooseMers();
			var cmd = Assert.IsType<CMD_ARENA_CHOOSE_MERSCS>(Assert.Single(((SentCmds)net).sent));
			Assert.Equal(command.CMD_ARENA_CHOOSE_MERS, cmd.Cmd);
			// After 102 is deleted, the command carries 101 and 103 in that order, with the array
			// length set to match.
			Assert.Equal(new[] { 101, 103 }, cmd.m_nChooseId);
			Assert.Equal(2, cmd.m_nChooseId_arraylen);
			arena.clearChooseMers();
			Assert.Empty(arena.chooseMers);

			arena.addBattleMers(103, first);
			arena.addBattleMers(101, new MercenaryData());
			arena.delBattleMers(101);
			// The battle list keeps only what was not deleted: 103's mercenary.
			Assert.Equal(new[] { first }, arena.GetBattleList());
			arena.clearBattleMers();
			Assert.Empty(arena.GetBattleList());
		}

		#endregion
	}
}
