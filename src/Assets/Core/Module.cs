/*
 * Keeps one instance of T in a static field per closed generic type. Create builds the instance
 * through reflection, so T's parameterless constructor may be non-public. Destroy disposes the
 * instance and clears the field, and Instance is null before Create or after Destroy.
 */
using System.Reflection;
using System;

namespace Assets.Core
{
    /// <summary>
    /// 简单的模块系统。
    /// Lua : Module<LuaManager>.Instance.xxx
    /// C# : xxxModule.Instance.xxx
    /// </summary>
    public static class Module<T> where T : class, IDisposable
    {
        private static T _instance = null;

        /// <summary>
        /// 创建模块。
        /// </summary>
        public static T Create()
        {
            if (_instance != null)
            {
            }
            
            Type type = typeof(T);
            // Finds a parameterless constructor of any visibility; if T has none, ci is null and
            // Invoke throws.
            ConstructorInfo ci = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { }, new ParameterModifier[] { });
            _instance = (T)ci.Invoke(new object[] { });
            
            return _instance;
        }
    
        /// <summary>
        /// 销毁模块。
        /// </summary>
        public static void Destroy()
        {
            if (_instance != null)
            {
                _instance.Dispose();
                _instance = null;
            }
        }

        /// <summary>
        /// 获取当前模块实例。
        /// </summary>
        public static T Instance
        {
            get
            {
                return _instance;
            }
        }
    }
}
