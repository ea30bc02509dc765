/*
 * Tests user accounts and feedback end to end against AccomodationData, using the helpers imported
 * from TestData. Each test builds its own records under names from Unique, so its rows can be told
 * apart from any others in the store. It writes through one AccomodationData method and reads the
 * result back through another, so each assertion checks a pair of calls together.
 */
using System;
using System.Linq;
using Xunit;
using static TestData;

// Users: registration, sign-in, passwords, profile, user administration, feedback.
public class UserTests
{
    readonly AccomodationData data = new AccomodationData();

    [Fact]
    public void RegistrationStoresTheUserAndTakesItsNameAndEmail()
    {
        string name = Unique("user");
        Assert.False(data.CheckUserName(name));
        Assert.False(data.CheckUserEmail(name + "@example.com"));
        var user = NewUser(data, name);
        Assert.True(data.CheckUserName(name));
        Assert.True(data.CheckUserEmail(user.email));
        var row = Single(data.GetUserProfile(user.userid));
        // Assert.Equal compares the arrays element by element with Equals, so mobile must come
        // back as a boxed double like 9800000000.0, not as an integer or a string.
        Assert.Equal(new object[] { "Goa", new DateTime(1990, 5, 17), 9800000000.0, user.email, true },
            new[] { row["statename"], row["dob"], row["mobile"], row["email_id"], row["status"] });
    }

    [Fact]
    public void SignInNeedsTheRightPassword()
    {
        var user = NewUser(data, Unique("user"));
        Assert.True(data.CheckUserStatus(user));
        // Only the in-memory object changes, so sign-in now sends a wrong password for a user that
        // exists.
        user.password = "wrong";
        Assert.Empty(data.UserLoginData(user).Rows);
        Assert.False(data.CheckUserStatus(user));
    }

    [Fact]
    public void BlockedUserIsListedAndSignsInOnlyOnceUnblocked()
    {
        var user = NewUser(data, Unique("user"));
        Assert.Single(Where(data.GetAllUserList(), "username", user.username));
        // The password is still right here, so a false result from CheckUserStatus comes only from
        // the blocked status.
        data.BlockUser(user.userid);
        Assert.False(data.CheckUserStatus(user));
        Assert.Equal(false, Single(data.GetUserDetail(user.userid))["status"]);
        data.UnBlockUser(user.userid);
        Assert.True(data.CheckUserStatus(user));
    }

    [Fact]
    public void ChangedPasswordSignsInAndTheOldOneNoLonger()
    {
        var user = NewUser(data, Unique("user"));
        // Only username and password are set, so the change is looked up by username alone.
        data.ChangePasswordUser(new AccomodationProperty { username = user.username, password = "n3w" });
        // The user object still holds the original password, which must now fail.
        Assert.Empty(data.UserLoginData(user).Rows);
        user.password = "n3w";
        Assert.Equal(user.userid, Single(data.UserLoginData(user))["userid"]);
    }

    [Fact]
    public void RecoveryFindsTheUserByEmail()
    {
        var user = NewUser(data, Unique("user"));
        Assert.Equal(user.username, Single(data.CheckEmail(user))["username"]);
        // This email was never registered, so an empty table is the expected answer.
        Assert.Empty(data.CheckEmail(new AccomodationProperty { email = Unique("nobody") }).Rows);
    }

    [Fact]
    public void ProfileUpdateIsReadBack()
    {
        var user = NewUser(data, Unique("user"));
        user.firstname = "Meera";
        user.cityname = "Margao";
        user.pincode = 403601;
        user.email = Unique("new") + "@example.com";
        data.UpdateUserProfile(user);
        var row = Single(data.GetUserProfile(user.userid));
        // The pincode set as 403601 is expected back as the double 403601.0, and the username must
        // not change.
        Assert.Equal(new object[] { "Meera", "Margao", 403601.0, user.email, user.username },
            new[] { row["firstname"], row["cityname"], row["pincode"], row["email_id"], row["username"] });
    }

    [Fact]
    public void FeedbackIsListedNewestFirstAndDeleted()
    {
        string first = Unique("msg"), second = Unique("msg");
        data.InsertFeedback(new AccomodationProperty { username = "asha", email = "a@x.in", fmsg = first });
        data.InsertFeedback(new AccomodationProperty { username = "ravi", email = "r@x.in", fmsg = second });
        var messages = data.GetFeedback().Rows.Cast<System.Data.DataRow>().Select(r => r["fmsg"]).ToList();
        // IndexOf returns -1 for a missing message, so the first check stops a missing newer
        // message from passing. If the newer message sits at 0 and the older at 1, the test
        // passes.
        Assert.True(messages.IndexOf(second) >= 0 && messages.IndexOf(second) < messages.IndexOf(first));
        // The cast needs fbid to be stored as a boxed int.
        int fbid = (int)Single(Where(data.GetFeedback(), "fmsg", first))["fbid"];
        Assert.Equal("asha", Single(data.GetFeedBackbyFID(fbid))["username"]);
        data.DeleteFeedback(new AccomodationProperty { fbid = fbid });
        Assert.Empty(data.GetFeedBackbyFID(fbid).Rows);
    }

    [Fact]
    public void RepliesComeBackOnlyForTheirOwnFeedback()
    {
        string answered = Unique("msg"), other = Unique("msg");
        data.InsertFeedback(new AccomodationProperty { username = "asha", email = "a@x.in", fmsg = answered });
        data.InsertFeedback(new AccomodationProperty { username = "ravi", email = "r@x.in", fmsg = other });
        int fbid = (int)Single(Where(data.GetFeedback(), "fmsg", answered))["fbid"];
        data.InsertReply(new AccomodationProperty { fbid = fbid, username = "admin", rmsg = "Thanks" });
        var reply = Single(data.GetReplyByFID(fbid));
        Assert.Equal(new object[] { "admin", "Thanks" }, new[] { reply["username"], reply["rmsg"] });
        // A feedback item with no reply of its own must get no rows back.
        Assert.Empty(data.GetReplyByFID((int)Single(Where(data.GetFeedback(), "fmsg", other))["fbid"]).Rows);
    }
}
