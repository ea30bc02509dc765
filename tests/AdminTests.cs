using System.Data;
using Xunit;
using static TestData;

// The admin account: sign-in, password change and recovery, through
// AccomodationData -> SqlClient -> stand-in -> MariaDB.
public class AdminTests
{
    readonly AccomodationData data = new AccomodationData();

    bool SignsIn(string password) =>
        data.AdminLoginData(new AccomodationProperty { AdminUsername = "admin", AdminPassword = password }).Rows.Count == 1;

    [Fact]
    public void SignInMatchesUsernameAndPassword()
    {
        var row = Single(data.AdminLoginData(new AccomodationProperty { AdminUsername = "admin", AdminPassword = "admin123" }));
        Assert.Equal("admin@example.com", row["AdminEmailid"]);
        // A wrong password yields no row rather than an exception, so SignsIn gives false.
        Assert.False(SignsIn("wrong"));
    }

    [Fact]
    public void ChangedPasswordSignsInAndTheOldOneNoLonger()
    {
        try
        {
            data.ChangePasswordAdmin(new AccomodationProperty { AdminUsername = "admin", AdminPassword = "n3w" });
            Assert.True(SignsIn("n3w"));
            Assert.False(SignsIn("admin123"));
        }
        finally
        {
            // Runs even when an assertion fails and puts the seeded password back, so that other
            // tests and the example program, which sign in with admin123 against the same
            // database, keep working.
            data.ChangePasswordAdmin(new AccomodationProperty { AdminUsername = "admin", AdminPassword = "admin123" });
        }
    }

    [Fact]
    public void RecoveryFindsTheAdminByEmail()
    {
        Assert.Equal("admin", Single(data.CheckAdminEmail(new AccomodationProperty { email = "admin@example.com" }))["AdminUsername"]);
        Assert.Empty(data.CheckAdminEmail(new AccomodationProperty { email = "nobody@example.com" }).Rows);
    }
}
