using Xunit;
using static MyVisit.Tests.Phone;

namespace MyVisit.Tests
{
    public class PasswordTests
    {
        [Fact]
        public void EmppassChangesThePasswordOnlyWhenAllThreeFieldsAgree()
        {
            Seed();
            // The script meets each rejection in turn: a wrong old password, then a new password
            // that differs from its confirmation, then both blank, and finally a matching pair;
            // each alert is dismissed with answer Ok.
            string output = Run(Visit + "tap coption\ntype old bad\ntap cmdsave\nanswer Ok\ntype old pw\ntype nnew a\ntype cconfirm b\ntap cmdsave\nanswer Ok\n" +
                "type nnew\ntype cconfirm\ntap cmdsave\nanswer Ok\ntype nnew new1\ntype cconfirm new1\ntap cmdsave\nanswer Ok\n");
            Assert.Contains("alert: Caution | Old Password Is wrong | Ok", output);
            Assert.Contains("alert: Caution | New Pass And Confirm Is Not Equal | Ok", output);
            Assert.Contains("alert: Caution | New Pass is Empty ...! \nPassword can not be Empty  | Ok", output);
            Assert.Contains("alert: Success | The Password Changed Successfuly | Ok", output);
            Assert.StartsWith("== thefirst ==", Last(output));
            // Only the final matching pair is saved, in the supervisor's row.
            Assert.Equal("new1", Scalar("SELECT thepass FROM emploes WHERE thename = 'sam'"));
        }

        [Fact]
        public void EmploysignSavesTheSignatureBehindItsPassword()
        {
            Seed();
            // The first prompt gets a wrong signature password, and the first save comes before
            // anything is drawn; only the second save, after one stroke on PadView, should
            // succeed.
            string output = Run(Employee + "tap cmdpass\ntap mysign\nanswer wrong\nanswer Ok\ntap mysign\nanswer sig\ntap cmdsave\nanswer ok\ndraw PadView 5,5 100,100\ntap cmdsave\nanswer ok\n");
            Assert.Contains("alert: Warning | Wrong Signature Password ...! | Ok", output);
            Assert.Contains("alert: warning | Signature is missing ! | ok", output);
            Assert.Contains("alert: Success | Your Signature has been saved | ok", output);
            Assert.StartsWith("== emppass ==", Last(output));
            // 89504E47 is the fixed opening of every PNG file, so the stored signature is the
            // pad's PNG image.
            Assert.Equal("89504E47", Scalar("SELECT HEX(LEFT(sign, 4)) FROM emploes WHERE thename = 'eve'"));
            // Only one of the two seeded employees still has a null sign, so eve's save did not
            // touch sam's row.
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM emploes WHERE sign IS NULL"));
        }
    }
}
