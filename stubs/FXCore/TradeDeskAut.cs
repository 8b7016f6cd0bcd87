// Stand-in for the broker's FXCore COM automation component, which on Windows logs in to the
// broker's dealing servers. This desk reaches no server: it keeps its tables in memory, loads the
// accounts and offers from FXCore.xml beside the program, follows that file's prices while logged
// in, and applies the calls that FXCommon makes. It has only the members that the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace FXCore
{
    /// <summary>
    /// Makes desks.
    /// </summary>
    public class CoreAutClass
    {
        public object CreateTradeDesk(string type)
        {
            return new TradeDeskAut(type);
        }
    }

    /// <summary>
    /// A trading desk: its tables, orders, trades and quotes.
    /// </summary>
    public class TradeDeskAut
    {
        internal const int EVENT_ADD = 1, EVENT_CHANGE = 2, EVENT_REMOVE = 4;

        private readonly string userKind;
        private readonly DataSet tables = new DataSet("FXCore");
        private readonly Dictionary<string, TableAut> mainTables = new Dictionary<string, TableAut>();
        private readonly TableAut offers, accounts, trades, closedTrades, orders, rquotes;
        private readonly Dictionary<int, TradeDeskEventsSinkClass> sinks = new Dictionary<int, TradeDeskEventsSinkClass>();
        /// <summary>
        /// What the login was given, and what GetSystemProperty answers from.
        /// </summary>
        private readonly Hashtable properties = new Hashtable();
        private readonly ArrayList pendingEvents = new ArrayList();
        private int pendingEventMask;
        private int lastID;
        /// <summary>
        /// Reads the data file's prices once a second while logged in.
        /// </summary>
        private Timer quoteTimer;

        internal TradeDeskAut(string userKind)
        {
            this.userKind = userKind;
            offers = Table("offers", "OfferID", "Instrument", "Bid:Double", "Ask:Double", "Digits:Int32", "QuoteID");
            accounts = Table("accounts", "AccountID", "AccountName");
            trades = Table("trades", "TradeID", "AccountID", "Instrument", "Amount:Int32", "IsBuy:Boolean",
                "Open:Double", "Close:Double", "Stop:Double", "Limit:Double", "QuoteID", "OpenOrderID");
            closedTrades = Table("closed trades", "TradeID", "AccountID", "Instrument", "Amount:Int32",
                "IsBuy:Boolean", "Open:Double", "Close:Double");
            orders = Table("orders", "OrderID", "Instrument", "Amount:Int32", "Type", "Status", "Stop:Double",
                "Limit:Double", "Time:DateTime", "RequestID", "AccountID", "Lot:Int32", "Rate:Double", "TradeID",
                "OfferID", "BS", "Stage", "Side", "IsBuy:Boolean", "IsEntryOrder:Boolean", "Lifetime", "StatusCode",
                "IsConditionalOrder:Boolean", "AtMarket:Int32", "TrlMinMove:Int32", "TrlRate:Double", "Distance",
                "GTC", "Kind");
            Table("summary", "OfferID", "Instrument", "Amount:Int32");
            Table("messages", "MsgID", "Time:DateTime", "Text");
            rquotes = Table("rquotes", "QuoteID", "AccountID", "Instrument", "Amount:Int32", "Bid:Double", "Ask:Double");
        }

        #region Session
        /// <summary>
        /// The password is ignored in this stub and only an empty user ID is refused, while the
        /// real desk's login to the broker's servers rejects wrong credentials.
        /// </summary>
        public void Login(string userID, string password, string url, string connection)
        {
            if (string.IsNullOrEmpty(userID))
                throw new ArgumentException("No user ID was given.", "userID");
            properties["UserID"] = userID;
            properties["URL"] = url;
            properties["Connection"] = connection;
            properties["SessionSubId"] = Guid.NewGuid().ToString("N");

            DataSet file = ReadDataFile();
            accounts.Data.Merge(file.Tables["accounts"]);
            ReadQuotes(file);
            quoteTimer = new Timer();
            quoteTimer.Interval = 1000;
            quoteTimer.Tick += delegate { ReadQuotes(ReadDataFile()); };
            quoteTimer.Start();
        }

        public bool IsLoggedIn()
        {
            return quoteTimer != null;
        }

        public void Logout()
        {
            if (quoteTimer != null)
                quoteTimer.Dispose();
            quoteTimer = null;
        }

        public string UserKind
        {
            get { return userKind; }
        }

        public string Terminal
        {
            get { return (string)properties["Connection"]; }
        }

        public string SessionSubId
        {
            get { return (string)properties["SessionSubId"]; }
        }

        public object ServerTime
        {
            // This stub gives the local machine's clock, not a time taken from a broker server.
            get { return DateTime.Now; }
        }

        public object GetSystemProperty(string sPropertyName)
        {
            return properties[sPropertyName];
        }

        public string GetReportURL(string sAccountID, DateTime dDateFrom, DateTime dDateTo, string sFormat, string sLangID, int lAnsiCP)
        {
            return properties["URL"] + "?account=" + sAccountID + "&from=" + dDateFrom.ToString("yyyyMMdd")
                + "&to=" + dDateTo.ToString("yyyyMMdd") + "&format=" + sFormat + "&lang=" + sLangID + "&cp=" + lAnsiCP;
        }
        #endregion

        #region Tables and events
        public object TablesManager
        {
            get { return this; }
        }

        public object FindMainTable(string sTableType)
        {
            TableAut table;
            return mainTables.TryGetValue(sTableType, out table) ? table : null;
        }

        public object FindRowInTable(string sTableType, object vCol, object vVal)
        {
            return ((TableAut)FindMainTable(sTableType)).FindRow(vCol.ToString(), vVal, 0);
        }

        public int GetTableRowsNumber(string sTableType)
        {
            return ((TableAut)FindMainTable(sTableType)).RowCount;
        }

        public int Subscribe(object pDisp)
        {
            sinks.Add(++lastID, (TradeDeskEventsSinkClass)pDisp);
            return lastID;
        }

        public void Unsubscribe(int ulCookie)
        {
            sinks.Remove(ulCookie);
        }

        public int EventAdd
        {
            get { return EVENT_ADD; }
        }

        public int EventChange
        {
            get { return EVENT_CHANGE; }
        }

        public int EventRemove
        {
            get { return EVENT_REMOVE; }
        }

        /// <summary>
        /// From now on, row events of the kinds in eventMask are also queued for GetPendingEvents.
        /// </summary>
        public void EnablePendingEvents(int eventMask)
        {
            pendingEventMask = eventMask;
        }

        /// <summary>
        /// The queued events, each as "table type,row ID", and an empty queue.
        /// </summary>
        public object GetPendingEvents()
        {
            object[] events = pendingEvents.ToArray();
            pendingEvents.Clear();
            return events;
        }

        public string GetSignalEventName()
        {
            return "FXCore." + SessionSubId;
        }

        public void SetOfferSubscription(string wcsOfferInstr, string sStatus)
        {
            Offer(wcsOfferInstr);
            properties["OfferSubscription." + wcsOfferInstr] = sStatus;
        }
        #endregion

        #region Trades
        public void OpenTrade(string wcsAccountID, string wcsInstrument, bool bIsBuy, int iAmount, double dRate, string wcsQuoteID, int iAtMarket, double dStop, double dLimit, int iTrailMinMove, out object psOrderId, out object psd)
        {
            psOrderId = Open(wcsAccountID, wcsInstrument, bIsBuy, iAmount, dRate, dStop, dLimit, NewID());
            psd = null;
        }

        public string GetTradeByOrder(string sOrderID)
        {
            DataRow trade = trades.Find("OpenOrderID", sOrderID, 0);
            return trade == null ? null : trade["TradeID"].ToString();
        }

        public void CloseTrade(string sTradeID, int iAmount, double dRate, string wcsQuoteID, int iAtMarket, out object sOrderID, out object sDI)
        {
            DataRow trade = Row(trades, sTradeID);
            int amount = (int)trade["Amount"];
            bool whole = amount <= iAmount;
            Add(closedTrades, "TradeID", whole ? sTradeID : NewID(), "AccountID", trade["AccountID"],
                "Instrument", trade["Instrument"], "Amount", Math.Min(amount, iAmount), "IsBuy", trade["IsBuy"],
                "Open", trade["Open"], "Close", dRate);
            if (whole)
                Remove(trades, trade);
            else
                Change(trades, sTradeID, "Amount", amount - iAmount);
            sOrderID = NewID();
            sDI = null;
        }

        public void ChangeTradeStopLimit(string wcsTradeID, double dRate, bool bIsStop, int iTrailMinMove)
        {
            Change(trades, wcsTradeID, bIsStop ? "Stop" : "Limit", dRate);
        }

        public void DeleteTradeStopLimit(string wcsTradeID, bool bDelStop)
        {
            Change(trades, wcsTradeID, bDelStop ? "Stop" : "Limit", 0.0);
        }
        #endregion

        #region Orders
        public void CreateEntryOrder(string wcsAccountID, string wcsInstr, bool vbBuy, int iAmount, double dRate, double dStop, double dLimit, int iTrailMinMove, out object psOrderId, out object psDI)
        {
            Row(accounts, wcsAccountID);
            DataRow offer = Offer(wcsInstr);
            // Buying above the market or selling below it is a stop entry, the rest limit entries.
            string type = ((double)offer[vbBuy ? "Ask" : "Bid"] < dRate) == vbBuy ? "SE" : "LE";
            psOrderId = NewID();
            Add(orders, "OrderID", psOrderId, "Instrument", wcsInstr, "Amount", iAmount, "Type", type,
                "Status", "Waiting", "Stop", dStop, "Limit", dLimit, "Time", DateTime.Now, "RequestID", NewID(),
                "AccountID", wcsAccountID, "Lot", iAmount / 1000, "Rate", dRate, "OfferID", offer["OfferID"],
                "BS", vbBuy ? "B" : "S", "IsBuy", vbBuy, "IsEntryOrder", true, "StatusCode", "W",
                "TrlMinMove", iTrailMinMove);
            psDI = null;
        }

        /// <summary>
        /// "TRD" once the order has opened a trade, "SUB" while it waits.
        /// </summary>
        public string GetOrderStatus(string sOrderID)
        {
            if (GetTradeByOrder(sOrderID) != null)
                return "TRD";
            Row(orders, sOrderID);
            return "SUB";
        }

        /// <summary>
        /// Fills a waiting entry order at its rate, and gives its status.
        /// </summary>
        public object AcceptOrder(string wcsOrderID)
        {
            DataRow order = Row(orders, wcsOrderID);
            Open(order["AccountID"].ToString(), order["Instrument"].ToString(), (bool)order["IsBuy"],
                (int)order["Amount"], (double)order["Rate"], (double)order["Stop"], (double)order["Limit"], wcsOrderID);
            Remove(orders, order);
            return GetOrderStatus(wcsOrderID);
        }

        public string GetOrderTime(string sOrderID)
        {
            return Row(orders, sOrderID)["Time"].ToString();
        }

        public string GetOrderType(string sOrderID)
        {
            return Row(orders, sOrderID)["Type"].ToString();
        }

        public double GetOrderAmount(string sOrderID)
        {
            return Convert.ToDouble(Row(orders, sOrderID)["Amount"]);
        }

        public double GetOrderSL(string sOrderID, bool bStop)
        {
            return Convert.ToDouble(Row(orders, sOrderID)[bStop ? "Stop" : "Limit"]);
        }

        public void ChangeOrderRate(string sOrderID, double dRate, int iTrailMinMove)
        {
            Change(orders, sOrderID, "Rate", dRate, "TrlMinMove", iTrailMinMove);
        }

        public void ChangeEntryOrderStopLimit(string wcsOrderID, double dRate, bool bIsStop, int iTrailMinMove)
        {
            Change(orders, wcsOrderID, bIsStop ? "Stop" : "Limit", dRate);
        }

        public void DeleteEntryOrderStopLimit(string wcsOrderID, bool bDelStop)
        {
            Change(orders, wcsOrderID, bDelStop ? "Stop" : "Limit", 0.0);
        }

        public void DeleteOrder(string wcsOrderID)
        {
            Remove(orders, Row(orders, wcsOrderID));
        }
        #endregion

        #region Quotes
        /// <summary>
        /// A quote at the offer's current prices; the amount is kept as given.
        /// </summary>
        public object RequestQuote(string wcsAccountID, string wcsInstrument, int iLotNo)
        {
            Row(accounts, wcsAccountID);
            DataRow offer = Offer(wcsInstrument);
            string quoteID = NewID();
            rquotes.Data.Rows.Add(quoteID, wcsAccountID, wcsInstrument, iLotNo, offer["Bid"], offer["Ask"]);
            return quoteID;
        }

        public double GetQuoteRate(string sRQuoteID, bool bAsk)
        {
            return (double)Row(rquotes, sRQuoteID)[bAsk ? "Ask" : "Bid"];
        }

        public void AcceptQuote(string wcsRQID, bool bIsBuy)
        {
            DataRow quote = Row(rquotes, wcsRQID);
            Open(quote["AccountID"].ToString(), quote["Instrument"].ToString(), bIsBuy, (int)quote["Amount"],
                GetQuoteRate(wcsRQID, bIsBuy), 0, 0, NewID());
        }

        public void DeleteQuote(string wcsRQID)
        {
            rquotes.Data.Rows.Remove(Row(rquotes, wcsRQID));
        }
        #endregion

        #region Private
        /// <summary>
        /// Adds a table whose columns are named, typed as "Name:Type" where they are not text.
        /// The first column is the key.
        /// </summary>
        private TableAut Table(string type, params string[] columns)
        {
            DataTable data = tables.Tables.Add(type);
            foreach (string column in columns)
            {
                string[] nameType = column.Split(':');
                data.Columns.Add(nameType[0], nameType.Length > 1 ? Type.GetType("System." + nameType[1]) : typeof(string));
            }
            data.PrimaryKey = new DataColumn[] { data.Columns[0] };
            return mainTables[type] = new TableAut(data);
        }

        private DataSet ReadDataFile()
        {
            DataSet file = tables.Clone();
            file.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FXCore.xml"), XmlReadMode.IgnoreSchema);
            return file;
        }

        /// <summary>
        /// Takes each offer whose Bid or Ask differs from the file's, with a new QuoteID.
        /// </summary>
        private void ReadQuotes(DataSet file)
        {
            foreach (DataRow quote in file.Tables["offers"].Rows)
            {
                DataRow offer = offers.Data.Rows.Find(quote["OfferID"]);
                if (offer != null && offer["Bid"].Equals(quote["Bid"]) && offer["Ask"].Equals(quote["Ask"]))
                    continue;
                quote["QuoteID"] = NewID();
                if (offer == null)
                {
                    offer = offers.Data.Rows.Add(quote.ItemArray);
                    Notify(EVENT_ADD, offers, offer);
                }
                else
                {
                    offer.ItemArray = quote.ItemArray;
                    Notify(EVENT_CHANGE, offers, offer);
                }
            }
        }

        /// <summary>
        /// Opens a trade for a known account and instrument, closing at the offer's price for that side.
        /// </summary>
        private string Open(string accountID, string instrument, bool isBuy, int amount, double rate, double stop, double limit, string orderID)
        {
            Row(accounts, accountID);
            DataRow offer = Offer(instrument);
            Add(trades, "TradeID", NewID(), "AccountID", accountID, "Instrument", instrument, "Amount", amount,
                "IsBuy", isBuy, "Open", rate, "Close", offer[isBuy ? "Bid" : "Ask"], "Stop", stop, "Limit", limit,
                "QuoteID", offer["QuoteID"], "OpenOrderID", orderID);
            return orderID;
        }

        private DataRow Offer(string instrument)
        {
            DataRow offer = offers.Find("Instrument", instrument, 0);
            if (offer == null)
                throw new ArgumentException("Unknown instrument " + instrument);
            return offer;
        }

        private static DataRow Row(TableAut table, object id)
        {
            DataRow row = table.Data.Rows.Find(id);
            if (row == null)
                throw new ArgumentException("No row " + id + " in " + table.Type);
            return row;
        }

        private DataRow Add(TableAut table, params object[] columnsAndValues)
        {
            DataRow row = table.Data.NewRow();
            Set(row, columnsAndValues);
            table.Data.Rows.Add(row);
            Notify(EVENT_ADD, table, row);
            return row;
        }

        private void Change(TableAut table, string id, params object[] columnsAndValues)
        {
            DataRow row = Row(table, id);
            Set(row, columnsAndValues);
            Notify(EVENT_CHANGE, table, row);
        }

        private void Remove(TableAut table, DataRow row)
        {
            Notify(EVENT_REMOVE, table, row);
            table.Data.Rows.Remove(row);
        }

        private static void Set(DataRow row, object[] columnsAndValues)
        {
            for (int i = 0; i < columnsAndValues.Length; i += 2)
                row[(string)columnsAndValues[i]] = columnsAndValues[i + 1];
        }

        /// <summary>
        /// Tells every subscribed sink, and the pending queue where it is enabled.
        /// </summary>
        private void Notify(int kind, TableAut table, DataRow row)
        {
            string id = row[0].ToString();
            if ((pendingEventMask & kind) != 0)
                pendingEvents.Add(table.Type + "," + id);
            foreach (TradeDeskEventsSinkClass sink in sinks.Values)
                sink.Raise(kind, table, id);
        }

        private string NewID()
        {
            return (++lastID).ToString();
        }
        #endregion
    }
}
