/*
 * Checks the login page and the pages reached from it: routing by account, the customer picker
 * after a second login, and the team job list with its map link. Several tests cut the output at a
 * command's echoed text with IndexOf, so that Last sees only what was printed before that step.
 */
using System.Text.RegularExpressions;
using Xunit;
using static MyVisit.Tests.Phone;

namespace MyVisit.Tests
{
    public class StartTests
    {
        [Fact]
        public void LoginTakesEachAuthToItsPageAndRefusesAWrongPair()
        {
            Seed();
            // loginer is first tapped with only a user name typed. The output before "> type pass
            // bad" must still show MainPage with no alert, while the wrong password later produces
            // the Attention alert.
            string output = Run("type usr eve\ntap loginer\ntype pass bad\nenter pass\n");
            string empty = Last(output.Substring(0, output.IndexOf("> type pass bad")));
            Assert.StartsWith("== MainPage ==", empty);
            Assert.DoesNotContain("alert", empty);
            Assert.Contains("alert: Attention | Wrong User Name Or Password | Ok", Last(output));
            // eve with password pw lands on empbasic, while the Supervisor script ends on
            // afterlogin.
            Assert.Contains("== empbasic ==", Last(Run("type usr eve\nenter usr\ntype pass pw\nenter pass\n")));
            Assert.Contains("== afterlogin ==", Last(Run(Supervisor)));
        }

        [Fact]
        public void ASecondLogInListsEachEntryOnceAndStillStartsTheVisit()
        {
            Seed();
            // After going back and logging in again, the picker must list Mall A once per branch
            // and Mall B once. Index 2 is Mall B.
            string output = Run(Supervisor + "back\ntap loginer\ntap cmdgotobar\npick cmbcus 2\ntap cmdentr\ntap cregit\n");
            Assert.Contains("picker cmbcus: Customer Name [Mall A | Mall A | Mall B] > \n", output);
            string report = Last(output);
            // Four single-choice pickers and six pesticide pickers, each with a blank first
            // option, must appear exactly once, not doubled by the second login.
            Assert.Equal(4, Regex.Matches(report, @"picker \w+: [\w ]+ \[(Routine|Low|Good|Ready)\] > \n").Count);
            Assert.Equal(6, Regex.Matches(report, @"picker \w+: Pesticide \[ \| (Cyper|Fipro|Trap)\] > \n").Count);
            // Only one gen row exists, for branch 3, so the visit was started once.
            Assert.Equal("3", Scalar("SELECT GROUP_CONCAT(branchid) FROM gen"));
        }

        [Fact]
        public void JobListShowsTodaysJobsOfTheTeamAndOpensTheChosenOnesMap()
        {
            // Only team t1 jobs dated today qualify, which are branches 1 and 3. The t2 row and
            // yesterday's row must not be listed.
            Seed("INSERT INTO jobs (team, branchid, thedate, lati, longi) VALUES ('t1', 1, CURDATE(), '1.1', '2.2'), " +
                "('t1', 3, CURDATE(), '3.3', '4.4'), ('t2', 2, CURDATE(), '5.5', '6.6'), ('t1', 2, CURDATE() - INTERVAL 1 DAY, '7.7', '8.8');");
            string output = Run(Supervisor + "tap cmdwhatjob\nselect lst 1\ntap cmdback\ntap cmdback\ntap cmdgotobar\n");
            string list = Last(output.Substring(0, output.IndexOf("> select lst 1")));
            Assert.Contains("list lst:\n   [0] North Mall A\n   [1] East Mall B\n3 button cmdback", list);
            string map = Last(output.Substring(0, output.IndexOf("> tap cmdback")));
            // Index 1 is East Mall B, whose job row holds 3.3 and 4.4; these become the q
            // parameter of the map link.
            Assert.Contains("== joblocation ==\n1 web wb: https://www.google.com/maps?q=3.3,4.4", map);
            Assert.Contains("== whattodo ==", output.Substring(output.IndexOf("> tap cmdback")));
            // The two cmdback taps return from the map to the job list and then to whattodo, and
            // cmdgotobar then opens basicbar.
            Assert.StartsWith("== basicbar ==", Last(output));
        }
    }
}
