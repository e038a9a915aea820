/*
 * Tests the SQL text built for numbered size columns named S1 to Sn. Each column is bracketed,
 * optionally prefixed in its name, and preceded by a table alias. The tests show that the parts
 * are joined with ", " or " OR ". The database-bound class edits the SysSetting rows SizeCount and
 * SizeQtyType and restores them in finally. The other class passes its field types explicitly.
 */
using System;
using Xunit;

namespace Torvoza.EIP.Business.Tests
{
    [Collection("Database")]
    public class SizeHelperDatabaseTests
    {
        private const string SetSetting = "UPDATE SysSetting SET Value = @p1 WHERE Name = @p0";

        [Fact]
        public void GetSizeCount_ReturnsTheConfiguredCount()
        {
            TestDatabase.Execute(SetSetting, "SizeCount", "12");
            try
            {
                Assert.Equal(12, SizeHelper.GetSizeCount());
            }
            finally
            {
                // Resets the value to 10, which the test treats as the baseline.
                TestDatabase.Execute(SetSetting, "SizeCount", "10");
            }
        }

        [Fact]
        public void BlankFieldType_FallsBackToTheConfiguredSizeQtyType()
        {
            try
            {
                // The setting must change before the call, because a blank field type is resolved
                // from it. DECIMAL gives Decimal(18,2) and INT gives INT.
                TestDatabase.Execute(SetSetting, "SizeQtyType", "DECIMAL");
                Assert.Equal("CAST(a.[S1] AS Decimal(18,2)) AS [S1]", SizeHelper.GetSizeFieldWithoutIsNull(1, "a."));
                TestDatabase.Execute(SetSetting, "SizeQtyType", "INT");
                Assert.Equal("CAST(0 AS INT) AS [S1]", SizeHelper.GetSizeFieldWithZero(1));
                Assert.Equal(" [S1] INT NULL", SizeHelper.GetSizeCreateField(1));
            }
            finally
            {
                TestDatabase.Execute(SetSetting, "SizeQtyType", "INT");
            }
        }
    }

    public class SizeHelperTests
    {
        [Fact]
        public void SelectLists()
        {
            Assert.Equal("ISNULL(a.[S1], 0) AS [S1], ISNULL(a.[S2], 0) AS [S2]", SizeHelper.GetSizeField(2, "a."));
            // With an empty alias no table prefix is written. "p" prefixes the source column name
            // and "q" the output alias.
            Assert.Equal("ISNULL([pS1], 0) AS [qS1]", SizeHelper.GetSizeField(1, "", "p", "q"));
            Assert.Equal("CAST(a.[pS1] AS INT) AS [qS1], CAST(a.[pS2] AS INT) AS [qS2]", SizeHelper.GetSizeFieldWithoutIsNullFieldEx(2, "a.", "p", "q", "INT"));
            Assert.Equal("CAST(0 AS INT) AS [qS1], CAST(0 AS INT) AS [qS2]", SizeHelper.GetSizeFieldWithZeroFieldEx(2, "q", "INT"));
            Assert.Equal("a.[S1], a.[S2]", SizeHelper.GetSizeFieldList(2, "a."));
            // The last argument, 2, becomes a multiplier written before each column.
            Assert.Equal("2 * a.[pS1], 2 * a.[pS2]", SizeHelper.GetSizeFieldList(2, "a.", "p", 2));
        }

        [Fact]
        public void TotalsAndSums()
        {
            Assert.Equal("(ISNULL(a.[S1], 0) + ISNULL(a.[S2], 0))", SizeHelper.GetSizeAddField(2, "a."));
            Assert.Equal("(ISNULL([pS1], 0) + ISNULL([pS2], 0)) AS [Qty]", SizeHelper.GetSizeAddField(2, "", "p", "Qty"));
            Assert.Equal("SUM(ISNULL(a.[S1], 0) + ISNULL(a.[S2], 0))", SizeHelper.GetSizeSumAddField(2, "a."));
            // One size gives a single ISNULL term inside the SUM.
            Assert.Equal("SUM(ISNULL([S1], 0)) AS [Qty]", SizeHelper.GetSizeSumAddField(1, asName: "Qty"));
            Assert.Equal("SUM(a.[S1]), SUM(a.[S2])", SizeHelper.GetSizeSinglSumField(2, "a."));
            // A multiplier of -1 negates each column inside its SUM, and "Q" prefixes the aliases
            // QS1 and QS2.
            Assert.Equal("SUM(-1 * a.[pS1]) AS [QS1], SUM(-1 * a.[pS2]) AS [QS2]", SizeHelper.GetSizeSinglSumAsField(2, "a.", "p", "Q", -1));
        }

        [Fact]
        public void ColumnDefinitions()
        {
            // Each definition starts with a space, and the definitions are joined by commas.
            Assert.Equal(" [pS1] Decimal(18,2) NULL, [pS2] Decimal(18,2) NULL", SizeHelper.GetSizeCreateFieldEx(2, "", "p", "Decimal(18,2)"));
        }

        [Fact]
        public void NonZeroConditions()
        {
            Assert.Equal("(ISNULL(a.[S1], 0) <> 0 OR ISNULL(a.[S2], 0) <> 0)", SizeHelper.GetSizeNotZero(2, "a."));
            // Here ISNULL wraps the SUM, whereas GetSizeNotZero wraps each column.
            Assert.Equal("(ISNULL(SUM(a.[pS1]), 0) <> 0 OR ISNULL(SUM(a.[pS2]), 0) <> 0)", SizeHelper.GetSizeSumNotZero(2, "a.", "p"));
        }

        [Fact]
        public void UpdateSetList()
        {
            // The arguments come in pairs: target alias and prefix, left source alias and prefix,
            // right source alias and prefix. The operator comes last.
            Assert.Equal("a.[S1] = ISNULL(b.[S1], 0) - ISNULL(c.[pS1], 0), a.[S2] = ISNULL(b.[S2], 0) - ISNULL(c.[pS2], 0)",
                SizeHelper.GetUpdateSizeField(2, "a.", "", "b.", "", "c.", "p", "-"));
        }

        [Fact]
        public void NoSizes_Throws()
        {
            // A size count of zero throws instead of returning an empty list.
            Assert.Throws<ArgumentOutOfRangeException>(() => SizeHelper.GetSizeField(0));
        }
    }
}
