/*
 * Table row contract: decode from a MemoryStream and expose an int key.
 */
using System.IO;

namespace Assets.Core.DataManager
{
    /// <summary>
    /// 表格数据基础接口
    /// </summary>
    public interface DataBase
    {
        void Decode(MemoryStream stream);
        int Key();
    }
}
