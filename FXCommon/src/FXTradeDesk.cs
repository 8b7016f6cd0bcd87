using System;
using System.Collections;
using FXCore;
using System.Data;
using System.Windows.Forms;

namespace FXCommon
{
    /// <summary>
    /// Wraps a logged-in TradeDeskAut, forwards most calls to it unchanged, and keeps a DataSet
    /// copy of its tables. The table-name constants below are the type strings the desk uses both
    /// to find a table and to name the DataTable built from it.
    /// </summary>
    public class FXTradeDesk
    {
        /// <summary>
        /// テーブルタイプ：OFFERS
        /// </summary>
        public const string OFFERS = "offers";
        /// <summary>
        /// テーブルタイプ：TRADES
        /// </summary>
        public const string TRADES = "trades";
        /// <summary>
        /// テーブルタイプ：ACCOUNTS
        /// </summary>
        public const string ACCOUNTS = "accounts";
        /// <summary>
        /// テーブルタイプ：CLOSED_TRADES
        /// </summary>
        public const string CLOSED_TRADES = "closed trades";
        /// <summary>
        /// テーブルタイプ：ORDERS
        /// </summary>
        public const string ORDERS = "orders";
        /// <summary>
        /// テーブルタイプ：SUMMARY
        /// </summary>
        public const string SUMMARY = "summary";
        /// <summary>
        /// テーブルタイプ：MESSAGES
        /// </summary>
        public const string MESSAGES = "messages";
        /// <summary>
        /// テーブルタイプ：RQUOTES
        /// </summary>
        public const string RQUOTES = "rquotes";
        /// <summary>
        /// テーブルタイプ：INSTR
        /// </summary>
        public const string INSTR = "instr";

        /// <summary>
        /// Every public method and property below forwards to this object, so this class holds no
        /// trading state of its own beyond the DataSet and the selected-row map.
        /// </summary>
        private TradeDeskAut _tradeDesk;

        /// <summary>
        /// ログインID
        /// </summary>
        public string LoginID;

        /// <summary>
        /// Each table in this set is named after the desk table's Type. Lookups such as
        /// Tables[OFFERS] and Tables[table.Type] rely on that name matching exactly.
        /// </summary>
        private DataSet _tableDataSet;
        /// <summary>
        /// 認証した時の全テーブル情報を保持するデータセット
        /// </summary>
        public DataSet TableDataSet
        {
            // Returns the same DataSet the row events change, so callers see every later update
            // without reloading.
            get { return _tableDataSet; }
            set { _tableDataSet = value; }
        }

        /// <summary>
        /// The sink that raises the row added, changed and before-remove events handled further
        /// down.
        /// </summary>
        private TradeDeskEventsSinkClass eventSink;
        /// <summary>
        /// データ更新イベントの監視
        /// </summary>
        public TradeDeskEventsSinkClass EventSink
        {
            get { return eventSink; }
            set { eventSink = value; }
        }

        /// <summary>
        /// Holds the value Subscribe returns so the same number can be passed back to Unsubscribe.
        /// </summary>
        private int subscriptionID;
        /// <summary>
        /// データの購読ID
        /// </summary>
        public int SubscriptionID
        {
            get { return subscriptionID; }
            set { subscriptionID = value; }
        }

        /// <summary>
        /// Maps a table name to the DataRow last chosen on a form, keyed by row.Table.TableName.
        /// </summary>
        private Hashtable formSelectedRow;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tradeDesk">認証されたTradeDeskAutオブジェクト</param>
        public FXTradeDesk(TradeDeskAut tradeDesk)
        {
            // The desk must already be logged in before it is passed here, because no method in
            // this class logs in.
            _tradeDesk = tradeDesk;
            SetTableDataSet();
            formSelectedRow = new Hashtable();
            // The DataSet follows the desk through the sink's row events.
            eventSink = new TradeDeskEventsSinkClass();
            eventSink.ITradeDeskEvents_Event_OnRowAdded += eventSink_ITradeDeskEvents_Event_OnRowAdded;
            eventSink.ITradeDeskEvents_Event_OnRowChanged += eventSink_ITradeDeskEvents_Event_OnRowChanged;
            eventSink.ITradeDeskEvents_Event_OnRowBeforeRemove += eventSink_ITradeDeskEvents_Event_OnRowBeforeRemove;
            subscriptionID = Subscribe(eventSink);
        }

        /// <summary>
        /// 全テーブルをデータテーブルに変換する
        /// </summary>
        private void SetTableDataSet()
        {
            // Builds a new DataSet on every call, so any DataTable a caller held from before is no
            // longer part of TableDataSet afterwards.
            _tableDataSet = new DataSet("FXCM");
            // Each table is paired with the column ID used as its key. If that ID is not among the
            // table's columns, SetTable throws and the rest of the set is not built.
            _tableDataSet.Tables.Add(SetTable(FindMainTable(OFFERS), "OfferID"));
            _tableDataSet.Tables.Add(SetTable(FindMainTable(TRADES), "TradeID"));
            _tableDataSet.Tables.Add(SetTable(FindMainTable(ACCOUNTS), "AccountID"));
            _tableDataSet.Tables.Add(SetTable(FindMainTable(CLOSED_TRADES), "TradeID"));
            _tableDataSet.Tables.Add(SetTable(FindMainTable(ORDERS), "OrderID"));
            // SUMMARY also uses OfferID as its key, so each summary row matches one offer.
            _tableDataSet.Tables.Add(SetTable(FindMainTable(SUMMARY), "OfferID"));
            _tableDataSet.Tables.Add(SetTable(FindMainTable(MESSAGES), "MsgID"));
        }

        /// <summary>
        /// HTテーブルオブジェクトをデータテーブルに変換する
        /// </summary>
        /// <param name="table"></param>
        /// <param name="primarykeyID"></param>
        /// <returns></returns>
        private DataTable SetTable(TableAut table, string primarykeyID)
        {
            // A desk table that cannot be found gives null here, and that null is what gets added
            // to the set.
            if (table == null) return null;

            // Naming the DataTable with table.Type lets the event handlers find it again later
            // from the TableAut they receive.
            DataTable dataTable = new DataTable(table.Type);
            // Columns are named by their Title, while cells are read by their ID. columnIDs keeps
            // the IDs in the same order as the DataTable columns, so position j lines up in both.
            ColumnsEnumAut columns = (ColumnsEnumAut)table.Columns;
            string[] columnIDs = new string[columns.Count];

            int index = 0;
            foreach (ColumnAut column in columns)
            {
                // Columns.Add with only a name creates a string-typed column, so every cell value
                // is stored as its string form.
                DataColumn dataColumn = dataTable.Columns.Add(column.Title);
                columnIDs[index++] = column.ID;
                // The key column is matched by ID, not Title. The event handlers later find the
                // desk's row by that ID, kept in the column's ExtendedProperties.
                if (column.ID == primarykeyID)
                    dataTable.PrimaryKey = new DataColumn[] { dataColumn };
            }

            // Without a primary key, Rows.Find and the PrimaryKey[0] reads in the event handlers
            // would fail, so the build stops here instead.
            if (dataTable.PrimaryKey == null || dataTable.PrimaryKey.Length < 1)
                throw new ArgumentException("not found", "primarykeyID");
            dataTable.PrimaryKey[0].ExtendedProperties["ID"] = primarykeyID;

            //レコード情報を保持
            for (uint i = 0; i < table.RowCount; i++)
            {
                // Desk rows are numbered from 1, which is why the cell read below uses i + 1 while
                // the loop counts from 0.
                DataRow dataRow = dataTable.NewRow();
                for (int j = 0; j < columnIDs.Length; j++)
                {
                    // Cells are read by column ID. For example, row i = 0 reads desk row 1.
                    dataRow[j] = table.CellValue(i + 1, columnIDs[j]);
                }
                dataTable.Rows.Add(dataRow);
            }

            // The row order matches the desk's row order when the table is built.
            return dataTable;
        }

        /// <summary>
        /// HTテーブルの情報特定
        /// </summary>
        /// <param name="sTableType">特定したテーブルタイプ</param>
        /// <returns></returns>
        private TableAut FindMainTable(string sTableType)
        {
            // Returns the desk's table object for the given type string, cast to TableAut.
            return (TableAut)_tradeDesk.FindMainTable(sTableType);
        }

        /// <summary>
        /// フォーム上で選択しているレコードを返す
        /// </summary>
        /// <param name="tableType">テーブルタイプ</param>
        /// <returns></returns>
        public DataRow GetFormSelectedRow(string tableType)
        {
            // Returns null when no row has been stored for that table name.
            return (DataRow)this.formSelectedRow[tableType];
        }

        /// <summary>
        /// フォーム上で選択しているレコードを設定する
        /// </summary>
        /// <param name="row">データロウオブジェクト</param>
        public void SetFormSelectedRow(DataRow row)
        {
            // The stored row is replaced only when a different row object is given.
            if (this.formSelectedRow[ row.Table.TableName ] != row)
            {
                this.formSelectedRow[ row.Table.TableName ] = row;
            }
        }

        /// <summary>
        /// テーブルレコードの取得
        /// </summary>
        /// <param name="tableType">テーブルタイプ</param>
        /// <param name="keyValue">主キー値</param>
        /// <returns></returns>
        public DataRow GetDataRow(string tableType, object keyValue)
        {
            // tableType must be one of the table names added in SetTableDataSet. Find matches on
            // the single primary-key column only.
            DataTable dataTable = TableDataSet.Tables[tableType];
            object[] keyValues = new object[]{keyValue};
            // Returns null when no row has that key value.
            return dataTable.Rows.Find(keyValues);
        }

        /// <summary>
        /// 指定銘柄のオファーテーブルのデータロウオブジェクトを返す
        /// </summary>
        /// <param name="instrument">通貨ペア 様式"USD/JPY"</param>
        /// <returns>データロウ</returns>
        public DataRow GetOffersRowFromInstr(string instrument)
        {
            // Stays null when no offer row matches, and callers check for that null.
            DataRow row = null;
            DataTable dataTable = TableDataSet.Tables[OFFERS];

            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Exact, case-sensitive match, in the "USD/JPY" form. Only the first matching row
                // is returned.
                if (dataRow["Instrument"].ToString() == instrument)
                {
                    row = dataRow;
                    break;
                }
            }

            return row;
        }

        /// <summary>
        /// 指定した口座IDかつ銘柄のトレードテーブルのデータロウオブジェクトを返す
        /// </summary>
        /// <param name="accountID">ID</param>
        /// <param name="instrument">通貨ペア</param>
        /// <returns>データロウオブジェクト</returns>
        public DataRow GetTradesRowFromAccountAndInstr(string accountID, string instrument)
        {
            // Returns only the first trade for this account and pair. Any other open trades for
            // the same pair are not seen by callers.
            DataRow row = null;
            DataTable dataTable = TableDataSet.Tables[TRADES];

            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Both values are compared as strings, so an ID must match its text form exactly.
                if (dataRow["AccountID"].ToString() == accountID
                    && dataRow["Instrument"].ToString() == instrument)
                {
                    row = dataRow;
                    break;
                }
            }

            return row;
        }

        /// <summary>
        /// 行が追加された際の対応動作(データテーブルに追加)
        /// </summary>
        /// <param name="oTable">OutputHTML命令に渡していたHTオブジェクト</param>
        /// <param name="sRowID">新規行のID(EventRowID)</param>
        private void eventSink_ITradeDeskEvents_Event_OnRowAdded(object oTable, string sRowID)
        {
            // oTable is the desk table that raised the event, and its Type picks the matching
            // DataTable.
            TableAut table = (TableAut)oTable;
            DataTable dataTable = TableDataSet.Tables[table.Type];
            // Only the first key column is used, because SetTable always sets a single-column key.
            DataColumn primaryKeyDataColumn = dataTable.PrimaryKey[0];
            // The desk table is searched by the key column's ID, which may differ from its Title.
            RowAut autRow = (RowAut)table.FindRow((string)primaryKeyDataColumn.ExtendedProperties["ID"], sRowID, 0);

            //レコード情報を追加
            DataRow dataRow = dataTable.NewRow();
            // Desk cells are numbered from 1, so DataTable column i takes desk cell i + 1. This
            // relies on both tables having the same column order.
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                dataRow[i] = autRow.CellValue(i + 1);
            }
            // New rows are put at index 0, so the newest rows sit first, unlike the initial load,
            // which keeps the desk's order.
            dataTable.Rows.InsertAt(dataRow, 0);
        }

        /// <summary>
        /// 行の削除直前の対応動作(データテーブルを削除)
        /// </summary>
        /// <param name="oTable">OutputHTML命令に渡していたHTオブジェクト</param>
        /// <param name="sRowID">削除行のID(EventRowID)</param>
        private void eventSink_ITradeDeskEvents_Event_OnRowBeforeRemove(object oTable, string sRowID)
        {
            TableAut table = (TableAut)oTable;
            DataTable dataTable = TableDataSet.Tables[table.Type];
            DataColumn primaryKeyDataColumn = dataTable.PrimaryKey[0];

            // The match is made by comparing key text, not with Rows.Find. Only the first match is
            // removed.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.Rows[i][primaryKeyDataColumn.Caption].ToString() == sRowID)
                {
                    // This handler runs before the desk removes its own row, so both copies leave
                    // together.
                    dataTable.Rows.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 行が修正された際の対応動作(対策行を修正)
        /// </summary>
        /// <param name="oTable">OutputHTML命令に渡していたHTオブジェクト</param>
        /// <param name="sRowID">修正行のID(EventRowID)</param>
        private void eventSink_ITradeDeskEvents_Event_OnRowChanged(object oTable, string sRowID)
        {
            TableAut table = (TableAut)oTable;
            DataTable dataTable = TableDataSet.Tables[table.Type];
            DataColumn primaryKeyDataColumn = dataTable.PrimaryKey[0];
            // The desk's current row is fetched once and its values are copied over the cached row
            // column by column.
            RowAut autRow = (RowAut)table.FindRow((string)primaryKeyDataColumn.ExtendedProperties["ID"], sRowID, 0);

            //レコード情報を更新
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // If no cached row has this key, nothing is changed.
                if (dataTable.Rows[i][primaryKeyDataColumn.Caption].ToString() == sRowID)
                {
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        // Uses the same 1-based cell numbering as the add handler: column j takes
                        // desk cell j + 1.
                        dataTable.Rows[i][j] = autRow.CellValue(j + 1);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 注文状態を取得する
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <returns>注文状態("SUB","TRD","TUP","REJ")</returns>
        public string GetOrderStatus(string sOrderID)
        {
            // The returned status is one of the codes listed in the summary above.
            return _tradeDesk.GetOrderStatus(sOrderID);
        }

        /// <summary>
        /// 注文の執行確認
        /// </summary>
        /// <param name="wcsOrderID">注文ID</param>
        /// <returns>状態文字列</returns>
        public object AcceptOrder(string wcsOrderID)
        {
            return _tradeDesk.AcceptOrder(wcsOrderID);
        }

        /// <summary>
        /// トレードを決済する
        /// </summary>
        /// <param name="sTradeID">決済するトレードID</param>
        /// <param name="iLotsNo">ロットNo.(千の位で指定)</param>
        /// <param name="dRate">決済レート</param>
        /// <param name="wcsQuoteID">クオートID</param>
        /// <param name="iAtMarket">値幅指定(ポイント単位)</param>
        /// <param name="sOrderID">処理中の注文ID</param>
        /// <param name="sDI">ディーラーの注文表示</param>
        public void CloseTrade(string sTradeID, int iLotsNo, double dRate, string wcsQuoteID, int iAtMarket, out object sOrderID, out object sDI)
        {
            // iLotsNo is given in thousands and multiplied by 1000 before it is sent. For example,
            // 10 is sent as 10000. FXAuto passes onePosition × 10 here, so an onePosition of 1
            // becomes 10000.
            _tradeDesk.CloseTrade(sTradeID, iLotsNo * 1000, dRate, wcsQuoteID, iAtMarket, out sOrderID, out sDI);
        }

        /// <summary>
        /// トレードを新規作成する
        /// </summary>
        /// <param name="wcsAccountID">口座ID</param>
        /// <param name="wcsInstrument">銘柄</param>
        /// <param name="bIsBuy">売・買</param>
        /// <param name="iLotsNo">ロットNo.(千の位で指定)</param>
        /// <param name="dRate">レート 成行注文の場合はクオートレート</param>
        /// <param name="wcsQuoteID">クオートID</param>
        /// <param name="iAtMarket">値幅指定(ポイント単位)</param>
        /// <param name="dStop">ストップレート</param>
        /// <param name="dLimit">リミットレート</param>
        /// <param name="iTrailMinMove">トレール設定</param>
        /// <param name="psOrderId">処理中の注文ID</param>
        /// <param name="psd">ディーラーの注文表示</param>
        public void OpenTrade(string wcsAccountID, string wcsInstrument, bool bIsBuy, int iLotsNo, double dRate, string wcsQuoteID, int iAtMarket, double dStop, double dLimit, int iTrailMinMove, out object psOrderId, out object psd)
        {
            // Uses the same ×1000 scaling as CloseTrade. A large iLotsNo can overflow int when
            // multiplied.
            _tradeDesk.OpenTrade(wcsAccountID, wcsInstrument, bIsBuy, iLotsNo * 1000, dRate, wcsQuoteID, iAtMarket, dStop, dLimit, iTrailMinMove, out psOrderId, out psd);
        }

        /// <summary>
        /// 注文時刻を取得する
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <returns>時刻</returns>
        public string GetOrderTime(string sOrderID)
        {
            return _tradeDesk.GetOrderTime(sOrderID);
        }

        /// <summary>
        /// 注文タイプを取得する
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <returns>注文タイプ</returns>
        public string GetOrderType(string sOrderID)
        {
            return _tradeDesk.GetOrderType(sOrderID);
        }

        /// <summary>
        /// HTマネージャの取得
        /// </summary>
        public object TablesManager
        {
            get { return _tradeDesk.TablesManager; }
        }

        /// <summary>
        /// クオートを受け入れる
        /// </summary>
        /// <param name="wcsRQID">クオートID</param>
        /// <param name="bIsBuy">売・買</param>
        public void AcceptQuote(string wcsRQID, bool bIsBuy)
        {
            _tradeDesk.AcceptQuote(wcsRQID, bIsBuy);
        }

        /// <summary>
        /// テーブルの購読を解除する
        /// </summary>
        /// <param name="ulCookie">購読ID</param>
        public void Unsubscribe(int ulCookie)
        {
            _tradeDesk.Unsubscribe(ulCookie);
        }

        /// <summary>
        /// 約定履歴レポートのURL
        /// </summary>
        /// <param name="sAccountID">口座ID</param>
        /// <param name="dDateFrom">開始日</param>
        /// <param name="dDateTo">終了日</param>
        /// <param name="sFormat">フォーマット</param>
        /// <param name="sLangID">言語ID</param>
        /// <param name="lAnsiCP">ANSI文字コードページ</param>
        /// <returns>URL文字列</returns>
        public string GetReportURL(string sAccountID, DateTime dDateFrom, DateTime dDateTo, string sFormat, string sLangID, int lAnsiCP)
        {
            return _tradeDesk.GetReportURL(sAccountID, dDateFrom, dDateTo, sFormat, sLangID, lAnsiCP);
        }

        /// <summary>
        /// 成行注文・エントリー注文のレート変更
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <param name="dRate">変更するレート</param>
        /// <param name="iTrailMinMove">トレール設定</param>
        public void ChangeOrderRate(string sOrderID, double dRate, int iTrailMinMove)
        {
            _tradeDesk.ChangeOrderRate(sOrderID, dRate, iTrailMinMove);
        }

        /// <summary>
        /// エントリー注文のストップ・リミット削除
        /// </summary>
        /// <param name="wcsOrderID">注文ID</param>
        /// <param name="bDelStop">ストップ:TRUE/リミット:FALSE</param>
        public void DeleteEntryOrderStopLimit(string wcsOrderID, bool bDelStop)
        {
            _tradeDesk.DeleteEntryOrderStopLimit(wcsOrderID, bDelStop);
        }

        /// <summary>
        /// ログインしてるか
        /// </summary>
        /// <returns>ログインしてるかどうか</returns>
        public bool IsLoggedIn()
        {
            return _tradeDesk.IsLoggedIn();
        }

        /// <summary>
        /// HT状態初期化
        /// </summary>
        public int EventAdd
        {
            get { return _tradeDesk.EventAdd; }
        }

        /// <summary>
        /// 注文IDからトレードIDを取得
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <returns>トレードID</returns>
        public string GetTradeByOrder(string sOrderID)
        {
            return _tradeDesk.GetTradeByOrder(sOrderID);
        }

        /// <summary>
        /// エントリー注文発注
        /// </summary>
        /// <param name="wcsAccountID">口座ID</param>
        /// <param name="wcsInstr">銘柄</param>
        /// <param name="vbBuy">売・買</param>
        /// <param name="iLotsNo">ロットNo.(千の位で指定)</param>
        /// <param name="dRate">レート</param>
        /// <param name="dStop">ストップレート</param>
        /// <param name="dLimit">リミットレート</param>
        /// <param name="iTrailMinMove">トレール設定</param>
        /// <param name="psOrderId">処理中の注文ID</param>
        /// <param name="psDI">ディーラーの注文表示</param>
        public void CreateEntryOrder(string wcsAccountID, string wcsInstr, bool vbBuy, int iLotsNo, double dRate, double dStop, double dLimit, int iTrailMinMove, out object psOrderId, out object psDI)
        {
            // Uses the same ×1000 amount scaling as OpenTrade and CloseTrade.
            _tradeDesk.CreateEntryOrder(wcsAccountID, wcsInstr, vbBuy, iLotsNo * 1000, dRate, dStop, dLimit, iTrailMinMove, out psOrderId, out psDI);
        }

        /// <summary>
        /// データ更新イベントの監視を登録する
        /// </summary>
        /// <param name="pDisp">キーエントリーイベント引数</param>
        /// <returns>登録数</returns>
        public int Subscribe(object pDisp)
        {
            // Keep the returned ID so it can be passed to Unsubscribe later.
            return _tradeDesk.Subscribe(pDisp);
        }

        /// <summary>
        /// エントリー注文のストップ・リミット変更
        /// </summary>
        /// <param name="wcsOrderID">注文ID</param>
        /// <param name="dRate">変更レート</param>
        /// <param name="bIsStop">ストップ:TRUE/リミット:FALSE</param>
        /// <param name="iTrailMinMove">トレール設定</param>
        public void ChangeEntryOrderStopLimit(string wcsOrderID, double dRate, bool bIsStop, int iTrailMinMove)
        {
            _tradeDesk.ChangeEntryOrderStopLimit(wcsOrderID, dRate, bIsStop, iTrailMinMove);
        }

        /// <summary>
        /// ログアウト
        /// </summary>
        public void Logout()
        {
            _tradeDesk.Logout();
        }

        /// <summary>
        /// HT状態更新後状態クリア
        /// </summary>
        public int EventChange
        {
            get { return _tradeDesk.EventChange; }
        }

        /// <summary>
        /// 端末名取得
        /// </summary>
        public string Terminal
        {
            get { return _tradeDesk.Terminal; }
        }

        /// <summary>
        /// 注文IDから注文数量(オーダーテーブル内情報取得)取得
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <returns>注文量</returns>
        public double GetOrderAmount(string sOrderID)
        {
            return _tradeDesk.GetOrderAmount(sOrderID);
        }

        /// <summary>
        /// クオート取得
        /// </summary>
        /// <param name="wcsAccountID">口座ID</param>
        /// <param name="wcsInstrument">銘柄</param>
        /// <param name="iLotNo">ロットNo.</param>
        /// <returns>クオートID</returns>
        public object RequestQuote(string wcsAccountID, string wcsInstrument, int iLotNo)
        {
            // iLotNo is passed as is, without the ×1000 scaling the order methods apply.
            return _tradeDesk.RequestQuote(wcsAccountID, wcsInstrument, iLotNo);
        }

        /// <summary>
        /// システム文字列プロパティ取得
        /// </summary>
        /// <param name="sPropertyName">プロパティ名</param>
        /// <returns>プロパティ値</returns>
        public object GetSystemProperty(string sPropertyName)
        {
            return _tradeDesk.GetSystemProperty(sPropertyName);
        }

        /// <summary>
        /// トレードのストップ・リミット変更
        /// </summary>
        /// <param name="wcsTradeID">トレードID</param>
        /// <param name="dRate">変更レート</param>
        /// <param name="bIsStop">ストップ:TRUE/リミット:FALSE</param>
        /// <param name="iTrailMinMove">トレール設定</param>
        public void ChangeTradeStopLimit(string wcsTradeID, double dRate, bool bIsStop, int iTrailMinMove)
        {
            _tradeDesk.ChangeTradeStopLimit(wcsTradeID, dRate, bIsStop, iTrailMinMove);
        }

        /// <summary>
        /// 処理待ち注文削除
        /// </summary>
        /// <param name="wcsOrderID">注文ID</param>
        public void DeleteOrder(string wcsOrderID)
        {
            _tradeDesk.DeleteOrder(wcsOrderID);
        }

        /// <summary>
        /// sessionKey
        /// </summary>
        public string SessionSubId
        {
            get { return _tradeDesk.SessionSubId; }
        }

        /// <summary>
        /// トレードのストップ・リミット削除
        /// </summary>
        /// <param name="wcsTradeID">トレードID</param>
        /// <param name="bDelStop">ストップ:TRUE/リミット:FALSE</param>
        public void DeleteTradeStopLimit(string wcsTradeID, bool bDelStop)
        {
            _tradeDesk.DeleteTradeStopLimit(wcsTradeID, bDelStop);
        }

        /// <summary>
        /// サーバー時間取得
        /// </summary>
        public object ServerTime
        {
            get { return _tradeDesk.ServerTime; }
        }

        /// <summary>
        /// 注文IDからストップ又はリミット取得
        /// </summary>
        /// <param name="sOrderID">注文ID</param>
        /// <param name="bStop">ストップ:TRUE/リミット:FALSE</param>
        /// <returns>取得値</returns>
        public double GetOrderSL(string sOrderID, bool bStop)
        {
            return _tradeDesk.GetOrderSL(sOrderID, bStop);
        }

        /// <summary>
        /// HTレコード数取得
        /// </summary>
        /// <param name="sTableType">テーブルタイプ</param>
        /// <returns>レコード数</returns>
        public int GetTableRowsNumber(string sTableType)
        {
            return _tradeDesk.GetTableRowsNumber(sTableType);
        }

        /// <summary>
        /// ディーラー注文表示中キューの取得
        /// </summary>
        /// <returns>ディーラー注文名前配列</returns>
        public object GetPendingEvents()
        {
            return _tradeDesk.GetPendingEvents();
        }

        /// <summary>
        /// 通知用Waitシグナル名取得
        /// </summary>
        /// <returns>シグナル名</returns>
        public string GetSignalEventName()
        {
            return _tradeDesk.GetSignalEventName();
        }

        /// <summary>
        /// HT状態削除
        /// </summary>
        public int EventRemove
        {
            get { return _tradeDesk.EventRemove; }
        }

        /// <summary>
        /// HTの更新通知を変更
        /// </summary>
        /// <param name="eventMask">通知内容</param>
        public void EnablePendingEvents(int eventMask)
        {
            _tradeDesk.EnablePendingEvents(eventMask);
        }

        /// <summary>
        /// クオートの削除
        /// </summary>
        /// <param name="wcsRQID">クオートID</param>
        public void DeleteQuote(string wcsRQID)
        {
            _tradeDesk.DeleteQuote(wcsRQID);
        }

        /// <summary>
        /// 銘柄の購読状態
        /// </summary>
        /// <param name="wcsOfferInstr">銘柄</param>
        /// <param name="sStatus">銘柄状態</param>
        public void SetOfferSubscription(string wcsOfferInstr, string sStatus)
        {
            _tradeDesk.SetOfferSubscription(wcsOfferInstr, sStatus);
        }

        /// <summary>
        /// テーブル情報取得
        /// </summary>
        /// <param name="sTableType">HTタイプ</param>
        /// <param name="vCol">何の列から探すか</param>
        /// <param name="vVal">条件値</param>
        /// <returns>記録変数</returns>
        public object FindRowInTable(string sTableType, object vCol, object vVal)
        {
            return _tradeDesk.FindRowInTable(sTableType, vCol, vVal);
        }

        /// <summary>
        /// ログイン種別
        /// </summary>
        public string UserKind
        {
            get { return _tradeDesk.UserKind; }
        }

        /// <summary>
        /// クオートレート取得
        /// </summary>
        /// <param name="sRQuoteID">クオートID</param>
        /// <param name="bAsk">買</param>
        /// <returns>クオートレート</returns>
        public double GetQuoteRate(string sRQuoteID, bool bAsk)
        {
            return _tradeDesk.GetQuoteRate(sRQuoteID, bAsk);
        }
    }
}
