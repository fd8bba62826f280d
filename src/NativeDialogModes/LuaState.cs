/*
 * Declares shared building blocks for a Lua interpreter: delegate signatures for C# functions,
 * debug hooks and chunk writers, plus enums and constants for operators, call-frame flags,
 * expression kinds and opcode argument modes; a separate namespace holds a two-value dialog mode
 * enum.
 */
using NativeDialogModes;

namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
namespace UniLua
{
	public delegate int CSharpFunctionDelegate (ILuaState state);
	public delegate void LuaHookDelegate (ILuaState lua, LuaDebug ar);
	public delegate DumpStatus LuaWriter (byte[] bytes, int start, int length);
	internal delegate void PFuncDelegate<T> (ref T ud);
	public interface ILoadInfo
	{
		int ReadByte ();

		int PeekByte ();
	}

	public enum BinOpr
	{
		ADD,
		SUB,
		MUL,
		DIV,
		MOD,
		POW,
		CONCAT,
		EQ,
		LT,
		LE,
		NE,
		GT,
		GE,
		AND,
		OR,
		/// <summary>
		/// NOBINOPR takes implicit value 15 and comes after every real operator.
		/// </summary>
		NOBINOPR
	}

	public enum CallStatus
	{
		CIST_NONE = 0,
		CIST_LUA = 1,
		/// <summary>
		/// The explicit values are distinct powers of two, so flags can be OR-ed together;
		/// CIST_HOOKED has no value of its own and takes the next one after CIST_LUA, which is 2.
		/// </summary>
		CIST_HOOKED,
		CIST_REENTRY = 4,
		CIST_YIELDED = 8,
		CIST_YPCALL = 16,
		CIST_STAT = 32,
		CIST_TAIL = 64
	}

	public enum ClosureType
	{
		LUA,
		CSHARP
	}

	public enum DumpStatus
	{
		OK,
		ERROR
	}

	public enum ExpKind
	{
		VVOID,
		VNIL,
		VTRUE,
		VFALSE,
		VK,
		VKNUM,
		VNONRELOC,
		VLOCAL,
		VUPVAL,
		VINDEXED,
		VJMP,
		VRELOCABLE,
		VCALL,
		VVARARG
	}

	public static class LuaConstants
	{
		public const int LUA_NOREF = -2;
		public const int LUA_REFNIL = -1;
	}

	public enum LuaEq
	{
		LUA_OPEQ,
		LUA_OPLT,
		LUA_OPLE
	}

	public static class LuaLimits
	{
		public const int MAX_INT = 2147483645;
		public const int MAXUPVAL = 255;
		public const int LUAI_MAXCCALLS = 200;
		public const int MAXSTACK = 250;
	}

	internal struct OpCodeMode
	{
		public bool TMode;
		public bool AMode;
		public OpArgMask BMode;
		public OpArgMask CMode;
		public OpMode OpMode;
	}

	internal enum OpArgMask
	{
		OpArgN,
		OpArgU,
		OpArgR,
		OpArgK
	}

	internal enum OpMode
	{
		iABC,
		iABx,
		iAsBx,
		iAx
	}

	public enum UnOpr
	{
		MINUS,
		NOT,
		LEN,
		NOUNOPR
	}
}
