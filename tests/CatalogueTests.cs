/*
 * Exercises the catalogue tables through AccomodationData's insert, update, delete and list calls.
 * Each test adds rows with Unique names, finds them in the full lists with TestData.Where, and
 * reads their generated ids back from those rows. A second row is added beside the one under test,
 * so that a delete or update can be shown to leave its neighbour alone.
 */
using System.Linq;
using Xunit;
using static TestData;

// The catalogue: agents, property types and categories, locations, ad plans.
public class CatalogueTests
{
    readonly AccomodationData data = new AccomodationData();

    [Fact]
    public void AgentsAreAddedListedAndDeleted()
    {
        // Two agents are added so that, after a is deleted, b still being listed shows that the
        // delete removed only the given agentid.
        string a = Unique("agent"), b = Unique("agent");
        foreach (var name in new[] { a, b })
            data.InsertAgents(new AccomodationProperty { a_name = name, a_city = "Pune", a_state = "MH", a_country = "India", a_mobile = "0200", a_email = "a@x.in", a_image = "a.jpg" });
        var agent = Single(Where(data.GetAgents(), "a_name", a));
        Assert.Equal("0200", agent["a_mobile"]);
        // DeleteAgent takes the id inside an AccomodationProperty, whereas the property type,
        // category, city, state and country deletes take a bare int.
        data.DeleteAgent(new AccomodationProperty { agentid = (int)agent["agentid"] });
        Assert.Empty(Where(data.GetAgents(), "a_name", a));
        Assert.Single(Where(data.GetAgents(), "a_name", b));
    }

    [Fact]
    public void PropertyTypesAreAddedUpdatedAndDeleted()
    {
        string a = Unique("type"), b = Unique("type"), renamed = Unique("type");
        data.InsertPropertyType(new AccomodationProperty { property_type = a });
        data.InsertPropertyType(new AccomodationProperty { property_type = b });
        int id = (int)Single(Where(data.GetPropertyType(), "property_type", a))["ptype_id"];
        data.UpdatePropertyType(new AccomodationProperty { ptype_id = id, property_type = renamed });
        // The renamed row keeps its ptype_id: the row found under the new name carries the id that
        // was read before the update.
        Assert.Equal(id, Single(Where(data.GetPropertyType(), "property_type", renamed))["ptype_id"]);
        data.DeletePropertyType(id);
        Assert.Empty(Where(data.GetPropertyType(), "ptype_id", id));
        Assert.Single(Where(data.GetPropertyType(), "property_type", b));
    }

    [Fact]
    public void CategoriesBelongToTheTypeTheyAreNamedBy()
    {
        string flat = Unique("type"), plot = Unique("type"), category = Unique("cat");
        data.InsertPropertyType(new AccomodationProperty { property_type = flat });
        data.InsertPropertyType(new AccomodationProperty { property_type = plot });
        // A category is linked to its type by the type's name, passed as text in property_type,
        // and the listed row shows that name in its property_type column.
        data.InsertPropertyCategory(new AccomodationProperty { property_type = flat, category_name = category });
        data.InsertPropertyCategory(new AccomodationProperty { property_type = plot, category_name = "corner" });
        var row = Single(Where(data.GetPropertyCategory(), "category_name", category));
        Assert.Equal(flat, row["property_type"]);
        // Since flat is a fresh type, its list must hold exactly this one category; the "corner"
        // category added under plot must not show up here.
        Assert.Equal(new[] { category }, data.GetPropertyCategorybyType(flat).Rows.Cast<System.Data.DataRow>().Select(r => r["category_name"]));

        int id = (int)row["pcategory_id"];
        // Updating with property_type = plot moves the category: the list for flat becomes empty,
        // and the list for plot gains "penthouse".
        data.UpdatePropertyCategory(new AccomodationProperty { pcategory_id = id, property_type = plot, category_name = "penthouse" });
        Assert.Empty(data.GetPropertyCategorybyType(flat).Rows);
        Assert.Single(Where(data.GetPropertyCategorybyType(plot), "category_name", "penthouse"));
        data.DeletePropertyCategory(id);
        // After the delete, plot is left with only the "corner" category added at the start.
        Assert.Equal("corner", Single(data.GetPropertyCategorybyType(plot))["category_name"]);
    }

    [Fact]
    public void LocationsListOnlyTheChildrenOfTheirParent()
    {
        // Every name is fresh, so each country has exactly one state and each state exactly one
        // city, and Single can check that the lookups by parent return only those children.
        string india = Unique("country"), nepal = Unique("country"), goa = Unique("state"), bagmati = Unique("state");
        data.InsertCountry(new AccomodationProperty { countryname = india });
        data.InsertCountry(new AccomodationProperty { countryname = nepal });
        data.InsertState(new AccomodationProperty { countryname = india, statename = goa });
        data.InsertState(new AccomodationProperty { countryname = nepal, statename = bagmati });
        data.InsertCity(new AccomodationProperty { countryname = india, statename = goa, cityname = "Panaji" });
        data.InsertCity(new AccomodationProperty { countryname = nepal, statename = bagmati, cityname = "Kathmandu" });

        var state = Single(data.GetStateByCountry(india));
        Assert.Equal(goa, state["statename"]);
        Assert.Equal(india, Single(Where(data.GetStates(), "statename", goa))["countryname"]);
        var city = Single(data.GetCitiesbyState(goa));
        Assert.Equal("Panaji", city["cityname"]);
        var listed = Single(Where(data.GetCities(), "city_id", city["city_id"]));
        // GetCities returns the state and country names alongside each city, which are compared
        // here as objects.
        Assert.Equal(new object[] { goa, india }, new[] { listed["statename"], listed["countryname"] });

        // The deletes run city, state, country, the reverse of the order of insertion, and after
        // each step the parent's child list is checked to be empty.
        data.DeleteCity((int)city["city_id"]);
        Assert.Empty(data.GetCitiesbyState(goa).Rows);
        data.DeleteState((int)state["state_id"]);
        Assert.Empty(data.GetStateByCountry(india).Rows);
        data.DeleteCountry((int)Single(Where(data.GetCountries(), "countryname", india))["country_id"]);
        Assert.Empty(Where(data.GetCountries(), "countryname", india));
        Assert.Single(Where(data.GetCountries(), "countryname", nepal));
    }

    [Fact]
    public void AdPlansAreAddedUpdatedReadAndDeleted()
    {
        string gold = Unique("plan"), silver = Unique("plan");
        data.InsertAdsPlan(new AccomodationProperty { plan_name = gold, plan_amount = 999.5, plan_validity = 30 });
        data.InsertAdsPlan(new AccomodationProperty { plan_name = silver, plan_amount = 499, plan_validity = 15 });
        int id = (int)Single(Where(data.GetAdsPlan(), "plan_name", gold))["plan_id"];
        data.UpdateAdsPlan(new AccomodationProperty { plan_id = id, plan_name = gold, plan_amount = 1299.75, plan_validity = 60 });
        var plan = Single(data.GetAdsPlanName(id));
        // Validity is expected back as the double 60.0: the values are compared as objects, so an
        // int 60 would not equal it.
        Assert.Equal(new object[] { gold, 1299.75, 60.0 }, new[] { plan["plan_name"], plan["plan_amount"], plan["plan_validity"] });
        data.DeleteAdsPlan(id);
        // Reading a deleted plan by its id gives an empty table rather than an error.
        Assert.Empty(data.GetAdsPlanName(id).Rows);
        Assert.Single(Where(data.GetAdsPlan(), "plan_name", silver));
    }
}
