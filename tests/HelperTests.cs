/*
 * Covers FXLog, Tool, FXComboItem and EasyMessageBox over a fresh settings copy. The log writes to
 * the folder set in the Log section. Price helpers turn price strings into spreads, stops and
 * limits. Combo items copy two columns into a table of their own, and message boxes fall back to a
 * title by kind. Answer, also used by FormsTests, closes modal boxes from a timer.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FXCommon;
using Xunit;

namespace FXCMTrader.Tests
{
    public class HelperTests
    {
        [Fact]
        public void LogLinesReachTodaysFileInTheFolderOfTheSettings()
        {
            // The log folder sits beside this run's settings copy, so runs never share a log file.
            string folder = Path.Combine(Path.GetDirectoryName(TestIni.Use()), "log");
            FXIni.WriteString("Log", "FilePath", folder);
            string file = Path.Combine(folder, DateTime.Now.ToString("yyyy_MM_dd") + ".log");

            FXLog.Write("first");
            FXLog.WriteError("second");
            // Lines wait until Save, and none reach the file before it.
            Assert.False(File.Exists(file));
            FXLog.Save();

            string[] lines = File.ReadAllLines(file);
            // Each line starts with a date and time, then the text; errors also get an [Error]
            // tag.
            Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d:\d\d first$", lines[0]);
            Assert.EndsWith(" [Error] second", lines[1]);

            FXLog.Write(new string('x', 1000));
            // Here the file has a third line without another Save call.
            Assert.Equal(3, File.ReadAllLines(file).Length);
        }

        [Fact]
        public void PriceHelpersWorkOnPricesAndOnTheDesksOffers()
        {
            // 1.234569 minus 1.234411 is 0.000158, which at 5 digits is 15.8 points and comes out
            // as 15.
            Assert.Equal(15, Tool.GetSpread("1.234569", "1.234411", 5));
            Assert.Equal(0.0002m, Tool.GetPriceBaseSpread("1.2346", "1.2344"));
            // Min stop is the second price minus the spread, 1.2344 - 0.0002 = 1.2342; min limit
            // is the first plus it, 1.2346 + 0.0002 = 1.2348.
            Assert.Equal(1.2342m, Tool.GetMinStop("1.2346", "1.2344"));
            Assert.Equal(1.2348m, Tool.GetMinLimit("1.2346", "1.2344"));
            // Whitespace alone counts as null, but text with spaces around it does not.
            Assert.True(Tool.IsNull("   "));
            Assert.False(Tool.IsNull(" a "));

            FXTradeDesk desk = TestIni.Login();
            // On the desk the second argument picks an offer: "2" has a spread of 17 and "3" is
            // GBP/USD.
            Assert.Equal(17, Tool.GetSpread(desk, "2"));
            Assert.Equal("GBP/USD", Tool.GetInstrument(desk, "3"));
        }

        [Fact]
        public void ComboItemsKeepACopyOfTheDisplayAndValueColumns()
        {
            DataTable accounts = new DataTable();
            accounts.Columns.Add("AccountID");
            accounts.Columns.Add("AccountName");
            accounts.Columns.Add("Balance");
            accounts.Rows.Add("1001", "Demo", "5");

            DataTable items = new FXComboItem(accounts, "AccountName", "AccountID").GetDataSouce();
            // The rename and the added row come after GetDataSouce and don't reach its table.
            accounts.Rows[0]["AccountName"] = "Changed";
            accounts.Rows.Add("1002", "Other", "6");

            // Columns are renamed to the DISPLAY and VALUE constants, and Balance is left out.
            Assert.Equal(new[] { FXComboItem.DISPLAY, FXComboItem.VALUE }, items.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new object[] { "Demo", "1001" }, Assert.Single(items.Rows.Cast<DataRow>()).ItemArray);
        }

        [Fact]
        public void MessageBoxesTakeADefaultTitleAndGiveTheButtonPressed()
        {
            // Null, blank and empty titles all fall back to the kind of box, while a title that is
            // given is kept.
            Assert.Equal("Error OK", Answer("OK", () => EasyMessageBox.MessageError("m", null)));
            Assert.Equal("Question No", Answer("No", () => EasyMessageBox.MessageQuestion("m", "  ")));
            Assert.Equal("Information OK", Answer("OK", () => EasyMessageBox.MessageInformation("m", "")));
            Assert.Equal("Mine Yes", Answer("Yes", () => EasyMessageBox.MessageQuestion("m", "Mine")));
        }

        /// <summary>
        /// Shows a box, presses its button from a timer, and gives the box's title and result.
        /// </summary>
        internal static string Answer(string button, Func<DialogResult> show)
        {
            string title = null;
            // A Windows Forms timer, so its ticks run on this thread while the modal box pumps
            // messages.
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    // The last open form is taken as the box; until one appears the tick returns
                    // and tries again 200 ms later.
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (box == null) return;
                    timer.Stop();
                    title = box.Text;
                    // The button is matched by its text, so callers pass it as shown, such as OK
                    // or Ok.
                    box.Controls.OfType<Button>().Single(control => control.Text == button).PerformClick();
                };
                timer.Start();
                // Blocks until the box closes, and the tick has set title before its click, so the
                // result pairs with the right title.
                DialogResult result = show();
                return title + " " + result;
            }
        }
    }
}
