// Stand-in for the game's server: the role file it answers from, and the generic reply filler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using CProto;

namespace GameServer
{
	/// <summary>
	/// The role file (JSON) read as overlays on reply classes: each readable key names a path in
	/// one command's reply; "replies" gives any reply's fields by command name (or a list of
	/// { "when", "fields" } entries, each applied to the requests it matches); "after" lists the
	/// pushes sent after a command's reply and "before" those sent ahead of it (as a server sends the
	/// attribute changes a command makes); "doorgod" is served as is. Later keys win.
	/// </summary>
	public class RoleFile
	{
		static readonly string[][] Aliases =
		{
			new[] { "name", "CMD_ROLE_INFO", "m_stMasterData.m_stBaseData.m_szName" },
			new[] { "corpsName", "CMD_ROLE_INFO", "m_stMasterData.m_stBaseData.m_szCorpsName" },
			new[] { "attributes", "CMD_ROLE_INFO", "m_stMasterData.m_stBaseData.m_awRoleAttr" },
			new[] { "bagSize", "CMD_ROLE_INFO", "m_stMasterData.m_nBagSize" },
			new[] { "firstBattleShowed", "CMD_ROLE_INFO", "m_stMasterData.m_bFirstBattleShowed" },
			new[] { "items", "CMD_ROLE_INFO", "m_stMasterData.m_stItemList" },
			new[] { "mercenaries", "CMD_ROLE_INFO", "m_stMasterData.m_listMers" },
			new[] { "buildings", "CMD_ROLE_INFO", "m_stMasterData.m_stCamp" },
			new[] { "quests", "CMD_ROLE_INFO", "m_stMasterData.m_stQuest" },
			new[] { "guidesFinished", "CMD_ROLE_INFO", "m_stMasterData.m_stGuideData.m_rgFinishedGuides" },
			new[] { "role", "CMD_ROLE_INFO", "m_stMasterData" },
			new[] { "map", "CMD_MAP_SYNC_INFO", "m_stMapData" },
			new[] { "resources", "CMD_MAP_SYNC_INFO", "m_stResData" },
			new[] { "mails", "CMD_GET_MAILLIST", "m_mails" },
			new[] { "corps", "CMD_CORPS_ALL_INFO_GET", "" },
			new[] { "thirdAccounts", "CMD_ALOGIN", "m_stThirdAccount" },
			new[] { "cryptKey", "CMD_ALOGIN", "m_szKey" },
			new[] { "cryptIV", "CMD_ALOGIN", "m_szIV" },
		};

		readonly List<(command cmd, string[] path, JsonElement value)> _overlays = new List<(command, string[], JsonElement)>();
		readonly Dictionary<command, List<JsonElement>> _after = new Dictionary<command, List<JsonElement>>();
		readonly Dictionary<command, List<JsonElement>> _before = new Dictionary<command, List<JsonElement>>();

		public string DoorgodJson { get; private set; } = "{}";

		public static RoleFile Load(string file)
		{
			var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			JsonElement root = JsonDocument.Parse(File.ReadAllText(file), options).RootElement;
			var role = new RoleFile();
			foreach (JsonProperty p in root.EnumerateObject())
			{
				string[] alias = Aliases.FirstOrDefault(a => a[0] == p.Name);
				if (p.Name == "doorgod")
					role.DoorgodJson = p.Value.GetRawText();
				else if (p.Name == "replies")
					foreach (JsonProperty r in p.Value.EnumerateObject())
						role._overlays.Add((Enum.Parse<command>(r.Name), new string[0], r.Value));
				else if (p.Name == "after" || p.Name == "before")
					foreach (JsonProperty r in p.Value.EnumerateObject())
						(p.Name == "after" ? role._after : role._before)[Enum.Parse<command>(r.Name)] = r.Value.EnumerateArray().ToList();
				else if (alias != null)
					role._overlays.Add((Enum.Parse<command>(alias[1]), alias[2].Split('.', StringSplitOptions.RemoveEmptyEntries), p.Value));
				else
					throw new InvalidDataException("role file: unknown key " + p.Name);
			}
			return role;
		}

		/// <summary>The request decoded with its CMD_XCS class, or null when there is none or it does not decode.</summary>
		public static ProtocolHead DecodeRequest(command cmd, byte[] packet)
		{
			Type type = typeof(ProtocolHead).Assembly.GetType("CProto." + cmd + "CS");
			if (type == null)
				return null;
			var request = (ProtocolHead)Activator.CreateInstance(type);
			try
			{
				request.Decode(ref packet, 0, packet.Length);
				return request;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("cannot decode " + cmd + ": " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// The CMD_XSC packet for cmd (null when the command has none): empty, then the fields that
		/// the role's sync data (for a corps command also its corps data) and the request hold under the same
		/// name, then the role file's overlays.
		/// </summary>
		public ProtocolHead Build(command cmd, ProtocolHead request)
		{
			Type type = typeof(ProtocolHead).Assembly.GetType("CProto." + cmd + "SC");
			if (type == null)
				return null;
			var packet = (ProtocolHead)New(type);
			if (cmd != command.CMD_ROLE_INFO)
			{
				RoleSyncData state = ((CMD_ROLE_INFOSC)Build(command.CMD_ROLE_INFO, null)).m_stMasterData;
				CopyByName(state, packet);
				foreach (FieldInfo f in Fields(typeof(RoleSyncData)).Where(f => IsStruct(f.FieldType)))
					CopyByName(f.GetValue(state), packet);
			}
			if (cmd != command.CMD_CORPS_ALL_INFO_GET && cmd.ToString().StartsWith("CMD_CORPS_"))
				CopyByName(Build(command.CMD_CORPS_ALL_INFO_GET, null), packet);
			if (request != null)
				CopyByName(request, packet);
			foreach (var o in _overlays.Where(o => o.cmd == cmd))
				if (o.path.Length > 0 || o.value.ValueKind != JsonValueKind.Array)
					Apply(packet, o.path, o.value);
				else
					foreach (JsonElement entry in o.value.EnumerateArray().Where(e => Matches(e, request)))
						Apply(packet, o.path, entry.GetProperty("fields"));
			if (packet is CMD_ROLE_INFOSC info && info.m_stMasterData.m_stBaseData.m_awRoleAttr.Length < (int)CONSTANT.PLAYERATT_COUNT)
			{
				RoleBase role = info.m_stMasterData.m_stBaseData;
				Array.Resize(ref role.m_awRoleAttr, (int)CONSTANT.PLAYERATT_COUNT);
				role.m_awRoleAttr_arraylen = (short)role.m_awRoleAttr.Length;
			}
			packet.Cmd = cmd;
			return packet;
		}

		/// <summary>
		/// The pushes the role file lists after (or before) cmd, each built like a reply to the same request;
		/// an entry with "when" is sent only for requests that match it.
		/// </summary>
		public IEnumerable<ProtocolHead> After(command cmd, ProtocolHead request, bool before = false)
		{
			if (!(before ? _before : _after).TryGetValue(cmd, out List<JsonElement> list))
				yield break;
			foreach (JsonElement entry in list)
			{
				if (!Matches(entry, request))
					continue;
				ProtocolHead push = Build(Enum.Parse<command>(entry.GetProperty("cmd").GetString()), request);
				if (entry.TryGetProperty("fields", out JsonElement fields))
					Apply(push, new string[0], fields);
				yield return push;
			}
		}

		/// <summary>False when the entry has a "when" (request field -> number) that the request does not match.</summary>
		static bool Matches(JsonElement entry, ProtocolHead request)
		{
			return !entry.TryGetProperty("when", out JsonElement when) || when.EnumerateObject().All(w =>
				request != null && System.Convert.ToDecimal(Field(request.GetType(), w.Name).GetValue(request)) == w.Value.GetDecimal());
		}

		/// <summary>Sets the fields a JSON object names on target, at the given field path.</summary>
		public static void Apply(object target, string[] path, JsonElement value)
		{
			for (int i = 0; i < path.Length - 1; i++)
				target = Field(target.GetType(), path[i]).GetValue(target);
			if (path.Length == 0)
				foreach (JsonProperty p in value.EnumerateObject())
					Set(target, Field(target.GetType(), p.Name), p.Value);
			else
				Set(target, Field(target.GetType(), path[path.Length - 1]), value);
		}

		static FieldInfo Field(Type type, string name)
		{
			return type.GetField(name, BindingFlags.Public | BindingFlags.Instance)
				?? throw new InvalidDataException("role file: " + type.Name + " has no field " + name);
		}

		static void Set(object target, FieldInfo field, JsonElement value)
		{
			object v = Convert(field.FieldType, value, field.GetValue(target));
			field.SetValue(target, v);
			if (v is Array array)
				target.GetType().GetField(field.Name + "_arraylen")?.SetValue(target, (short)array.Length);
		}

		/// <summary>
		/// A string fills a byte array with UTF-8; an object fills a number array by the CProto.CONSTANT
		/// names of its indexes (at least the "PREFIX_COUNT" entries) or a struct's named fields.
		/// </summary>
		static object Convert(Type type, JsonElement value, object current)
		{
			if (type == typeof(byte[]) && value.ValueKind == JsonValueKind.String)
				return Encoding.UTF8.GetBytes(value.GetString());
			if (type.IsArray && value.ValueKind == JsonValueKind.Array)
			{
				JsonElement[] items = value.EnumerateArray().ToArray();
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
					array.SetValue(Convert(type.GetElementType(), items[i], null), i);
				return array;
			}
			if (type.IsArray)
			{
				var named = value.EnumerateObject().Select(p => (index: (int)Enum.Parse<CONSTANT>(p.Name), p.Value)).ToList();
				int length = named.Count == 0 ? 0 : named.Max(n => n.index) + 1;
				string first = value.EnumerateObject().Select(p => p.Name).FirstOrDefault() ?? "";
				if (Enum.TryParse(first.Split('_')[0] + "_COUNT", out CONSTANT count))
					length = Math.Max(length, (int)count);
				Array array = Array.CreateInstance(type.GetElementType(), length);
				foreach (var n in named)
					array.SetValue(Convert(type.GetElementType(), n.Value, null), n.index);
				return array;
			}
			if (IsStruct(type))
			{
				object target = current ?? New(type);
				Apply(target, new string[0], value);
				return target;
			}
			if (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False)
				return System.Convert.ChangeType(value.GetBoolean() ? 1 : 0, type);
			return System.Convert.ChangeType(value.GetDecimal(), type);
		}

		/// <summary>A new instance with every array empty and every nested struct new, recursively.</summary>
		public static object New(Type type)
		{
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			object o = Activator.CreateInstance(type);
			foreach (FieldInfo f in Fields(type))
				if (f.FieldType.IsArray || IsStruct(f.FieldType))
					f.SetValue(o, New(f.FieldType));
			return o;
		}

		static void CopyByName(object from, object to)
		{
			foreach (FieldInfo f in Fields(to.GetType()))
			{
				FieldInfo g = from.GetType().GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
				object v = g?.GetValue(from);
				if (v != null && g.FieldType == f.FieldType && g.DeclaringType != typeof(ProtocolHead))
					f.SetValue(to, v);
			}
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(ProtocolHead));
		}

		static bool IsStruct(Type type)
		{
			return type.IsClass && !type.IsArray && type != typeof(string);
		}
	}
}
