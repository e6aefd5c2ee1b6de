/*
 * Covers starting a visit from basicbar, scanning stations on thefirst and empbasic, and saving
 * them to secbar. Refused codes raise the Bad alert, and repeated stations raise the already
 * checked caution. Some tests switch GPS off or rename the gen table to reach the warnings shown
 * when a position or the table is missing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static MyVisit.Tests.Phone;

namespace MyVisit.Tests
{
    public class VisitTests
    {
        /// <summary>
        /// Alert text shown for each refused barcode; tests count its occurrences.
        /// </summary>
        const string Bad = "alert: Caution | Not Supported Barcode ! | Ok";

        [Fact]
        public void BasicbarStartsAVisitByCodeOrPickerAndRefusesOtherCodes()
        {
            Seed();
            // nohash, X#abc and X#99 are refused, giving three Bad alerts, and only Mall#3 starts
            // a visit.
            string output = Run(Supervisor + "tap cmdgotobar\ntap mbar\nscan nohash\nanswer Ok\ntap mbar\nscan X#abc\nanswer Ok\ntap mbar\nscan X#99\nanswer Ok\ntap mbar\nscan Mall#3\n");
            Assert.Equal(3, Regex.Matches(output, Regex.Escape(Bad)).Count);
            Assert.StartsWith("== thefirst ==", Last(output));
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM gen WHERE branchid = 3 AND thedate = CURDATE() AND doit = 'By Barcode'"));
            // Mall A is the property of branches 1 and 2: the first one starts the one visit.
            Assert.StartsWith("== thefirst ==", Last(Run(Supervisor + "tap cmdgotobar\npick cmbcus 0\ntap cmdentr\nback\n")));
            // Reading only rows after id 1 leaves out the first run's barcode visit; the picker
            // visit must have added a single row, for branch 1.
            Assert.Equal("1", Scalar("SELECT GROUP_CONCAT(branchid) FROM gen WHERE id > 1"));
        }

        [Fact]
        public void ThefirstQueuesAStationWithTheServersTimeAndSavesIt()
        {
            Seed();
            // a#b#x and a#b are refused. With the position set to 1.5, 2.5, st#7#3 is queued on
            // Yes, and scanning it again gives the already checked caution before crepo and
            // cmdsave store it.
            string output = Run(Visit + "tap cbar\nscan a#b#x\nanswer Ok\ntap cbar\nscan a#b\nanswer Ok\ntap cbar\ngps 1.5 2.5\nscan st#7#3\nanswer Yes\n" +
                "tap cbar\nscan st#7#3\nanswer Ok\ntap crepo\ntap cmdsave\nanswer Ok\n");
            Assert.Equal(2, Regex.Matches(output, Regex.Escape(Bad)).Count);
            Assert.Contains("alert: caution | This station already checked ....! | Ok", output);
            Assert.StartsWith("== thefirst ==", Last(output));
            // The saved row keeps the code, branch 3, gen key 1, the given position, the user and
            // bait New.
            Assert.Equal("st#7#3|3|1|1.5|2.5|Sam Super|New", Scalar("SELECT CONCAT_WS('|', thebar, branchid, gk, lati, longi, theuser, bait) FROM secbar WHERE thedate = CURDATE()"));
            // thetime is 12-hour text with AM or PM, for example 02:05:09 PM.
            Assert.Matches(@"^\d\d:\d\d:\d\d [AP]M$", (string)Scalar("SELECT thetime FROM secbar"));
        }

        [Fact]
        public void ThefirstQueuesAndSavesMoreStationsThanTheConnectionPoolHolds()
        {
            Seed();
            // Builds 120 scan blocks, s#1#3 through s#120#3, each confirmed with Yes, all queued
            // before a single save.
            string scans = string.Concat(Enumerable.Range(1, 120).Select(i => "tap cbar\nscan s#" + i + "#3\nanswer Yes\n"));
            string output = Run(Visit + scans + "tap crepo\ntap cmdsave\nanswer Ok\n");
            Assert.Contains("alert: Success | The Opration Completed Successfuly | Ok", output);
            Assert.StartsWith("== thefirst ==", Last(output));
            // Counting distinct codes under gen 1 and branch 3 confirms that each of the 120
            // queued stations was stored.
            Assert.Equal(120L, Scalar("SELECT COUNT(DISTINCT thebar) FROM secbar WHERE gk = 1 AND branchid = 3"));
        }

        [Fact]
        public void EmpbasicQueuesGoodStationsOnce()
        {
            Seed();
            // With GPS off, the first s#1#1 scan shows GPRS ERROR and is kept on No. The rescan is
            // already checked, and s#1 and s#1#z are refused.
            string output = Run(Employee + "gps off\ntap 8\nscan s#1#1\nanswer Ok\nanswer No\ntap 8\nscan s#1#1\nanswer Ok\ntap 8\nscan s#1\nanswer Ok\n" +
                "tap 8\nscan s#1#z\nanswer Ok\ntap cmdreports\ntap cmdsave\n");
            Assert.Contains("alert: warning | GPRS ERROR", output);
            Assert.Contains("alert: caution | This station already checked ....! | Ok", output);
            Assert.Equal(2, Regex.Matches(output, Regex.Escape(Bad)).Count);
            Assert.Contains("6 label: Stations Checked : \n7 label: 1\n", output);
            // The queued station is listed with a full date-time and bait Old.
            Assert.Matches(@"\[1\] \d{4}-\d\d-\d\d \d\d:\d\d:\d\d Old\n", Last(output));
            // With no gen row for today, saving gives this caution, and secbar stays empty.
            Assert.Contains("alert: caution | No Ready Report  For this Action ! Ask Your Supervisor For This | Ok", Last(output));
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM secbar"));
            // With gen renamed the lookup fails and the alert quotes the table. The finally block
            // restores the name so later tests still find gen.
            Execute("RENAME TABLE gen TO gen_gone");
            try
            {
                Assert.Contains("alert: caution | Table", Last(Run(Employee + "tap 8\nscan s#1#1\nanswer No\ntap cmdreports\ntap cmdsave\n")));
            }
            finally
            {
                Execute("RENAME TABLE gen_gone TO gen");
            }
        }

        [Fact]
        public void EmpreportsFlipsTheBaitAndSavesUnderTodaysGenRow()
        {
            // Branch 1 gets a gen row for yesterday and one for today; the station must be saved
            // with gk 2, today's row.
            Seed("INSERT INTO gen (doit, branchid, thedate) VALUES ('x', 1, CURDATE() - INTERVAL 1 DAY), ('x', 1, CURDATE());");
            // An empty save gives No Stations Present. A station with a backslash in its code is
            // then scanned at 3, 4, selected in the report list, flipped on Yes and saved.
            string output = Run(Employee + "tap cmdreports\ntap cmdsave\nanswer Ok\nback\ntap 8\ngps 3 4\nscan s\\1#1#1\nanswer Yes\n" +
                "tap cmdreports\nselect lst 1\nanswer Yes\ntap cmdsave\nanswer Ok\n");
            Assert.Contains("alert: !!! | No Stations Present....! | Ok", output);
            Assert.Contains("alert: this station is a New One | Do you want To change it ....? | Yes / No", output);
            Assert.StartsWith("== empbasic ==", Last(output));
            // The verbatim string keeps the backslash, and the bait now reads Old.
            Assert.Equal(@"s\1#1#1|2|3|4|Eve Tech|Old", Scalar("SELECT CONCAT_WS('|', thebar, gk, lati, longi, theuser, bait) FROM secbar"));
        }

        [Fact]
        public void ThefirstAsksBeforeExitWhileStationsAreUnsaved()
        {
            Seed();
            // An unsaved station makes cexit ask for confirmation; answering No stays on thefirst.
            string output = Run(Visit + "gps off\ntap cbar\nscan s#1#3\nanswer Ok\nanswer No\ntap cexit\nanswer No\n");
            Assert.Contains("alert: warning | GPRS ERROR", output);
            Assert.Contains("alert: Attention | Stations Not saved yet Are you sure want to exit .....? | Yes / No", output);
            Assert.StartsWith("== thefirst ==", Last(output));
            // No alert is left on the last screen after the No answer.
            Assert.DoesNotContain("alert", Last(output));
        }
    }
}
