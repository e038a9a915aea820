/*
 * Keeps one process-wide connection string, and each NewDatabase call builds a Database from
 * whatever value it holds at that moment.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Torvoza.Core
{
    public class DatabaseService
    {
        /// <summary>
        /// 数据库连接字符串，由调用程序在启动时设置
        /// </summary>
        public static string ConnectionString { get; set; }

        public static Database NewDatabase()
        {
            return new Database(ConnectionString);
        }
    }
}
