/*
 * Calls the stored procedure GetSizeQtyType and reads its 20-character output parameter to decide
 * whether size quantities are decimals. Only a value equal to DECIMAL, ignoring case, gives true.
 * Convert.ToString turns a null or DBNull output into an empty string, which gives false.
 */
using System;
using System.Data;
using System.Data.Common;
using Torvoza.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Torvoza.EIP.Common.Dal
{
    public class Commons
    {
        /// <summary>
        /// 尺码数量类型是否为小数
        /// </summary>
        /// <returns></returns>
        public static bool SizeQtyTypeIsDecimal()
        {
            Database db = DatabaseService.NewDatabase();
            using (DbCommand command = db.GetStoredProcCommand("GetSizeQtyType"))
            {
                db.AddOutParameter(command, "SizeQtyType", DbType.String, 20);
                db.ExecuteNonQuery(command);
                return string.Equals(Convert.ToString(db.GetParameterValue(command, "SizeQtyType")), "DECIMAL", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
