/*
 * Drives the report screens through scripted input and checks both the printed output and the rows
 * written to the database. Each test seeds data, runs one newline-separated script through Run,
 * then asserts on alert text, list items and values read back with Scalar.
 */
using Xunit;
using static MyVisit.Tests.Phone;

namespace MyVisit.Tests
{
    public class ReportTests
    {
        [Fact]
        public void ThereportSavesTheFormAndMyreportsListsIt()
        {
            // The script fills the form, saves it with btnsave, dismisses the success alert with
            // Ok, and then opens ccusrepo so the saved report shows up in the list.
            Seed();
            string output = Run(Visit + "tap cregit\ncheck a1\ncheck a4\ntype txtreat kitchen\npick cmbone 0\ncheck b2\npick cmbtow 0\n" +
                "pick tx26l 1\ntype tx27l 5\npick tx28p 1\ntype tx29p 2\npick cmbthree 0\npick cmbfour 0\nselect lst 1\nselect lst2 0\nselect lst2 0\n" +
                "tap btnsave\nanswer Ok\ntap ccusrepo\n");
            Assert.Contains("alert: Success | The Opration Completed Successfuly | Ok", output);
            Assert.Contains("label: Stations Total: \n", output);
            // The search starts at the Stations Total label, so the 3 must follow that label and
            // cannot come from some earlier label.
            Assert.Contains("label: 3\n", output.Substring(output.IndexOf("label: Stations Total: ")));
            Assert.Contains("   [0] [ ] Clean\n   [1] [x] Dirty\n", output);
            // CONCAT_WS skips NULLs, so the trailing pipe means recomandtion was saved as an empty
            // string rather than NULL.
            Assert.Equal("1|3|30|Sam Super|0|GPC, Sterilization|kitchen|Routine|Rodent|Low|Cyper 5 ML, Trap 2 Pcs|Good|Ready|Dirty|",
                Scalar("SELECT CONCAT_WS('|', kg, branchid, cusid, theuser, done, treatment, areatreated, purpose, pests, inflevel, " +
                    "pesticides, hygiene, preparation, details, recomandtion) FROM reports WHERE datein = CURDATE() AND dateout = CURDATE()"));
            Assert.Contains("   [0] Report For : East 1 Signeture\n", Last(output));
        }

        [Fact]
        public void SignaSignsAnUnsignedReportWithAClientNumber()
        {
            // Report 5 is already done and report 6 is not. Selecting index 0 raises the already
            // signed caution, and index 1 opens the unsigned one.
            Seed("INSERT INTO reports (kg, branchid, theuser, datein, done) VALUES (5, 1, 'Sam Super', CURDATE(), 1), (6, 3, 'Sam Super', CURDATE(), 0);");
            // The unsigned report is saved three times: first with no number, then with a number
            // but no drawing, then with both. This produces the two warnings before the success
            // alert.
            string output = Run(Visit + "tap ccusrepo\nselect lst 0\nanswer ok\nselect lst 1\ntap signasave\nanswer ok\n" +
                "type txnum 77\ntap signasave\nanswer ok\ndraw PadView 10,10 60,80 90,20\ntap signasave\nanswer ok\n");
            Assert.Contains("alert: Caution | This Report already signed | ok", output);
            Assert.Contains("alert: warning | Client Number is missing ! | ok", output);
            Assert.Contains("alert: warning | Signature is missing ! | ok", output);
            Assert.Contains("alert: Success | Every Thing is Good... | ok", output);
            // Both reports, ordered by kg, now read done = 1.
            Assert.Equal("1|1", Scalar("SELECT GROUP_CONCAT(done SEPARATOR '|') FROM reports ORDER BY kg"));
            // 89504E47 is the PNG file signature, so the drawn pad is stored as PNG bytes.
            Assert.Equal("1|Sam Super|77|89504E47", Scalar("SELECT CONCAT_WS('|', gk, theuser, clientnum, HEX(LEFT(theimage, 4))) FROM signeture"));
        }
    }
}
