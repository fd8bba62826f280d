// Stand-in for UniLua: the two types that src/NativeDialogModes/LuaState.cs names.
namespace UniLua
{
    public interface ILuaState { }

    public class LuaDebug { }
}
