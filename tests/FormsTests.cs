/*
 * Drives the main window and the order form over a logged-in desk. FMain opens a child per table
 * of the desk's data set, each with a grid named grdData, and closing FMain logs the desk out.
 * FSellBuyOrder takes its account and instrument from the rows selected in the accounts and offers
 * grids, or from the first rows when none are chosen. It shows a rate from the live offer and, on
 * OK, opens a trade or an entry order and saves its inputs. Boxes shown on the way are answered
 * through HelperTests.Answer.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FXCommon;
using Xunit;

namespace FXCMTrader.Tests
{
    public class FormsTests
    {
        [Fact]
        public void MainWindowOpensAChildPerTableAndLogsOutWhenClosed()
        {
            FXTradeDesk desk = TestIni.Login();
            using (FMain main = new FMain(desk))
            {
                main.Show();

                // Children are matched to tables by their titles, sorted on both sides so their
                // order doesn't matter.
                Assert.Equal(desk.TableDataSet.Tables.Cast<DataTable>().Select(table => table.TableName).OrderBy(name => name),
                    main.MdiChildren.Select(child => child.Text).OrderBy(name => name));
                DataGridView orders = Grid(main, "orders");
                Assert.IsType<FOrders>(orders.FindForm());
                // The orders grid hides RequestID and Kind but keeps Instrument and the other data
                // columns visible.
                Assert.False(orders.Columns["RequestID"].Visible);
                Assert.False(orders.Columns["Kind"].Visible);
                Assert.True(orders.Columns["Instrument"].Visible);
                Assert.True(Grid(main, "trades").Columns["AccountID"].Visible);

                main.Close();
            }
            // Only closing FMain happened here, so it is what logged the desk out.
            Assert.False(desk.IsLoggedIn());
        }

        [Fact]
        public void MarketOrderOpensTheSelectedTradeAtThePriceShownAndSavesItsInputs()
        {
            FXTradeDesk desk = TestIni.Login();
            decimal shown;
            using (FMain main = new FMain(desk))
            {
                main.Show();
                // Row 1 of each grid is the second row, which becomes account 1002 and USD/JPY in
                // the trade.
                Select(main, "accounts", 1);
                Select(main, "offers", 1);
                // The two true arguments give a market buy, as the resulting trade shows.
                using (FSellBuyOrder order = new FSellBuyOrder(desk, true, true))
                {
                    order.Show();
                    // The amount is entered in thousands, so 30 gives a trade Amount of 30000.
                    order.Controls["cmbAmount"].Text = "30";
                    // Read before OK, this is the price the trade opens at, 151.251.
                    shown = ((NumericUpDown)order.Controls["nudRate"]).Value;
                    ((Button)order.Controls["btnOk"]).PerformClick();
                }
            }

            DataRow trade = Assert.Single(desk.TableDataSet.Tables["trades"].Rows.Cast<DataRow>());
            Assert.Equal(new object[] { "1002", "USD/JPY", "30000", "True" },
                new[] { trade["AccountID"], trade["Instrument"], trade["Amount"], trade["IsBuy"] });
            Assert.Equal(151.251m, shown);
            // Open holds the string form of the decimal shown.
            Assert.Equal(shown.ToString(), trade["Open"]);
            Assert.Equal("30", FXIni.GetString("SellBuyOrder", "Amount", ""));
            // OK also saves the amount text and the account as shown in its list, "Demo 1002".
            Assert.Equal("Demo 1002", FXIni.GetString("SellBuyOrder", "Account", ""));
        }

        [Fact]
        public void EntryOrderOnTheFirstRowsShownCreatesAnOrder()
        {
            FXTradeDesk desk = TestIni.Login();
            using (FMain main = new FMain(desk))
            {
                main.Show();
                // With false, false this is an entry sell order, and with nothing selected the
                // first account and offer, 1001 and EUR/USD, are used.
                using (FSellBuyOrder order = new FSellBuyOrder(desk, false, false))
                {
                    order.Show();
                    ((NumericUpDown)order.Controls["nudRate"]).Value = 1.09m;
                    ((Button)order.Controls["btnOk"]).PerformClick();
                }
            }

            DataRow entry = Assert.Single(desk.TableDataSet.Tables["orders"].Rows.Cast<DataRow>());
            // The default amount comes out as 10000, and the rate is kept as typed, 1.09.
            Assert.Equal(new object[] { "1001", "EUR/USD", "10000", "False", "1.09" },
                new[] { entry["AccountID"], entry["Instrument"], entry["Amount"], entry["IsBuy"], entry["Rate"] });
            Assert.Empty(desk.TableDataSet.Tables["trades"].Rows);
        }

        [Fact]
        public void MarketOrderFollowsTheSideChosenRefusesAPartAmountAndLetsGoOfTheQuotesWhenClosed()
        {
            FXTradeDesk desk = TestIni.Login();
            DataRow offer = desk.GetOffersRowFromInstr("EUR/USD");
            using (FMain main = new FMain(desk))
            {
                main.Show();
                // Not in a using block, so the form can be disposed partway through and its rate
                // box read afterwards.
                FSellBuyOrder order = new FSellBuyOrder(desk, true, true);
                order.Show();
                NumericUpDown rate = (NumericUpDown)order.Controls["nudRate"];
                ((RadioButton)order.Controls["rdoSell"]).Checked = true;
                // Switching to sell shows the Bid, 1.08512.
                Assert.Equal(1.08512m, rate.Value);
                // Changing the offer row's Bid updates the shown rate at once, to 1.085.
                offer["Bid"] = "1.08500";
                Assert.Equal(1.085m, rate.Value);

                Button ok = (Button)order.Controls["btnOk"];
                order.Controls["cmbAmount"].Text = "1.5";
                // An amount of 1.5 thousand is refused: OK shows an error box, DialogResult stays
                // None and no trade opens.
                Assert.Equal("Error None", HelperTests.Answer("OK", () => { ok.PerformClick(); return order.DialogResult; }));
                Assert.Empty(desk.TableDataSet.Tables["trades"].Rows);
                order.Controls["cmbAmount"].Text = "10";
                ok.PerformClick();
                order.Dispose();

                // After Dispose the rate no longer moves with the Bid, so the form stops following
                // the offer once closed.
                offer["Bid"] = "1.08400";
                Assert.Equal(1.085m, rate.Value);
            }

            DataRow trade = Assert.Single(desk.TableDataSet.Tables["trades"].Rows.Cast<DataRow>());
            // The sell opened at the 1.085 shown when OK was pressed.
            Assert.Equal(new object[] { "False", "1.085" }, new[] { trade["IsBuy"], trade["Open"] });
        }

        [Fact]
        public void MarketBuyInTheMenuShownWhileAChildIsMaximisedOpensAMarketBuyOrder()
        {
            FXTradeDesk desk = TestIni.Login();
            using (FMain main = new FMain(desk))
            {
                main.Show();
                main.MdiChildren[0].WindowState = FormWindowState.Maximized;
                // With a child maximised, the menu on screen is read through Form's non-public
                // ActiveMenu property.
                Menu shown = (Menu)typeof(Form).GetProperty("ActiveMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                // The first entry under Market Order is the buy.
                MenuItem buy = shown.MenuItems.Cast<MenuItem>().Single(item => item.Text == "Market Order").MenuItems[0];
                // Only the title of the box answered is checked: a Market Order box closed with
                // its Ok button.
                Assert.Equal("Market Order None", HelperTests.Answer("Ok", () => { buy.PerformClick(); return DialogResult.None; }));
            }

            DataRow trade = Assert.Single(desk.TableDataSet.Tables["trades"].Rows.Cast<DataRow>());
            Assert.Equal("True", trade["IsBuy"]);
        }

        private static DataGridView Grid(FMain main, string table)
        {
            // A child is picked by its title, and its grid by the control name grdData.
            return (DataGridView)main.MdiChildren.Single(child => child.Text == table).Controls["grdData"];
        }

        private static void Select(FMain main, string table, int row)
        {
            DataGridView grid = Grid(main, table);
            // Setting CurrentCell is what makes the row the current one that the order form reads.
            grid.CurrentCell = grid.Rows[row].Cells[0];
        }
    }
}
