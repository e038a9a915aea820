using System.Data.Common;
using Torvoza.Core;
using Xunit;

namespace Torvoza.EIP.Business.Tests
{
    /// <summary>Tests that change the database run one at a time and leave it as they found it.</summary>
    [CollectionDefinition("Database")]
    public class TestDatabase
    {
        static TestDatabase()
        {
            DatabaseService.ConnectionString = "Server=localhost;Database=eip;User ID=eip;Password=eip";
        }

        /// <summary>A command on conn with values bound as @p0, @p1, ...</summary>
        public static DbCommand Command(DbConnection conn, string sql, params object[] values)
        {
            DbCommand command = conn.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        public static void Execute(string sql, params object[] values)
        {
            using (DbConnection conn = DatabaseService.NewDatabase().CreateConnection())
            {
                conn.Open();
                Command(conn, sql, values).ExecuteNonQuery();
            }
        }
    }
}
