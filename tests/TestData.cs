using System;
using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

// Reading the DataTables that AccomodationData returns, and data that tests start from. Names are
// made unique per test, since the test classes share one database and run in parallel.
static class TestData
{
    public static DataRow Single(DataTable rows) => Single(rows.Rows);

    public static DataRow Single(IEnumerable rows) => (DataRow)Assert.Single(rows);

    public static DataRow[] Where(DataTable rows, string column, object value) =>
        rows.Rows.Cast<DataRow>().Where(row => Equals(row[column], value)).ToArray();

    public static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 8);

    // Registers a user, as the registration page does, and reads back its userid.
    public static AccomodationProperty NewUser(AccomodationData data, string username)
    {
        var user = new AccomodationProperty
        {
            user_role = "user", username = username, password = "pw1", firstname = "Asha", lastname = "Rao",
            gender = "F", dob = new DateTime(1990, 5, 17), address = "1 Main Road", countryname = "India",
            statename = "Goa", cityname = "Panaji", pincode = 403001, mobile = 9800000000,
            email = username + "@example.com", seq_que = "pet", seq_ans = "cat", profile_image = "me.jpg",
        };
        data.RegisterUser(user);
        user.userid = (int)Single(data.UserLoginData(user))["userid"];
        return user;
    }
}
