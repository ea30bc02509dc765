/*
 * Drives the property life cycle through AccomodationData, using owners made by TestData.NewUser.
 * Post inserts a property and learns its new id by listing the owner's properties and picking the
 * one with its unique name. The tests then check moderation, search by price and BHK, agent
 * search, booking and ads. A newly posted property is kept out of listings and search until
 * UnBlockProperty is called. Search passes an empty property_type and leaves the other criteria
 * unset, so only the state, the price range and an optional BHK narrow the results.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using static TestData;

// Properties: posting, moderation, search, listings, booking and ads. Each test posts in a
// state of its own, so searches see only that test's properties.
public class PropertyTests
{
    readonly AccomodationData data = new AccomodationData();

    /// <summary>
    /// Every field is fixed except the owner, state, price and BHK, so a test varies only what its
    /// searches filter on; bhk defaults to "2".
    /// </summary>
    int Post(AccomodationProperty owner, string state, double price, string bhk = "2")
    {
        var property = new AccomodationProperty
        {
            userid = owner.userid, propertyname = Unique("home"), req_type = "Sale", property_type = "Flat",
            category_name = "Apartment", construction_age = "New", furnish = "Semi", p_range = price,
            p_address = "2 Beach Road", countryname = "India", statename = state, cityname = "Panaji",
            pincode = 403001, bhk = bhk, total_floor = "4", floor_no = "2", facing = "East", bathroom = "2",
            covered_area = "900", features = "Lift", pimage1 = "1.jpg", pimage2 = "2.jpg", pimage3 = "3.jpg", pimage4 = "4.jpg",
        };
        data.InsertNewProperty(property);
        // The name is unique, so Single fails unless exactly one of the owner's properties carries
        // it.
        return (int)Single(Where(data.GetPropertybyUserid(owner.userid), "propertyname", property.propertyname))["property_id"];
    }

    /// <summary>
    /// The ids are sorted so that comparing them with an expected array does not depend on the
    /// order in which rows come back.
    /// </summary>
    static int[] Ids(DataTable rows) => rows.Rows.Cast<DataRow>().Select(r => (int)r["property_id"]).OrderBy(id => id).ToArray();

    DataTable Search(string state, decimal min, decimal max, string bhk = null) =>
        data.SearchProperty(new AccomodationProperty { property_type = "", statename = state, bhk = bhk }, min, max);

    [Fact]
    public void PostedPropertyIsInactiveUnbookedAndOnlyItsOwnerDeletesIt()
    {
        var owner = NewUser(data, Unique("owner"));
        int id = Post(owner, "Goa", 2500000);
        var row = Single(data.GetPropertybyPropertyName(id));
        // A new property starts with both p_isactive and bookingstatus false.
        Assert.Equal(new object[] { false, false, "Apartment", "2 Beach Road" },
            new[] { row["p_isactive"], row["bookingstatus"], row["category_name"], row["p_address"] });

        data.UpdateProperty(new AccomodationProperty { property_id = id, propertyname = "Sea View", p_range = 2600000, bhk = "3", category_name = "Villa" });
        row = Single(data.GetPropertybyPropertyName(id));
        // The price comes back as the double 2600000.0, which the object comparison requires.
        Assert.Equal(new object[] { "Sea View", 2600000.0, "3", "Villa" }, new[] { row["propertyname"], row["p_range"], row["bhk"], row["category_name"] });

        // A delete under a different userid leaves the row in place, so only the owner's userid
        // removes it.
        data.DeletePropertybyUser(new AccomodationProperty { property_id = id, userid = owner.userid + 1000 });
        Assert.Single(data.GetPropertybyPropertyName(id).Rows);
        data.DeletePropertybyUser(new AccomodationProperty { property_id = id, userid = owner.userid });
        Assert.Empty(data.GetPropertybyUserid(owner.userid).Rows);
    }

    [Fact]
    public void PropertyIsListedAndFoundOnlyWhileUnblocked()
    {
        var owner = NewUser(data, Unique("owner"));
        string state = Unique("state");
        int id = Post(owner, state, 500);
        Assert.Equal(owner.username, Single(Where(data.GetPropertyInfo(), "property_id", id))["username"]);
        // GetPropertyDetails carries the owner's user fields, here the firstname Asha that NewUser
        // sets.
        Assert.Equal("Asha", Single(data.GetPropertyDetails(id))["firstname"]);
        Assert.Empty(Where(data.GetAllProperty(), "property_id", id));
        Assert.Empty(Search(state, 0, 1000).Rows);

        data.UnBlockProperty(id);
        Assert.Single(Where(data.GetAllProperty(), "property_id", id));
        Assert.Single(Where(data.GetTopProperties(), "property_id", id));
        Assert.True(data.GetTopProperties().Rows.Count <= 4);
        // The state is unique to this test, so the search finds exactly this property once it is
        // unblocked.
        Assert.Equal(new[] { id }, Ids(Search(state, 0, 1000)));

        data.BlockProperty(id);
        Assert.Empty(Where(data.GetAllProperty(), "property_id", id));
        Assert.Empty(Search(state, 0, 1000).Rows);
    }

    [Fact]
    public void SearchKeepsPricesFromMinToMaxAndAppliesOnlyGivenCriteria()
    {
        var owner = NewUser(data, Unique("owner"));
        string state = Unique("state");
        // The prices are 100, 200 and 200.01. With min 100 and max 200, both ends are kept and
        // 200.01 is left out; the third property takes the default BHK "2".
        int atMin = Post(owner, state, 100, "2"), atMax = Post(owner, state, 200, "3"), above = Post(owner, state, 200.01);
        foreach (int id in new[] { atMin, atMax, above }) data.UnBlockProperty(id);
        Assert.Equal(new[] { atMin, atMax }, Ids(Search(state, 100, 200)));
        // BHK "3" keeps only atMax, the one property posted with that BHK.
        Assert.Equal(new[] { atMax }, Ids(Search(state, 0, 1000, "3")));
        // An empty BHK applies no BHK filter, just as null does, so all three properties are
        // returned.
        Assert.Equal(new[] { atMin, atMax, above }, Ids(Search(state, 0, 1000, "")));
    }

    [Fact]
    public void AgentsAreFoundByNameAndTheGivenPlaceAndTheNewestListed()
    {
        string name = Unique("agent");
        data.InsertAgents(new AccomodationProperty { a_name = name + " Rao", a_city = "Pune", a_state = "MH", a_country = "India" });
        data.InsertAgents(new AccomodationProperty { a_name = "Dr " + name, a_city = "Nagpur", a_state = "MH", a_country = "India" });
        // The name matches anywhere in a_name, so both "name Rao" and "Dr name" are found. The
        // empty a_state and the unset a_city filter nothing until a_city is set to Pune.
        var criteria = new AccomodationProperty { a_name = name, a_country = "India", a_state = "" };
        Assert.Equal(2, data.SearchAgents(criteria).Rows.Count);
        criteria.a_city = "Pune";
        Assert.Equal(name + " Rao", Single(data.SearchAgents(criteria))["a_name"]);
        // The agent inserted last is expected among GetTopAgents, which returns at most four rows.
        Assert.Single(Where(data.GetTopAgents(), "a_name", "Dr " + name));
        Assert.True(data.GetTopAgents().Rows.Count <= 4);
    }

    [Fact]
    public void BookingMarksThePropertyAndListsItForBookerAndOwner()
    {
        AccomodationProperty owner = NewUser(data, Unique("owner")), booker = NewUser(data, Unique("booker"));
        int booked = Post(owner, "Goa", 100), free = Post(owner, "Goa", 100);
        // Booking takes the property and the booker as bproperty_id and bkuser_id, not as
        // property_id and userid.
        data.BookProperty(new AccomodationProperty { bproperty_id = booked, bkuser_id = booker.userid });

        Assert.Equal(true, Single(data.GetPropertybyPropertyName(booked))["bookingstatus"]);
        var listed = Single(data.GetBookedPropertyList(new AccomodationProperty { bkuser_id = booker.userid }));
        Assert.Equal(booked, listed["property_id"]);
        var booking = Single(data.GetBookedPropertyByPID(new AccomodationProperty { bproperty_id = booked }));
        // The booking_id listed for the booker matches the one found by property id, so both views
        // read the same booking.
        Assert.Equal(new object[] { listed["booking_id"], booker.userid }, new[] { booking["booking_id"], booking["bkuser_id"] });
        Assert.Empty(data.GetBookedPropertyByPID(new AccomodationProperty { bproperty_id = free }).Rows);

        // Asked with the owner's userid, GetBookedPropertyName lists only the booked property and
        // not the free one.
        Assert.Equal(new[] { booked }, Ids(data.GetBookedPropertyName(owner.userid)));
        var details = Single(data.GetBookedPropertyDetails(booked));
        Assert.Equal(booker.username, details["username"]);
        // booking_date is not passed in, so it is checked only to fall within the last five
        // minutes.
        Assert.True((DateTime)details["booking_date"] > DateTime.Now.AddMinutes(-5));
    }

    [Fact]
    public void AdsAreListedWithTheirPropertyAndPlanAndModerated()
    {
        var owner = NewUser(data, Unique("owner"));
        int property = Post(owner, "Goa", 100);
        string plan = Unique("plan");
        data.InsertAdsPlan(new AccomodationProperty { plan_name = plan, plan_amount = 99, plan_validity = 30 });
        int planId = (int)Single(Where(data.GetAdsPlan(), "plan_name", plan))["plan_id"];
        data.InsertAds(new AccomodationProperty { userid = owner.userid, advname = "Open house", property_id = property, plan_id = planId,
            description = "Sunday", startdate = new DateTime(2026, 12, 1), enddate = new DateTime(2026, 12, 31) });

        var ad = Single(data.GetAdsbyUser(owner.userid));
        // A new ad starts with status true, unlike a new property, and comes back with its plan's
        // name and its end date.
        Assert.Equal(new object[] { true, plan, new DateTime(2026, 12, 31) }, new[] { ad["status"], ad["plan_name"], ad["enddate"] });
        Assert.Equal(Single(data.GetPropertybyPropertyName(property))["propertyname"], ad["propertyname"]);
        int id = (int)ad["adv_id"];
        Assert.Equal("Sunday", Single(data.GetAdsbyAdsid(id))["description"]);
        Assert.Equal(owner.username, Single(Where(data.GetAdsDetails(), "adv_id", id))["username"]);

        data.BlockAds(id);
        // BlockAds sets status to false, and UnBlockAds sets it back to true.
        Assert.Equal(false, Single(data.GetAdsbyAdsid(id))["status"]);
        data.UnBlockAds(id);
        Assert.Equal(true, Single(data.GetAdsbyAdsid(id))["status"]);
        data.DeleteAds(new AccomodationProperty { adv_id = id });
        Assert.Empty(data.GetAdsbyUser(owner.userid).Rows);
    }
}
