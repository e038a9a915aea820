/*
 * Tests bill numbering against a real TestBill table seeded with two PO bills and one SO bill. The
 * first test covers the overloads that open their own connection, including a customer filter and
 * a width. The second shows that the overload given a connection and a transaction sees that
 * transaction's uncommitted rows. Each test drops the table in finally.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Torvoza.Core;
using Xunit;

namespace Torvoza.EIP.Business.Tests
{
    [Collection("Database")]
    public class IDHelperTests
    {
        private const string Insert = "INSERT INTO TestBill (BillNo, Customer_ID) VALUES (@p0, @p1)";

        private static void CreateBillTable()
        {
            // CREATE OR REPLACE clears a table left behind by an aborted run.
            TestDatabase.Execute("CREATE OR REPLACE TABLE TestBill (BillNo VARCHAR(50), Customer_ID VARCHAR(50)) ENGINE=InnoDB");
            TestDatabase.Execute(Insert, "PO000007", "C1");
            TestDatabase.Execute(Insert, "PO000003", "C2");
            TestDatabase.Execute(Insert, "SO000042", "C2");
        }

        [Fact]
        public void GetBillNo_OnItsOwnConnection_GivesTheNextNumber()
        {
            CreateBillTable();
            try
            {
                // The highest PO number is PO000007, so the next is PO000008. SO000042 has another
                // prefix and is ignored.
                Assert.Equal("PO000008", IDHelper.GetBillNo("PO", "TestBill", "BillNo"));
                // Only C2's PO000003 counts, giving PO000004.
                Assert.Equal("PO000004", IDHelper.GetBillNo("PO", "TestBill", "BillNo", "C2"));
                // C3 has no bills, so numbering starts at 1, padded to width 4.
                Assert.Equal("PO0001", IDHelper.GetBillNo("PO", "TestBill", "BillNo", "C3", 4));
            }
            finally
            {
                TestDatabase.Execute("DROP TABLE TestBill");
            }
        }

        [Fact]
        public void GetBillNo_InsideTheCallersTransaction_CountsItsUncommittedRows()
        {
            CreateBillTable();
            try
            {
                Database db = DatabaseService.NewDatabase();
                using (DbConnection conn = db.CreateConnection())
                {
                    conn.Open();
                    using (DbTransaction trans = conn.BeginTransaction())
                    {
                        DbCommand insert = TestDatabase.Command(conn, Insert, "PO000008", "C1");
                        insert.Transaction = trans;
                        insert.ExecuteNonQuery();
                        // The uncommitted PO000008 is visible through trans, so the next number is
                        // PO000009.
                        Assert.Equal("PO000009", IDHelper.GetBillNo(db, conn, trans, "PO", "TestBill", "BillNo"));
                        trans.Rollback();
                    }
                }
                // After the rollback, a fresh connection sees PO000007 as the highest again.
                Assert.Equal("PO000008", IDHelper.GetBillNo("PO", "TestBill", "BillNo"));
            }
            finally
            {
                TestDatabase.Execute("DROP TABLE TestBill");
            }
        }
    }
}
