/*
 * Tests reseed a MariaDB database, run the app's Android head as a child dotnet process with a
 * full command script on its input, and then inspect the printed screens and the database. Every
 * database call opens its own connection from the MYVISIT_DB connection string. Tests run one at a
 * time because they all share that database.
 */
using System;
using System.Diagnostics;
using System.IO;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyVisit.Tests
{
    /// <summary>
    /// Runs the Android head from its start on the stand-in screen, with commands on its input, against the MariaDB
    /// that MYVISIT_DB names, seeded afresh for each test.
    /// </summary>
    public static class Phone
    {
        public const string Supervisor = "type usr sam\ntype pass pw\ntap loginer\n";
        public const string Employee = "type usr eve\ntype pass pw\ntap loginer\n";
        /// <summary>
        /// Visit logs in as the supervisor, taps cmdgotobar, picks index 2 (the third item) of
        /// cmbcus and taps cmdentr.
        /// </summary>
        public const string Visit = Supervisor + "tap cmdgotobar\npick cmbcus 2\ntap cmdentr\n";

        public static void Seed(string more = "")
        {
            // TRUNCATE empties each table and restarts its auto-increment count; any SQL passed in
            // more runs after the base rows, in the same batch.
            Execute("TRUNCATE emploes; TRUNCATE branches; TRUNCATE prposeoftreat; TRUNCATE inflevel; TRUNCATE hygien; " +
                "TRUNCATE preparationstatus; TRUNCATE Repo_Details; TRUNCATE repo_recomandtion; TRUNCATE cide; TRUNCATE gen; " +
                "TRUNCATE stations; TRUNCATE secbar; TRUNCATE reports; TRUNCATE signeture; TRUNCATE jobs; " +
                "INSERT INTO emploes (thename, thepass, fulname, auth, signpass, team) VALUES " +
                "('sam', 'pw', 'Sam Super', 1, 'sig', 't1'), ('eve', 'pw', 'Eve Tech', 0, 'sig', 't1'); " +
                "INSERT INTO branches VALUES (1, 'North', 'Mall A', 10), (2, 'South', 'Mall A', 20), (3, 'East', 'Mall B', 30); " +
                "INSERT INTO stations (branchid) VALUES (3), (3), (3); " +
                "INSERT INTO prposeoftreat VALUES ('Routine'); INSERT INTO inflevel VALUES ('Low'); INSERT INTO hygien VALUES ('Good'); " +
                "INSERT INTO preparationstatus VALUES ('Ready'); INSERT INTO Repo_Details VALUES ('Clean'), ('Dirty'); " +
                "INSERT INTO repo_recomandtion VALUES ('Seal gaps'); INSERT INTO cide VALUES ('Cyper', 'm'), ('Fipro', 'k'), ('Trap', 'q'); " + more);
        }

        public static string Run(string commands)
        {
            // MyVisitDroid.dll must sit beside the test assembly; a new process gives each run
            // fresh static state and its own console.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "MyVisitDroid.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process app = Process.Start(start))
            {
                app.StandardInput.Write(commands);
                // The whole script is written first, and input is then closed, so the app's
                // ReadLine returns null after the last command and the run ends even without quit.
                app.StandardInput.Close();
                string output = app.StandardOutput.ReadToEnd();
                app.WaitForExit();
                return output;
            }
        }

        /// <summary>The last screen that a run printed.</summary>
        public static string Last(string output)
        {
            // Finds the last "== " page header that Render prints, and the +1 skips its newline;
            // with no header, LastIndexOf gives -1, so the whole output is returned.
            return output.Substring(output.LastIndexOf("\n== ", StringComparison.Ordinal) + 1);
        }

        public static object Scalar(string sql)
        {
            using (var conn = new MySqlConnection(Environment.GetEnvironmentVariable("MYVISIT_DB")))
            {
                conn.Open();
                // ExecuteScalar returns the first column of the first row in the provider's type,
                // so COUNT(*) comes back as a long, which is why the tests compare it with 1L.
                return new MySqlCommand(sql, conn).ExecuteScalar();
            }
        }

        public static void Execute(string sql)
        {
            using (var conn = new MySqlConnection(Environment.GetEnvironmentVariable("MYVISIT_DB")))
            {
                conn.Open();
                new MySqlCommand(sql, conn).ExecuteNonQuery();
            }
        }
    }
}
