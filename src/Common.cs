/*
 * Produces bill numbers from a stored procedure and builds SQL text for a set of numbered size
 * columns. The IDHelper overloads fill in defaults and pass the same five inputs to
 * "pn_GetMaxBillIdByCustomerID", either on a Database of their own or on a connection and
 * transaction the caller gives. SizeHelper reads the size count from the "GetSizeCount" procedure,
 * and its builders emit one piece per column named prefix + "S" + index, for indexes 1 to
 * sizeCount. Each builder puts a separator before every piece and then removes the first one, so
 * sizeCount must be at least 1; at 0, Remove on the empty string throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;

using System.Data.Common;
using System.Data;
using System.Security.Cryptography;
using Torvoza.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Torvoza.EIP.Business
{
    public class IDHelper
    {
        public static string GetBillNo(string prefix, string tableName, string fieldName, string customer_ID, int billIDLength)
        {
            // Gets a new Database from DatabaseService for this call, so the procedure runs
            // outside any transaction the caller holds.
            Database db = DatabaseService.NewDatabase();
            using (DbCommand command = db.GetStoredProcCommand("pn_GetMaxBillIdByCustomerID"))
            {
                db.AddInParameter(command, "PreFix", DbType.String, prefix);
                db.AddInParameter(command, "TableName", DbType.String, tableName);
                db.AddInParameter(command, "FieldName", DbType.String, fieldName);
                db.AddInParameter(command, "Customer_ID", DbType.String, customer_ID);
                db.AddInParameter(command, "BillIDLen", DbType.Int16, billIDLength);
                // The output is declared with a size of 50, so the returned bill number can be at
                // most 50 characters.
                db.AddOutParameter(command, "MaxBillID", DbType.String, 50);
                db.ExecuteNonQuery(command);
                // The value is added as "MaxBillID" but read back as "@MaxBillID", so this lookup
                // relies on the provider adding the "@" prefix to parameter names.
                return command.Parameters["@MaxBillID"].Value.ToString();
            }
        }

        public static string GetBillNo(string prefix, string tableName, string fieldName, string customer_ID)
        {
            // Uses a bill-number length of 6 when the caller gives none.
            return GetBillNo(prefix, tableName, fieldName, customer_ID, 6);
        }

        public static string GetBillNo(string prefix, string tableName, string fieldName)
        {
            // Passes an empty customer ID, so this form produces the number without a customer.
            return GetBillNo(prefix, tableName, fieldName, "");
        }

        public static string GetBillNo(Database db, DbConnection conn, DbTransaction trans, string prefix, string tableName, string fieldName)
        {
            // Uses the caller's connection with an empty customer ID and a length of 6.
            return GetBillNo(db, conn, trans, prefix, tableName, fieldName, "", 6);
        }

        /// <summary>
        /// Joins the caller's unit of work: the command is bound to conn and, when trans is given,
        /// to trans. Nothing here opens the connection, so the caller must open it first.
        /// </summary>
        public static string GetBillNo(Database db, DbConnection conn, DbTransaction trans, string prefix, string tableName, string fieldName, string customer_ID, int billIDLength)
        {
            using (DbCommand command = db.GetStoredProcCommand("pn_GetMaxBillIdByCustomerID"))
            {
                command.Connection = conn;
                // A null trans leaves the command without a transaction, so it runs only on the
                // connection.
                if (trans != null)
                    command.Transaction = trans;
                db.AddInParameter(command, "PreFix", DbType.String, prefix);
                db.AddInParameter(command, "TableName", DbType.String, tableName);
                db.AddInParameter(command, "FieldName", DbType.String, fieldName);
                db.AddInParameter(command, "Customer_ID", DbType.String, customer_ID);
                db.AddInParameter(command, "BillIDLen", DbType.Int16, billIDLength);
                db.AddOutParameter(command, "MaxBillID", DbType.String, 50);
                // Runs through command.ExecuteNonQuery rather than db.ExecuteNonQuery, so the
                // Database does not replace the connection set above.
                command.ExecuteNonQuery();
                return command.Parameters["@MaxBillID"].Value.ToString();
            }
        }
    }

    public class SizeHelper
    {
        /// <summary>
        /// 获取尺码个数
        /// </summary>
        /// <returns></returns>
        public static int GetSizeCount()
        {
            Database db = DatabaseService.NewDatabase();
            using (DbCommand command = db.GetStoredProcCommand("GetSizeCount"))
            {
                // The count is declared as a string output of size 4 and is turned into an int by
                // ConvertService.ConvertToInt.
                db.AddOutParameter(command, "SizeCount", DbType.String, 4);
                db.ExecuteNonQuery(command);
                return ConvertService.ConvertToInt(db.GetParameterValue(command, "SizeCount"));
            }
        }
        /// <summary>
        /// 生成SQL尺码数查询脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeField(int sizeCount, string alias = "", string prefix = "", string asName = "")
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // Alias is joined directly to the bracketed name, so it must include its trailing
                // dot. For example, sizeCount 2 with alias "a." gives "ISNULL(a.[S1], 0) AS [S1],
                // ISNULL(a.[S2], 0) AS [S2]" once the leading ", " is removed.
                str += string.Format(", ISNULL({0}[{1}S{2}], 0) AS [{3}S{2}]", alias, prefix, i, asName);
            }
            return str.Remove(0, 2);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本
        /// 不用ISNULL
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeFieldWithoutIsNull(int sizeCount, string alias = "", string prefix = "", string asName = "")
        {
            // Passes an empty type, so the column type is chosen from the size-quantity setting.
            return GetSizeFieldWithoutIsNullFieldEx(sizeCount, alias, prefix, asName, string.Empty);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本【重载】
        /// 增加字段类型为输入参数
        /// 不用ISNULL
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="asName">字段的别名</param>
        /// <param name="sFieldType">字段类型 如：INIT/DECIMAL(18,2)</param>
        /// <returns></returns>
        public static string GetSizeFieldWithoutIsNullFieldEx(int sizeCount, string alias = "", string prefix = "", string asName = "", string sFieldType = "")
        {
            string str = "";
            // A blank type becomes Decimal(18,2) or INT, depending on
            // Common.Dal.Commons.SizeQtyTypeIsDecimal().
            if (string.IsNullOrWhiteSpace(sFieldType))
                sFieldType = Common.Dal.Commons.SizeQtyTypeIsDecimal() ? "Decimal(18,2)" : "INT";

            for (int i = 1; i <= sizeCount; i++)
            {
                // The column is cast to the chosen type rather than wrapped in ISNULL, so NULL
                // values stay NULL in the result.
                str += string.Format(", CAST({0}[{1}S{2}] AS {3}) AS [{4}S{2}]", alias, prefix, i, sFieldType, asName);
            }
            return str.Remove(0, 2);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本(字段值全部设置为0)
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeFieldWithZero(int sizeCount, string asName = "")
        {
            // Passes an empty type, so the zero columns take the type from the size-quantity
            // setting.
            return GetSizeFieldWithZeroFieldEx(sizeCount, asName, string.Empty);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本(字段值全部设置为0)
        /// 增加字段类型为输入参数
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="sFieldType">字段类型 如：INIT/DECIMAL(18,2)</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeFieldWithZeroFieldEx(int sizeCount, string asName = "", string sFieldType = "")
        {
            string str = "";
            if (string.IsNullOrWhiteSpace(sFieldType))
                sFieldType = Common.Dal.Commons.SizeQtyTypeIsDecimal() ? "Decimal(18,2)" : "INT";

            for (int i = 1; i <= sizeCount; i++)
            {
                // For example, sizeCount 2 with asName "T" and type INT gives "CAST(0 AS INT) AS
                // [TS1], CAST(0 AS INT) AS [TS2]". These constant columns can match the shape of a
                // query that reads real size columns.
                str += string.Format(", CAST(0 AS {0}) AS [{1}S{2}]", sFieldType, asName, i);
            }
            return str.Remove(0, 2);
        }

        /// <summary>
        /// 生成SQL尺码数量相加的查询脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeAddField(int sizeCount, string alias = "", string prefix = "", string asName = "")
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // Each term is preceded by " + ", and the Remove(0, 3) below takes off the first
                // one.
                str += string.Format(" + ISNULL({0}[{1}S{2}], 0)", alias, prefix, i);
            }
            if (string.IsNullOrEmpty(asName))
                return string.Format("({0})", str.Remove(0, 3));
            else
                return string.Format("({0}) AS [{1}]", str.Remove(0, 3), asName);
        }

        /// <summary>
        /// 生成SQL尺码数量相加的查询脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeSumAddField(int sizeCount, string alias = "", string prefix = "", string asName = "")
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // Builds the same per-row sum as GetSizeAddField. The SUM below then totals it
                // over the grouped rows, giving one figure for all sizes and rows.
                str += string.Format(" + ISNULL({0}[{1}S{2}], 0)", alias, prefix, i);
            }
            if (string.IsNullOrEmpty(asName))
                return string.Format("SUM({0})", str.Remove(0, 3));
            else
                return string.Format("SUM({0}) AS [{1}]", str.Remove(0, 3), asName);
        }

        /// <summary>
        /// 生成SQL尺码数创建表结构脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <returns></returns>
        public static string GetSizeCreateField(int sizeCount, string alias = "", string prefix = "")
        {
            // Passes an empty type, so the column type is chosen from the size-quantity setting.
            return GetSizeCreateFieldEx(sizeCount, alias, prefix, string.Empty);
        }

        /// <summary>
        /// 生成SQL尺码数创建表结构脚本【重载】
        /// 增加字段类型为输入参数
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="sFieldType">字段类型 如：INIT/DECIMAL(18,2)</param>
        /// <returns></returns>
        public static string GetSizeCreateFieldEx(int sizeCount, string alias = "", string prefix = "", string sFieldType = "")
        {
            string str = "";
            if (string.IsNullOrWhiteSpace(sFieldType))
                sFieldType =  Common.Dal.Commons.SizeQtyTypeIsDecimal() ? "Decimal(18,2)" : "INT";

            for (int i = 1; i <= sizeCount; i++)
            {
                // Only the comma is removed below, so the result keeps a leading space, for
                // example " [S1] INT NULL, [S2] INT NULL". Every column allows NULL.
                str += string.Format(", {0}[{1}S{2}] {3} NULL", alias, prefix, i, sFieldType);
            }
            return str.Remove(0, 1);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <returns></returns>
        public static string GetSizeFieldList(int sizeCount, string alias = "", string prefix = "", int multiple = 1)
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // A multiple of 1 adds nothing. Any other value is written in front of the column,
                // so multiple -1 gives "-1 * a.[S1]".
                str += string.Format(", {0}{1}[{2}S{3}]", multiple == 1 ? "" : multiple.ToString() + " * ", alias, prefix, i);
            }
            return str.Remove(0, 2);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <returns></returns>
        public static string GetSizeSinglSumField(int sizeCount, string alias = "", string prefix = "", int multiple = 1)
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // Each column is summed on its own, and the columns have no AS name, so the result
                // set uses positional, unnamed columns.
                str += string.Format(", SUM({0}{1}[{2}S{3}])", multiple == 1 ? "" : multiple.ToString() + " * ", alias, prefix, i);
            }
            return str.Remove(0, 2);
        }

        /// <summary>
        /// 生成SQL尺码数查询脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <param name="asName">字段的别名</param>
        /// <returns></returns>
        public static string GetSizeSinglSumAsField(int sizeCount, string alias = "", string prefix = "", string asName = "", int multiple = 1)
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // Like GetSizeSinglSumField, but each sum is named asName + "S" + index, for
                // example "SUM(2 * a.[S1]) AS [TS1]" for multiple 2.
                str += string.Format(", SUM({0}{1}[{2}S{3}]) AS [{4}S{3}]", multiple == 1 ? "" : multiple.ToString() + " * ", alias, prefix, i, asName);
            }
            return str.Remove(0, 2);
        }

        /// <summary>
        /// 生成SQL尺码数是否非空判断脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <returns></returns>
        public static string GetSizeNotZero(int sizeCount, string alias = "", string prefix = "")
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // Missing values are treated as 0. Remove(0, 4) takes off the first " OR ", and
                // the parentheses let the condition be joined with AND in a WHERE clause.
                str += string.Format(" OR ISNULL({0}[{1}S{2}], 0) <> 0", alias, prefix, i);
            }
            return string.Format("({0})", str.Remove(0, 4));
        }

        /// <summary>
        /// 生成SQL尺码数是否非空判断脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="alias">表名的别名</param>
        /// <param name="prefix">尺码字段的前缀</param>
        /// <returns></returns>
        public static string GetSizeSumNotZero(int sizeCount, string alias = "", string prefix = "")
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // SUM is inside ISNULL, so this tests group totals and fits a HAVING clause rather
                // than a WHERE clause.
                str += string.Format(" OR ISNULL(SUM({0}[{1}S{2}]), 0) <> 0", alias, prefix, i);
            }
            return string.Format("({0})", str.Remove(0, 4));
        }

        /// <summary>
        /// 生成SQL尺码相加修改的脚本
        /// </summary>
        /// <param name="sizeCount">尺码数</param>
        /// <param name="updateFieldAlias">修改字段的别名</param>
        /// <param name="updateFieldPrefix">修改字段的前缀</param>
        /// <param name="field1Alias">计算项目1的别名</param>
        /// <param name="field1Prefix">计算项目1的前缀</param>
        /// <param name="field2Alias">计算项目2的别名</param>
        /// <param name="field2Prefix">计算项目2的前缀</param>
        /// <param name="operatorCode">1+1的运算符</param>
        /// <returns></returns>
        public static string GetUpdateSizeField(int sizeCount, string updateFieldAlias = "", string updateFieldPrefix = "", string field1Alias = "", string field1Prefix = "", string field2Alias = "", string field2Prefix = "", string operatorCode = "+")
        {
            string str = "";
            for (int i = 1; i <= sizeCount; i++)
            {
                // For example, sizeCount 1 with field1Alias "a.", field2Alias "b." and
                // operatorCode "-" gives "[S1] = ISNULL(a.[S1], 0) - ISNULL(b.[S1], 0)". The
                // operator is inserted as given, and both operands default NULL to 0.
                str += string.Format(", {0}[{1}S{2}] = ISNULL({3}[{4}S{2}], 0) {5} ISNULL({6}[{7}S{2}], 0)", updateFieldAlias, updateFieldPrefix, i, field1Alias, field1Prefix, operatorCode, field2Alias, field2Prefix);
            }
            return str.Remove(0, 2);
        }
    }
}
