/*
 * Holds the fields of several record kinds in one object that extends AccomodationData: users,
 * agents, property types, listings, bookings, plans, advertisements, locations and feedback. Every
 * member is a public auto-property with no logic or validation. A caller sets only the group it
 * needs, and the rest keep their defaults: null for strings, 0 for numbers, false for bools and
 * DateTime.MinValue for dates. No member reads another, so no call order is required.
 */
using System;


    public class AccomodationProperty : AccomodationData
    {
        /// <summary>
        /// The empty constructor leaves every property at its default until a caller assigns it.
        /// </summary>
        public AccomodationProperty()
        {
        }
        /// <summary>
        /// These admin fields are separate from the username and password properties in the user
        /// group below, and nothing here keeps the two in step.
        /// </summary>
        public string AdminUsername { get; set; }
        public string AdminPassword { get; set; }
        public string AdminEmailid { get; set; }

        //-----------------------------User Info ------------------------
        public int userid { get; set; }
        public string user_role { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string gender { get; set; }
        /// <summary>
        /// If dob is never set it stays DateTime.MinValue, which looks the same as an assigned
        /// value unless the caller checks for it.
        /// </summary>
        public DateTime dob { get; set; }
        public string address { get; set; }
        public double pincode { get; set; }
        public double mobile { get; set; }
        public string email_id { get; set; }
        public string seq_que { get; set; }
        public string seq_ans { get; set; }
        public string profile_image { get; set; }
        public bool status { get; set; }
        public DateTime reg_date { get; set; }



        //--------------agent info -----------
        public int agentid { get; set; }
        public string a_name { get; set; }
        public string a_city { get; set; }
        public string a_state { get; set; }
        public string a_country { get; set; }
        public string a_mobile { get; set; }
        public string a_email { get; set; }
        public string a_image { get; set; }


        //-------------------PROPERTY TYPE INFO--------------
        public int ptype_id { get; set; }
        public string property_type { get; set; }
        public int pcategory_id { get; set; }
        public string category_name { get; set; }

        //-------------------PROPERTY INFO-----------

        public int property_id { get; set; }
        public string propertyname { get; set; }
        public string req_type { get; set; }
        public string construction_age { get; set; }
        public string furnish { get; set; }

        /// <summary>
        /// p_range is a double, but bhk, total_floor, floor_no, bathroom and covered_area are
        /// strings, so they hold whatever text the caller puts in.
        /// </summary>
        public double p_range { get; set; }
        public string p_address { get; set; }
        public string bhk { get; set; }

        public string total_floor { get; set; }
        public string floor_no { get; set; }

        public string facing { get; set; }
        public string bathroom { get; set; }
        public string covered_area { get; set; }
        public string features { get; set; }

        /// <summary>
        /// Listing images use four fixed string slots, and any slot left unassigned stays null.
        /// </summary>
        public string pimage1 { get; set; }
        public string pimage2 { get; set; }
        public string pimage3 { get; set; }
        public string pimage4 { get; set; }
        public bool bookingstatus { get; set; }
        public DateTime posting_date { get; set; }
        public bool p_isactive { get; set; }


        //----------------BOOKING INFO------------------------
        public int booking_id { get; set; }
        /// <summary>
        /// bproperty_id and bkuser_id are plain ints, and nothing in this class links them to
        /// property_id or userid.
        /// </summary>
        public int bproperty_id { get; set; }
        public int bkuser_id { get; set; }
        public DateTime booking_date { get; set; }

        //-------------------PLANS-------------------
        public int plan_id { get; set; }
        public string plan_name { get; set; }
        public double plan_amount { get; set; }
        public double plan_validity { get; set; }


        //--------------------Advertisement----------------
        public int adv_id { get; set; }
        public string advname { get; set; }
        public string description { get; set; }
        public DateTime startdate { get; set; }
        public DateTime enddate { get; set; }


        //------------------------Location info-----------------
        public int country_id { get; set; }
        public string countryname { get; set; }

        public int state_id { get; set; }
        public string statename { get; set; }

        public int city_id { get; set; }
        public string cityname { get; set; }


        //--------------FEEDBACK INFO------------------
        public int fbid { get; set; }
        public string email { get; set; }
        public string fmsg { get; set; }
        public DateTime fmsgdate { get; set; }
        public int rid { get; set; }
        public string rmsg { get; set; }
        public DateTime rmsgdate { get; set; }
    }
