/*
 * Sets the shared connection string from the first argument or a built-in default, then opens a
 * connection and makes sure a bill table exists. Inside one transaction it draws a bill number,
 * inserts it and commits. Afterwards it asks for the next number without passing a connection, and
 * prints SQL fragments for the configured number of size columns.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Torvoza.Core;
using Torvoza.EIP.Business;

// A calling program: sets the connection string once, then takes bill numbers and builds size SQL.
DatabaseService.ConnectionString = args.Length > 0 ? args[0] : "Server=localhost;Database=eip;User ID=eip;Password=eip";
// NewDatabase reads ConnectionString at the moment of the call, so the assignment above must come
// first.
Database db = DatabaseService.NewDatabase();

using (DbConnection conn = db.CreateConnection())
{
    conn.Open();
    DbCommand create = conn.CreateCommand();
    create.CommandText = "CREATE TABLE IF NOT EXISTS ExampleBill (BillNo VARCHAR(50), Customer_ID VARCHAR(50))";
    create.ExecuteNonQuery();

    using (DbTransaction trans = conn.BeginTransaction())
    {
        // Passing conn and trans runs the number lookup in the same transaction as the insert
        // below, so uncommitted rows in that transaction are counted.
        string billNo = IDHelper.GetBillNo(db, conn, trans, "EX", "ExampleBill", "BillNo");
        DbCommand insert = conn.CreateCommand();
        // Binding the insert to trans puts it under the Commit that follows, together with the
        // lookup.
        insert.Transaction = trans;
        insert.CommandText = "INSERT INTO ExampleBill (BillNo) VALUES (@BillNo)";
        DbParameter parameter = insert.CreateParameter();
        parameter.ParameterName = "@BillNo";
        parameter.Value = billNo;
        insert.Parameters.Add(parameter);
        insert.ExecuteNonQuery();
        trans.Commit();
        Console.WriteLine("Saved bill:    " + billNo);
    }
}

// This overload takes no connection and runs after the commit, so the saved bill is seen and the
// number printed follows it.
Console.WriteLine("Next bill no.: " + IDHelper.GetBillNo("EX", "ExampleBill", "BillNo"));

// The count is read once and passed to every builder, so all fragments cover the same columns.
int sizeCount = SizeHelper.GetSizeCount();
Console.WriteLine("Size count:    " + sizeCount);
Console.WriteLine("Select list:   " + SizeHelper.GetSizeField(sizeCount, "a."));
Console.WriteLine("Total:         " + SizeHelper.GetSizeAddField(sizeCount, "a.", "", "Qty"));
Console.WriteLine("Non-zero:      " + SizeHelper.GetSizeNotZero(sizeCount, "a."));
