using System;
using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

// Reading the DataTables that AccomodationData returns; names are made unique per test, since the
// test classes share one database and run in parallel.
static class Rows
{
    public static DataRow Single(DataTable rows) => Single(rows.Rows);

    public static DataRow Single(IEnumerable rows) => (DataRow)Assert.Single(rows);

    public static DataRow[] Where(DataTable rows, string column, object value) =>
        rows.Rows.Cast<DataRow>().Where(row => Equals(row[column], value)).ToArray();

    public static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);
}
