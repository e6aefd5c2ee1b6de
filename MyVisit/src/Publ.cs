/*
 * Holds process-wide state as static fields that every page reads and writes directly: login
 * values, coordinates, branch and customer selections, report lists, lookup lists, the database
 * connection string and one shared connection object. A value set on one page is what the next
 * page sees. For example, the signature page reads signKG, GK and tusr when it saves.
 * getserverdate opens its own connection, reads two time-zone names from thegmt, and has MySQL
 * convert NOW() between them.
 */
using System;
using System.Collections.Generic;

namespace MyVisit
{
    public static class Publ
    {
        public static string tusr;
        public static string tpass;
        public static string theuser;
        public static string lati;
        public static string longi;
        public static string thebar;
        public static string Rlati;
        public static string Rlongi;
        public static string barresult;
        public static string team;
        public static string job_lati;
        public static string job_longi;
        public static byte[] sighnn;
        public static string branchname;
        public static string branchproperty;
        public static int branchid = 0;
        public static IList<Repodet1> repodet1a { get; set; }
        public static IList<Repodet2> repodet2a { get; set; }
        public static IList<EmployReport> employreport { get; set; }   
        public static IList<evrilix> ramiwafai { get; set; }

        public static int employauth = 0;
        public static int GK = 0;
        public static int stationcount = 0;
        public static string datein;
        public static string timein;
        public static string dateout;
        public static string timeout;
        public static int signKG = 0;
        public static int thecusid = 0;
        public static string signpass;
        public static string myver;
        /// <summary>
        /// Every row of thegmt is read, but only the last row's servergmt and mygmt are kept. Each
        /// is wrapped in single quotes so it can be spliced into the next query as a string
        /// literal. CONVERT_TZ(NOW(), servergmt, mygmt) then shifts the server clock into the
        /// second zone. DateTime.Parse reads the result using the device's current culture.
        /// </summary>
        public static DateTime getserverdate()
        {
            MySql.Data.MySqlClient.MySqlConnection conn1 = new MySql.Data.MySqlClient.MySqlConnection(Publ.conn);
            if (conn1.State == System.Data.ConnectionState.Closed)
            {
                conn1.Open();
            }
            MySql.Data.MySqlClient.MySqlDataReader dr1 = new MySql.Data.MySqlClient.MySqlCommand("Select * from thegmt  ", conn1).ExecuteReader();
            string svbs = "";
            string mbs = "";
            while (dr1.Read())
            {
                svbs = "'" + dr1["servergmt"].ToString().Trim() + "'";
                mbs = "'" + dr1["mygmt"].ToString().Trim() + "'";
            }
            dr1.Close();
            dr1 = new MySql.Data.MySqlClient.MySqlCommand("SELECT CONVERT_TZ(NOW()," + svbs + "," + mbs + ") As 'dater';", conn1).ExecuteReader();
            dr1.Read();
            DateTime dater = DateTime.Parse(dr1["dater"].ToString().Trim());
            conn1.Close();
            return dater;
        }

        /// <summary>
        /// The MYVISIT_DB environment variable wins when it is set; otherwise the built-in string
        /// is used. The static initializer runs once, when Publ is first touched, so later changes
        /// to the variable are not picked up.
        /// </summary>
        public static string conn = Environment.GetEnvironmentVariable("MYVISIT_DB") ?? "Server=db.example;Database=visit_db;UID=app_user;password=YOUR_DB_PASSWORD;sslmode=none;AllowUserVariables=True;";
        /// <summary>
        /// This single connection is shared by pages. The signature page replaces it with a fresh
        /// connection built from conn whenever it finds it closed.
        /// </summary>
        public static MySql.Data.MySqlClient.MySqlConnection mycon = new MySql.Data.MySqlClient.MySqlConnection(conn);
        public static List<string> TheAriaTreated = new List<string>();
        public static List<string> ThePurposeOfTreatment = new List<string>();
        public static List<string> TheinfestationLevel = new List<string>();
        public static List<string> ThePesticideUsed = new List<string>();
        public static List<string> TheHygieneStandrd = new List<string>();
        public static List<string> ThePreparationStatus = new List<string>();
        public static List<string> TheCustomernames = new List<string>();
        public static List<int> CustomerID = new List<int>();
        public static List<string> LBranchName = new List<string>();
        public static List<int> LBranchId = new List<int>();
        public static List<string> LPropert = new List<string>();                
    }
}
