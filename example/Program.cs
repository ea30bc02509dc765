using System;
using System.Data;

// A caller of the data layer, as a sign-in page would be: signs the seeded admin in and prints
// the row that comes back.
class Program
{
    static void Main()
    {
        var admin = new AccomodationProperty { AdminUsername = "admin", AdminPassword = "admin123" };
        DataTable rows = new AccomodationData().AdminLoginData(admin);
        Console.WriteLine(rows.Rows.Count == 1 ? "Signed in:" : "Sign-in refused");
        foreach (DataRow row in rows.Rows)
            foreach (DataColumn column in rows.Columns)
                Console.WriteLine($"  {column.ColumnName} = {row[column]}");
    }
}
