/*
 * Wraps the site's database calls in one class. Each public method builds a SqlCommand for a
 * stored procedure, mostly named after the method, binds values taken from an AccomodationProperty
 * object or from plain arguments, and runs it against the single SqlConnection this instance
 * holds. Read methods fill a new DataTable through a SqlDataAdapter and return it. Write methods
 * open the connection, call ExecuteNonQuery and close it in a finally block, and three checks turn
 * an ExecuteScalar result into a bool. The cmd, da and dt fields are shared by every method and
 * replaced on each call, so they only describe the latest call, and no method requires another to
 * run first on the same instance.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
/// <summary>
/// One instance owns one connection; the constructor body is empty, so creating an instance costs
/// only the field initializers and a closed connection object.
/// </summary>
public class AccomodationData
{
    /// <summary>
    /// Reassigned by every read method to a new adapter bound to that method's command; nothing
    /// reads it after the method returns.
    /// </summary>
    SqlDataAdapter da;
    /// <summary>
    /// Replaced at the start of every method, and a new SqlCommand starts with an empty Parameters
    /// collection, so parameters never carry over from one call to the next.
    /// </summary>
    SqlCommand cmd;
    /// <summary>
    /// Built once per instance from the connectionStrings entry named "conn" in the application
    /// configuration; if that entry is absent the indexer returns null and creating the instance
    /// throws a NullReferenceException. The connection starts closed and is open only during a
    /// write or check, or while an adapter fills a table.
    /// </summary>
    SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["conn"].ConnectionString);
    /// <summary>
    /// Points at the table returned by the most recent read; the caller receives that same object,
    /// and the next read makes this field point at a new table.
    /// </summary>
    DataTable dt;

	/// <summary>
	/// Field initializers run before this body, so the connection object already exists here, still
	/// closed.
	/// </summary>
	public AccomodationData()
	{
		

	}
    /// <summary>
    /// Runs CheckAdminLogin with the admin username and password and returns whatever rows it
    /// selects; this method computes no success flag, so the caller must judge the login from the
    /// rows. Zero rows still return an empty table, never null.
    /// </summary>
    public DataTable AdminLoginData(AccomodationProperty AP)
    {
        cmd = new SqlCommand("CheckAdminLogin", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Uname", AP.AdminUsername);
        cmd.Parameters.AddWithValue("@Pass", AP.AdminPassword);
        // Fill opens the closed connection itself and closes it again afterward, which is why the
        // read methods, unlike the writes, never call Open or Close.
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        // Any exception from the procedure or the connection propagates to the caller, because
        // there is no try here.
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Sends only the username and the new password; no old password is part of this call.
    /// </summary>
    public void ChangePasswordAdmin(AccomodationProperty AP)
    {
        cmd = new SqlCommand("ChangePasswordAdmin", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UName", AP.AdminUsername);
        cmd.Parameters.AddWithValue("@Password", AP.AdminPassword);
        // Open sits before the try, so if it throws there is nothing to close; once it succeeds,
        // the finally closes the connection even when ExecuteNonQuery throws, leaving it closed
        // for the next call on this instance.
        con.Open();
        try
        {
            // The affected-row count is discarded, so a username that matches nothing completes
            // with no sign to the caller.
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Returns the rows CheckAdminEmail selects for AP.email; an empty table is the only "nothing
    /// found" signal available from this method.
    /// </summary>
    public DataTable CheckAdminEmail(AccomodationProperty AP)
    {
        cmd = new SqlCommand("CheckAdminEmail", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Email", AP.email);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Takes no parameters and loads the procedure's full result into memory at once.
    /// </summary>
    public DataTable GetAllUserList()
    {
        cmd = new SqlCommand("GetAllUserList", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    /// <summary>
    /// AddWithValue infers the SQL type from the CLR value, so the int UserID goes out as an int
    /// parameter.
    /// </summary>
    public DataTable GetUserDetail(int UserID)
    {
        cmd = new SqlCommand("GetUserDetail", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UID", UserID);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    /// <summary>
    /// Same shape as UnBlockUser: both take one user id and differ only in the procedure they run;
    /// neither returns anything showing whether a row changed, so repeating a call just runs the
    /// procedure again.
    /// </summary>
    public void BlockUser(int UserID)
    {
       cmd = new SqlCommand("BlockUser", con);
       cmd.CommandType = CommandType.StoredProcedure;
       cmd.Parameters.AddWithValue("@UID", UserID);
       con.Open();
       try
       {
           cmd.ExecuteNonQuery();
       }
       finally
       {
           con.Close();
       }
    }

    public void UnBlockUser(int UserID)
    {
        cmd = new SqlCommand("UnBlockUser", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UID", UserID);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Copies seven agent fields from AP. A field left null on AP becomes a parameter with a null
    /// Value, which SqlClient does not send at all, so the procedure either uses its declared
    /// default or fails for a missing parameter.
    /// </summary>
    public void InsertAgents(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertAgents", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Name", AP.a_name);
        cmd.Parameters.AddWithValue("@ACity", AP.a_city);
        cmd.Parameters.AddWithValue("@AState", AP.a_state);
        cmd.Parameters.AddWithValue("@ACountry", AP.a_country);
        cmd.Parameters.AddWithValue("@AMobile", AP.a_mobile);
        cmd.Parameters.AddWithValue("@AEmail", AP.a_email);
        cmd.Parameters.AddWithValue("@AImage", AP.a_image);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }

    }

    /// <summary>
    /// Reads only AP.agentid; every other field of AP is ignored.
    /// </summary>
    public void DeleteAgent(AccomodationProperty AP)
    {
        cmd = new SqlCommand("DeleteAgent", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("AID", AP.agentid);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }
    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetAgents()
    {

        cmd = new SqlCommand("GetAgents", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    /// <summary>
    /// Takes no parameters; the returned table is new on each call.
    /// </summary>
    public DataTable GetPropertyType()
    {
        cmd = new SqlCommand("GetPropertyType", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    /// <summary>
    /// Sends only the type name; the id that UpdatePropertyType and DeletePropertyType take is not
    /// returned here and can only be read back through GetPropertyType.
    /// </summary>
    public void InsertPropertyType(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertPropertyType", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PType", AP.property_type);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void UpdatePropertyType(AccomodationProperty AP)
    {
        cmd = new SqlCommand("UpdatePropertyType", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PTypeId", AP.ptype_id);
        cmd.Parameters.AddWithValue("@PType", AP.property_type);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Takes the id as a plain int, while the insert and update above take an AP object.
    /// </summary>
    public void DeletePropertyType(int ptype_id)
    {
        cmd = new SqlCommand("DeletePropertyType", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PTypeId", ptype_id);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Links the category to its type by passing the type's name in AP.property_type, not an id.
    /// </summary>
    public void InsertPropertyCategory(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertPropertyCategory", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PType", AP.property_type);
        cmd.Parameters.AddWithValue("@PCategory", AP.category_name);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Sends AP.pcategory_id together with both the type name and the category name.
    /// </summary>
    public void UpdatePropertyCategory(AccomodationProperty AP)
    {
        cmd = new SqlCommand("UpdatePropertyCategory", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PCId", AP.pcategory_id);
        cmd.Parameters.AddWithValue("@PType", AP.property_type);
        cmd.Parameters.AddWithValue("@PCategory", AP.category_name);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void DeletePropertyCategory(int pcategory_id)
    {
        cmd = new SqlCommand("DeletePropertyCategory", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PCId", pcategory_id);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetPropertyCategory()
    {
        cmd = new SqlCommand("GetPropertyCategory", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetPropertyInfo()
    {
        cmd = new SqlCommand("GetPropertyInfo", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public DataTable GetPropertyDetails(int PropID)
    {
        cmd = new SqlCommand("GetPropertyDetails", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PID", PropID);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public void BlockProperty(int PID)
    {
        cmd = new SqlCommand("BlockProperty", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PID", PID);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }


    /// <summary>
    /// Mirror of BlockProperty.
    /// </summary>
    public void UnBlockProperty(int PID)
    {
        cmd = new SqlCommand("UnBlockProperty", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PID", PID);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetAdsPlan()
    {
        cmd = new SqlCommand("GetAdsPlan", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// plan_amount and plan_validity go out with whatever SQL types AddWithValue infers from their
    /// CLR types on AccomodationProperty, so changing those property types changes the parameter
    /// types sent.
    /// </summary>
    public void InsertAdsPlan(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertAdsPlan", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@plan_name", AP.plan_name);
        cmd.Parameters.AddWithValue("@plan_amount", AP.plan_amount);
        cmd.Parameters.AddWithValue("@plan_validity", AP.plan_validity);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void UpdateAdsPlan(AccomodationProperty AP)
    {
        cmd = new SqlCommand("UpdateAdsPlan", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PlanId", AP.plan_id);
        cmd.Parameters.AddWithValue("@plan_name", AP.plan_name);
        cmd.Parameters.AddWithValue("@plan_amount", AP.plan_amount);
        cmd.Parameters.AddWithValue("@plan_validity", AP.plan_validity);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void DeleteAdsPlan(int planid)
    {
        cmd = new SqlCommand("DeleteAdsPlan", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PlanId", planid);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetAdsDetails()
    {
        cmd = new SqlCommand("GetAdsDetails", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public void BlockAds(int AdsId)
    {
        cmd = new SqlCommand("BlockAds", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@AID", AdsId);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }


    /// <summary>
    /// Mirror of BlockAds.
    /// </summary>
    public void UnBlockAds(int AdsId)
    {
        cmd = new SqlCommand("UnBlockAds", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@AID", AdsId);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetCountries()
    {
        cmd = new SqlCommand("GetCountries", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Sends only AP.countryname; the id that DeleteCountry takes is not returned.
    /// </summary>
    public void InsertCountry(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertCountry", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@CName", AP.countryname);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void DeleteCountry(int countryid)
    {
        cmd = new SqlCommand("DeleteCountry", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Cid", countryid);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }


    /// <summary>
    /// Takes no parameters and returns states for all countries, unlike GetStateByCountry.
    /// </summary>
    public DataTable GetStates()
    {
        cmd = new SqlCommand("GetStates", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Filters by country name, not id; zero rows still return the empty table rather than null.
    /// </summary>
    public DataTable GetStateByCountry(string Countryname)
    {
        cmd = new SqlCommand("GetStateByCountry", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@CName", Countryname);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }


    /// <summary>
    /// Ties the state to its country by AP.countryname, the same name-based key that
    /// GetStateByCountry filters on.
    /// </summary>
    public void InsertState(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertState", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@CName", AP.countryname);
        cmd.Parameters.AddWithValue("@SName", AP.statename);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void DeleteState(int SID)
    {
        cmd = new SqlCommand("DeleteState", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Sid", SID);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }


    /// <summary>
    /// Takes no parameters and returns cities for all states, unlike GetCitiesbyState.
    /// </summary>
    public DataTable GetCities()
    {
        cmd = new SqlCommand("GetCities", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Sends the country, state and city names together, so the whole location chain goes to the
    /// procedure as names.
    /// </summary>
    public void InsertCity(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertCity", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@CName", AP.countryname);
        cmd.Parameters.AddWithValue("@SName", AP.statename);
        cmd.Parameters.AddWithValue("@CTName", AP.cityname);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public void DeleteCity(int CTID)
    {
        cmd = new SqlCommand("DeleteCity", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@CTid", CTID);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }


    public DataTable GetCitiesbyState(string SName)
    {
        cmd = new SqlCommand("GetCitiesbyState", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@SName", SName);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Takes no parameters and returns every row the command selects.
    /// </summary>
    public DataTable GetFeedback()
    {
        cmd = new SqlCommand("GetFeedback", con);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Reads only AP.fbid, the same field InsertReply uses as the feedback key.
    /// </summary>
    public void DeleteFeedback(AccomodationProperty AP)
    {
        cmd = new SqlCommand("DeleteFeedback", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@FBID", AP.fbid);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// The message date does not come from AP; it is the web server's local clock read by
    /// DateTime.Now at the moment of the call, with no time zone offset.
    /// </summary>
    public void InsertFeedback(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertFeedback", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@username", AP.username);
        cmd.Parameters.AddWithValue("@email", AP.email);
        cmd.Parameters.AddWithValue("@fmsg", AP.fmsg);
        cmd.Parameters.AddWithValue("@fmsgdate", DateTime.Now); 
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    public DataTable GetFeedBackbyFID(int FID)
    {
        cmd = new SqlCommand("GetFeedBackbyFID", con);
        cmd.CommandType=CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@FID", FID);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    public DataTable GetReplyByFID(int FID)
    {
        cmd = new SqlCommand("GetReplyByFID", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@FID", FID);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    public void InsertReply(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertReply", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@FID", AP.fbid);
        cmd.Parameters.AddWithValue("@Uname", AP.username);
        cmd.Parameters.AddWithValue("@Msg", AP.rmsg);
        cmd.Parameters.AddWithValue("@Date",DateTime.Now);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Same pattern as AdminLoginData but with AP.username and AP.password; the caller judges the
    /// login from the returned rows.
    /// </summary>
    public DataTable UserLoginData(AccomodationProperty AP)
    {
        cmd = new SqlCommand("UserLoginData", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UName", AP.username);
        cmd.Parameters.AddWithValue("@Password", AP.password);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Sends only the username and the new password, with no old password in the call.
    /// </summary>
    public void ChangePasswordUser(AccomodationProperty AP)
    {
        cmd = new SqlCommand("ChangePasswordUser", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UName", AP.username);
        cmd.Parameters.AddWithValue("@Password", AP.password);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Returns rows, unlike CheckUserEmail, which reduces its result to a bool.
    /// </summary>
    public DataTable CheckEmail(AccomodationProperty AP)
    {
        cmd = new SqlCommand("CheckEmail", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Email", AP.email);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Reduces the first column of the first row to a bool. With no rows ExecuteScalar returns
    /// null, and Convert.ToBoolean(null) gives false; an int 1 gives true, 0 gives false, and the
    /// text "True" parses to true. A DBNull in that cell throws InvalidCastException, which reaches
    /// the caller after the finally closes the connection.
    /// </summary>
    public bool CheckUserEmail(string Email)
    {
        cmd = new SqlCommand("CheckUserEmail", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Email", Email);
        con.Open();
        try
        {
            // Returning from inside the try still runs the finally, so the connection is closed
            // after the scalar is read and before the caller gets the result.
            return Convert.ToBoolean(cmd.ExecuteScalar());
        }
        finally
        {
            con.Close();
        }
     }
        

    /// <summary>
    /// Converts its scalar exactly as CheckUserEmail does, so an empty result reads as false.
    /// </summary>
    public bool CheckUserName(string UserName ) 
       {
        cmd = new SqlCommand("CheckUserName", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UName", UserName);
        con.Open();
        try
        {
            return Convert.ToBoolean(cmd.ExecuteScalar());
        }
        finally
        {
            con.Close();
        }
     }

    /// <summary>
    /// Sends username and password and converts the scalar as CheckUserEmail does, so to the caller
    /// an empty result looks the same as a 0 or false value.
    /// </summary>
    public bool CheckUserStatus(AccomodationProperty AP)
    {
        cmd = new SqlCommand("CheckUserStatus", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UName",AP.username);
        cmd.Parameters.AddWithValue("@Password",AP.password);
        con.Open();
        try
        {
            return Convert.ToBoolean(cmd.ExecuteScalar());
        }
        finally
        {
            con.Close();
        }
    }

    public void RegisterUser(AccomodationProperty AP)
    {
        cmd = new SqlCommand("RegisterUser", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@user_role",AP.user_role);
        cmd.Parameters.AddWithValue("@username",AP.username);
        cmd.Parameters.AddWithValue("@password",AP.password);
        cmd.Parameters.AddWithValue("@firstname",AP.firstname);
        cmd.Parameters.AddWithValue("@lastname",AP.lastname);
        cmd.Parameters.AddWithValue("@gender",AP.gender);
        cmd.Parameters.AddWithValue("@dob",AP.dob);
        cmd.Parameters.AddWithValue("@address",AP.address);
        cmd.Parameters.AddWithValue("@countryname",AP.countryname);
        cmd.Parameters.AddWithValue("@statename",AP.statename);
        cmd.Parameters.AddWithValue("@cityname",AP.cityname);
        cmd.Parameters.AddWithValue("@pincode",AP.pincode);
        cmd.Parameters.AddWithValue("@mobile",AP.mobile);
        cmd.Parameters.AddWithValue("@email_id",AP.email);
        cmd.Parameters.AddWithValue("@seq_que",AP.seq_que);
        cmd.Parameters.AddWithValue("@seq_ans",AP.seq_ans);
        cmd.Parameters.AddWithValue("@profile_image",AP.profile_image);
        // A real bool here, so it travels as a bit parameter, unlike the "true" and "false"
        // strings sent by InsertNewProperty and InsertAds.
        cmd.Parameters.AddWithValue("@status",true);
        cmd.Parameters.AddWithValue("@reg_date",DateTime.Now);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }
    public DataTable GetUserProfile(int userid)
    {
        cmd = new SqlCommand("GetUserProfile", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UID", userid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    public DataTable SearchProperty(AccomodationProperty AP, decimal min, decimal max)
    {
        cmd = new SqlCommand("SearchProperty", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@ptype", AP.property_type);
        cmd.Parameters.AddWithValue("@req", AP.req_type);
        cmd.Parameters.AddWithValue("@state", AP.statename);
        cmd.Parameters.AddWithValue("@city", AP.cityname);
        cmd.Parameters.AddWithValue("@pcat", AP.category_name);
        cmd.Parameters.AddWithValue("@bhk", AP.bhk);
        cmd.Parameters.AddWithValue("@min", min);
        cmd.Parameters.AddWithValue("@max", max);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    /// <summary>
    /// Records AP.bproperty_id, AP.bkuser_id and the server's current local time; the booking date
    /// is never taken from AP.
    /// </summary>
    public void BookProperty(AccomodationProperty AP)
    {
        cmd = new SqlCommand("BookProperty", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@pid", AP.bproperty_id);
        cmd.Parameters.AddWithValue("@uid", AP.bkuser_id);
        cmd.Parameters.AddWithValue("@bkdate", DateTime.Now); 
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }
    public DataTable GetBookedPropertyList(AccomodationProperty AP)
    {
        cmd = new SqlCommand("GetBookedPropertyList", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@uid", AP.bkuser_id);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
    /// <summary>
    /// Keyed by AP.bproperty_id, so an AP filled for BookProperty can be reused for this lookup.
    /// </summary>
    public DataTable GetBookedPropertyByPID(AccomodationProperty AP)
    {
        cmd = new SqlCommand("GetBookedPropertyByPID", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@pid", AP.bproperty_id);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;

    }

    /// <summary>
    /// Keyed by AP.userid; username, password, role, security question and answer, and status are
    /// not among the parameters, so this call does not send them.
    /// </summary>
    public void UpdateUserProfile(AccomodationProperty AP)
    {
        cmd = new SqlCommand("UpdateUserProfile", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@Uid",AP.userid);
        cmd.Parameters.AddWithValue("@Fname", AP.firstname);
        cmd.Parameters.AddWithValue("@Lname", AP.lastname);
        cmd.Parameters.AddWithValue("@Gender", AP.gender);
        cmd.Parameters.AddWithValue("@Dob",AP.dob);
        cmd.Parameters.AddWithValue("@Address", AP.address);
        cmd.Parameters.AddWithValue("@Cname", AP.countryname);
        cmd.Parameters.AddWithValue("@Sname", AP.statename);
        cmd.Parameters.AddWithValue("@CTname", AP.cityname);
        cmd.Parameters.AddWithValue("@Pincode", AP.pincode);
        cmd.Parameters.AddWithValue("@Mobile", AP.mobile);
        cmd.Parameters.AddWithValue("@Email", AP.email);
        cmd.Parameters.AddWithValue("@UImg", AP.profile_image);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }

    }

    public void InsertNewProperty(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertNewProperty", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@user_id", AP.userid);
        cmd.Parameters.AddWithValue("@propertyname", AP.propertyname);
        cmd.Parameters.AddWithValue("@req_type", AP.req_type);
        cmd.Parameters.AddWithValue("@property_type", AP.property_type);
        cmd.Parameters.AddWithValue("@property_category", AP.category_name);
        cmd.Parameters.AddWithValue("@construction_age", AP.construction_age);
        cmd.Parameters.AddWithValue("@furnish", AP.furnish);
        cmd.Parameters.AddWithValue("@p_range", AP.p_range);
        cmd.Parameters.AddWithValue("@address", AP.p_address);
        cmd.Parameters.AddWithValue("@countryname", AP.countryname);
        cmd.Parameters.AddWithValue("@statename", AP.statename);
        cmd.Parameters.AddWithValue("@cityname", AP.cityname);
        cmd.Parameters.AddWithValue("@pincode", AP.pincode);
        cmd.Parameters.AddWithValue("@bhk",AP.bhk );
        cmd.Parameters.AddWithValue("@total_floor", AP.total_floor);
        cmd.Parameters.AddWithValue("@floor_no", AP.floor_no);
        cmd.Parameters.AddWithValue("@facing", AP.facing);
        cmd.Parameters.AddWithValue("@bathroom", AP.bathroom);
        cmd.Parameters.AddWithValue("@covered_area", AP.covered_area);
        cmd.Parameters.AddWithValue("@features", AP.features);
        cmd.Parameters.AddWithValue("@image1", AP.pimage1);
        cmd.Parameters.AddWithValue("@image2", AP.pimage2);
        cmd.Parameters.AddWithValue("@image3", AP.pimage3);
        cmd.Parameters.AddWithValue("@image4", AP.pimage4);
        cmd.Parameters.AddWithValue("@posting_date", DateTime.Now);
        // Both flags go out as the string "false", not a bool, so they travel as nvarchar; if the
        // procedure declares them as bit, SQL Server converts 'false' to 0.
        cmd.Parameters.AddWithValue("@bookingstatus","false");
        cmd.Parameters.AddWithValue("@isactive", "false");
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }


    /// <summary>
    /// Filters categories by the type's name, the same name-based link that InsertPropertyCategory
    /// writes.
    /// </summary>
    public DataTable GetPropertyCategorybyType(string Ptype)
    {
        cmd = new SqlCommand("GetPropertyCategorybyType", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PType", Ptype);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public DataTable GetPropertybyUserid(int userid)
    {
        cmd = new SqlCommand("GetPropertybyUserid", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UID", userid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public DataTable GetPropertybyPropertyName(int Pid)
    {
        cmd = new SqlCommand("GetPropertybyPropertyName", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PID", Pid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Sends the same values as InsertNewProperty but is keyed by AP.property_id instead of
    /// AP.userid, and it omits posting_date, bookingstatus and isactive.
    /// </summary>
    public void UpdateProperty(AccomodationProperty AP)
    {
        cmd = new SqlCommand("UpdateProperty", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PID", AP.property_id);
        cmd.Parameters.AddWithValue("@propertyname", AP.propertyname);
        cmd.Parameters.AddWithValue("@req_type", AP.req_type);
        cmd.Parameters.AddWithValue("@property_type", AP.property_type);
        cmd.Parameters.AddWithValue("@property_category", AP.category_name);
        cmd.Parameters.AddWithValue("@construction_age", AP.construction_age);
        cmd.Parameters.AddWithValue("@furnish", AP.furnish);
        cmd.Parameters.AddWithValue("@p_range", AP.p_range);
        cmd.Parameters.AddWithValue("@address", AP.p_address);
        cmd.Parameters.AddWithValue("@countryname", AP.countryname);
        cmd.Parameters.AddWithValue("@statename", AP.statename);
        cmd.Parameters.AddWithValue("@cityname", AP.cityname);
        cmd.Parameters.AddWithValue("@pincode", AP.pincode);
        cmd.Parameters.AddWithValue("@bhk", AP.bhk);
        cmd.Parameters.AddWithValue("@total_floor", AP.total_floor);
        cmd.Parameters.AddWithValue("@floor_no", AP.floor_no);
        cmd.Parameters.AddWithValue("@facing", AP.facing);
        cmd.Parameters.AddWithValue("@bathroom", AP.bathroom);
        cmd.Parameters.AddWithValue("@covered_area", AP.covered_area);
        cmd.Parameters.AddWithValue("@features", AP.features);
        cmd.Parameters.AddWithValue("@image1", AP.pimage1);
        cmd.Parameters.AddWithValue("@image2", AP.pimage2);
        cmd.Parameters.AddWithValue("@image3", AP.pimage3);
        cmd.Parameters.AddWithValue("@image4", AP.pimage4);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }
    /// <summary>
    /// Sends both the property id and the user id, so the procedure receives the owner along with
    /// the row to delete.
    /// </summary>
    public void DeletePropertybyUser(AccomodationProperty AP)
    {
        cmd = new SqlCommand("DeletePropertybyUser", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PID", AP.property_id);
        cmd.Parameters.AddWithValue("@UID", AP.userid);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Takes the property id as a plain int, while GetBookedPropertyByPID reads it from
    /// AP.bproperty_id.
    /// </summary>
    public DataTable GetBookedPropertyDetails(int pid)
    {
        cmd = new SqlCommand("GetBookedPropertyDetails", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@pid", pid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public DataTable GetBookedPropertyName(int uid)
    {
        cmd = new SqlCommand("GetBookedPropertyName", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@uid", uid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;

    }

    public DataTable GetAdsPlanName(int Planid)
    {
        cmd = new SqlCommand("GetAdsPlanName", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@PlanId", Planid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Status is the string "true", not a bool. The start and end dates come from AP unchanged,
    /// with no ordering check, and the plan is linked by AP.plan_id.
    /// </summary>
    public void InsertAds(AccomodationProperty AP)
    {
        cmd = new SqlCommand("InsertAds",con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UID", AP.userid);
        cmd.Parameters.AddWithValue("@AName", AP.advname);
        cmd.Parameters.AddWithValue("@PID", AP.property_id);
        cmd.Parameters.AddWithValue("@PlanId", AP.plan_id);
        cmd.Parameters.AddWithValue("@Desc", AP.description);
        cmd.Parameters.AddWithValue("@SDate", AP.startdate);
        cmd.Parameters.AddWithValue("@EDate", AP.enddate);
        cmd.Parameters.AddWithValue("@Status", "true");
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }

    }

    public DataTable GetAdsbyUser(int userid)
    {
        cmd = new SqlCommand("GetAdsbyUser", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@UId", userid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    public DataTable GetAdsbyAdsid(int adsid)
    {
        cmd = new SqlCommand("GetAdsbyAdsid",con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@AdsId",adsid);
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;

    }
    /// <summary>
    /// Reads only AP.adv_id and ignores every other field of AP.
    /// </summary>
    public void DeleteAds(AccomodationProperty AP)
    {
        cmd = new SqlCommand("DeleteAds", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@AdsID", AP.adv_id);
        con.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            con.Close();
        }
    }

    /// <summary>
    /// Sends the four agent fields exactly as they are set on AP; whether empty values widen the
    /// search is decided by the procedure, not here.
    /// </summary>
    public DataTable SearchAgents(AccomodationProperty AP)
    {
        cmd = new SqlCommand("SearchAgents", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.AddWithValue("@a_name", AP.a_name);
        cmd.Parameters.AddWithValue("@a_country",AP.a_country );
        cmd.Parameters.AddWithValue("@a_state", AP.a_state);
        cmd.Parameters.AddWithValue("@a_city",AP.a_city );
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Takes no parameters; which rows count as top is decided entirely by the procedure.
    /// </summary>
    public DataTable GetTopProperties()
    {
        cmd = new SqlCommand("GetTopProperties", con);
        cmd.CommandType = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Takes no parameters and returns every row the procedure selects.
    /// </summary>
    public DataTable GetAllProperty()
    {
        cmd = new SqlCommand("GetAllProperty", con);
        cmd.CommandType= CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }

    /// <summary>
    /// Takes no parameters; like GetTopProperties, it leaves the choice of rows to the procedure.
    /// </summary>
    public DataTable GetTopAgents()
    {
        cmd = new SqlCommand("GetTopAgents", con);
        cmd.CommandType  = CommandType.StoredProcedure;
        da = new SqlDataAdapter(cmd);
        dt = new DataTable();
        da.Fill(dt);
        return dt;
    }
}
