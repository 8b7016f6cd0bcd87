/*
 * Checks FXCommon's desk against the in-memory FXCore desk: each test logs in afresh through
 * TestIni, drives the desk's public calls and reads the results back through its data set and
 * lookup methods. The expected counts, IDs and instruments depend on the accounts and offers that
 * this login loads.
 */
using System;
using System.Data;
using System.Linq;
using FXCommon;
using Xunit;

namespace FXCMTrader.Tests
{
    public class CoreTests
    {
        [Fact]
        public void LoginFillsTheDataSetFromTheDesk()
        {
            FXTradeDesk desk = TestIni.Login();

            Assert.Equal("demo", desk.LoginID);
            Assert.True(desk.IsLoggedIn());
            Assert.Equal(7, desk.TableDataSet.Tables.Count);
            Assert.Equal(new object[] { "1001", "Demo 1001" }, desk.TableDataSet.Tables["accounts"].Rows[0].ItemArray);
            Assert.Equal(2, desk.TableDataSet.Tables["accounts"].Rows.Count);
            Assert.Equal(3, desk.TableDataSet.Tables["offers"].Rows.Count);
        }

        [Fact]
        public void OpenAndCloseTradeReachTheTradesTable()
        {
            FXTradeDesk desk = TestIni.Login();
            DataTable trades = desk.TableDataSet.Tables["trades"];
            object orderID, dealer;

            desk.OpenTrade("1002", "USD/JPY", false, 20, 151.234, "", 0, 0, 0, 0, out orderID, out dealer);

            DataRow trade = Assert.Single(trades.Rows.Cast<DataRow>());
            // Cells are compared as text, so the data set holds strings; a call with an amount of
            // 20 is expected to show 20000 in the row.
            Assert.Equal("20000", trade["Amount"]);
            Assert.Equal("1002", trade["AccountID"]);
            Assert.Equal("False", trade["IsBuy"]);
            Assert.Equal(trade["TradeID"], desk.GetTradeByOrder((string)orderID));

            desk.CloseTrade((string)trade["TradeID"], 20, 151.251, "", 0, out orderID, out dealer);

            // Closing the whole amount removes the trade row, and the closing rate appears in the
            // closed trades table.
            Assert.Empty(trades.Rows);
            Assert.Equal("151.251", desk.TableDataSet.Tables["closed trades"].Rows[0]["Close"]);
        }

        [Fact]
        public void ChangeOrderRateShowsInTheOrdersTable()
        {
            FXTradeDesk desk = TestIni.Login();
            object orderID, dealer;
            desk.CreateEntryOrder("1001", "EUR/USD", true, 10, 1.09, 0, 0, 0, out orderID, out dealer);

            desk.ChangeOrderRate((string)orderID, 1.095, 0);

            Assert.Equal("1.095", desk.GetDataRow("orders", orderID)["Rate"]);
        }

        [Fact]
        public void AnEmptyUserIDIsRefused()
        {
            TestIni.Use();
            FXIni.WriteString("Login", "UserID", "");

            // Building Core with an empty UserID is expected to throw ArgumentException, which the
            // stub desk's Login raises when no ID is given.
            Assert.Throws<ArgumentException>(() => new Core());
        }

        [Fact]
        public void LookupsFindRowsByKeyInstrumentAccountAndSelection()
        {
            FXTradeDesk desk = TestIni.Login();
            object orderID, dealer;
            desk.OpenTrade("1001", "GBP/USD", true, 10, 1.2653, "", 0, 0, 0, 0, out orderID, out dealer);

            Assert.Equal("USD/JPY", desk.GetDataRow("offers", "2")["Instrument"]);
            Assert.Null(desk.GetDataRow("offers", "9"));
            Assert.Equal("3", desk.GetOffersRowFromInstr("GBP/USD")["OfferID"]);
            // The instrument lookup is case-sensitive, so the lowercase name finds nothing.
            Assert.Null(desk.GetOffersRowFromInstr("gbp/usd"));
            Assert.Equal("GBP/USD", desk.GetTradesRowFromAccountAndInstr("1001", "GBP/USD")["Instrument"]);
            // A trade is found only under the account that opened it.
            Assert.Null(desk.GetTradesRowFromAccountAndInstr("1002", "GBP/USD"));

            // No row is selected for a table until SetFormSelectedRow is called; afterwards the
            // same row object comes back for that table.
            Assert.Null(desk.GetFormSelectedRow("accounts"));
            DataRow account = desk.GetDataRow("accounts", "1002");
            desk.SetFormSelectedRow(account);
            Assert.Same(account, desk.GetFormSelectedRow("accounts"));
        }
    }
}
