/*
 * Runs an endless polling loop that turns signal files into trade desk orders. Start first moves
 * aside any signal files already present, then every five seconds asks a new FXSignalReader for
 * one signal. A Buy or Sell signal may first close this account's opposite trade on the same pair,
 * then opens a new trade if the cached trades table holds fewer rows than the maximum. A Close
 * signal closes that pair's trade. Rates, quote IDs and trade IDs come from FXTradeDesk's cached
 * offers and trades tables, and both opening and closing send the same amount set in the
 * constructor.
 */
using System;
using System.IO;
using System.Data;
using System.Threading;

namespace FXCommon
{
    /// <summary>
    /// 取引自動化を実行
    /// </summary>
    public class FXAuto
    {
        private FXTradeDesk _tradeDesk; // tradedesk
        private string _accountID; // アカウントID
        private int _onePosition; // 一枚
        /// <summary>
        /// Compared with the row count of the whole cached trades table, which holds the trades of
        /// every account, not only this one.
        /// </summary>
        private int _maxPosition; // 最大保持数
        /// <summary>
        /// When true, an opposite-direction signal closes the held trade first, and a
        /// same-direction signal for a pair already held opens nothing.
        /// </summary>
        private bool _isTwiceReturn; // 逆指値が来たら異動設定
        // 以下ファイルパス
        private string _signalFolderPath; 
        /// <summary>
        /// Both the startup sweep and FXSignalReader move files here; files moved by the sweep get
        /// an underscore in front of their names.
        /// </summary>
        private string _backupFolderPath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tradeDesk">取引情報取得・処理オブジェクト</param>
        /// <param name="accountID">口座ID</param>
        /// <param name="onePosition">一枚枚数</param>
        /// <param name="maxPosition">最大保持枚数</param>
        /// <param name="isTwiceReturn">逆指値が来たら一緒に異動するならTrue</param>
        /// <param name="signalFolderPath">シグナルファイルが格納されているフォルダのパス</param>
        /// <param name="backupFolderPath">バックアップとしてファイルを移すフォルダのパス</param>
        public FXAuto(FXTradeDesk tradeDesk, string accountID, int onePosition, int maxPosition, bool isTwiceReturn,
            string signalFolderPath, string backupFolderPath)
        {
            _tradeDesk = tradeDesk;
            _accountID = accountID;
            // Stored as ten times the given count, and FXTradeDesk multiplies by 1000 again before
            // sending. For example, onePosition 1 is kept as 10 and reaches the desk as 10000.
            _onePosition = onePosition * 10;
            _maxPosition = maxPosition;
            _isTwiceReturn = isTwiceReturn;
            _signalFolderPath = signalFolderPath;
            _backupFolderPath = backupFolderPath;
        }

        /// <summary>
        /// 自動取引開始(停止させるまで無限ループ)
        /// </summary>
        public void Start()
        {
            // Runs once before the loop, so files present at startup go to the backup folder and
            // are never traded. It throws if the signal folder is missing.
            InitSignalFile(); // アプリケーション立ち上げたときの処理
            while( true ) // 停止するまで無限ループやで
            {
                // The wait comes before each read, so the first signal is handled five seconds
                // after start at the earliest. Each pass handles at most one file.
                Thread.Sleep(5000); // 5秒停止のループ

                // A missing signal folder makes Read throw, and nothing here catches it, so Start
                // ends.
                FXSignalReader reader = new FXSignalReader(_signalFolderPath, _backupFolderPath);
                FXSignal signal = reader.Read(); // 最新のシグナル情報を取得

                if( signal != null ) // シグナル情報があった場合
                {
                    // An order text other than Buy, Sell or Close arrives as None and falls
                    // through both branches, although its file has already been moved.
                    if (signal.Order == OrderType.Buy ||
                        signal.Order == OrderType.Sell)
                    {
                        object orderID = new object();
                        object dealerIntervention = new object();
                        object dealerIntervention2 = new object();
                        // 買いか売りか
                        bool orderIsBuy = true;
                        if( signal.Order == OrderType.Sell )
                        {
                            orderIsBuy = false;
                        }

                        bool isReturn = false; // 連続で来たかお知らせ
                        // The trade closed by an opposite signal below, if any.
                        DataRow closedRow = null;
                        if( this._isTwiceReturn ) // ここをオンならば
                        {
                            // 連続したシグナルじゃないか判定
                            DataRow r = _tradeDesk.GetTradesRowFromAccountAndInstr( this._accountID, signal.CurrencyPair );
                            // Only the first row matching this account and pair is considered.
                            if( r != null ) // 指定データの探索に成功したら
                            {
                                // IsBuy is compared as the text form of a boolean. For example, a
                                // held row with IsBuy True and a Sell signal closes that trade,
                                // while a Buy signal sets isReturn instead.
                                if( r["IsBuy"].ToString() == "True" && orderIsBuy == false
                                 || r["IsBuy"].ToString() == "False" && orderIsBuy != false) 
                                // 保有ポジションと逆方向のシグナルなら決済処理
                                {
                                    // 決済処理
                                    // 第二引数は指定データ。
                                    CloseTrade( signal, r, out orderID, out dealerIntervention2 );
                                    closedRow = r;
                                }
                                else
                                {
                                    isReturn = true; // 連続で来たかどうかをオンにして決済は行わない
                                }
                            }
                        }

                        // Counts the cached trades table for every account. That table is updated
                        // only by the desk events, so a trade closed just above is left out of the
                        // count while it is still listed.
                        int positionCount = _tradeDesk.TableDataSet.Tables[FXTradeDesk.TRADES].Rows.Count;
                        // Example: the table lists 3 rows, one of them just closed, so the count
                        // becomes 2. If the desk event has already removed that row, it is
                        // Detached and 3 is left unchanged.
                        if( closedRow != null && closedRow.RowState != DataRowState.Detached ) positionCount--;
                        // With _maxPosition 3, a count of 3 opens nothing and a count of 2 opens
                        // one trade.
                        if(_maxPosition > positionCount )
                        // 今保有しているポジション数より最大値が上なら
                        // つまり最大ポジション数を超えるなら処理は行われない
                        {
                            // When _isTwiceReturn is false, isReturn stays false, so each repeated
                            // same-direction signal opens another trade while under the limit.
                            if( isReturn == false ) // 連続じゃないシグナルなら
                            {
                                OpenTrade( signal, orderIsBuy, out orderID, out dealerIntervention );
                                // トレードを開く
                            }
                        }
                    }
                    else if( signal.Order == OrderType.Close )
                    // 決済コマンドなら
                    {
                        // If this account holds no trade on the pair, the Close signal does
                        // nothing.
                        DataRow r = _tradeDesk.GetTradesRowFromAccountAndInstr( this._accountID, signal.CurrencyPair );
                        if( r != null )// 指定データの探索に成功したら
                        {
                            object orderID = new object();
                            object dealerIntervention = new object();

                            // 決済処理
                            CloseTrade( signal, r, out orderID, out dealerIntervention );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// トレードを新規作成(取引開始)
        /// </summary>
        /// <param name="signal">使うシグナルファイル</param>
        /// <param name="isBuy">売買</param>
        /// <param name="orderID">ディーラ表示なしの場合の注文 ID</param>
        /// <param name="dealerIntervention">ディーラー表示</param>
        private void OpenTrade(FXSignal signal, bool isBuy, out object orderID, out object dealerIntervention)
        {
            orderID = null;
            dealerIntervention = null;

            DataRow offerRow = _tradeDesk.GetOffersRowFromInstr( signal.CurrencyPair ); // オファーテーブルのデータロウオブジェクト取得
            // The offer is matched on the exact Instrument text, so the signal must write the pair
            // in the same form. With no match, no order is sent and both out values stay null.
            if( offerRow == null ) // 取得失敗時
            {
                return;
            }
            double openRate = -1;
            // A buy is priced at the cached Ask and a sell at the cached Bid.
            if( isBuy ) // 売買指示判定による正方向判定
            {
                openRate = double.Parse( offerRow["Ask"].ToString() );
                // スプレット上の取引方向
            }
            else
            {
                openRate = double.Parse(offerRow["Bid"].ToString());
            }

            _tradeDesk.OpenTrade( _accountID, offerRow["Instrument"].ToString(), 
                isBuy, _onePosition, openRate, // 銘柄情報と売買情報と枚数を渡す
                offerRow["QuoteID"].ToString(), 
                signal.AtMarket, signal.Stop, signal.Limit, signal.TrailMinMove, 
                out orderID, out dealerIntervention );
        }

        /// <summary>
        /// トレードを決済(取引終了)
        /// </summary>
        /// <param name="signal">使うシグナルファイル</param>
        /// <param name="tradesRow">指定したデータロウ(指定の通貨ペア)</param>
        /// <param name="orderID">ディーラ表示なしの場合の注文 ID</param>
        /// <param name="DI">ディーラー表示</param>
        private void CloseTrade(FXSignal signal, DataRow tradesRow, out object orderID, out object DI)
        {
            orderID = null;
            DI = null;

            // The rate and quote ID come from the cached trade row. The amount sent is the
            // configured _onePosition.
            double closeRate = double.Parse(tradesRow["Close"].ToString()); // レートを行に対応させて取得

            // 取得したレートで決済
            _tradeDesk.CloseTrade( tradesRow["TradeID"].ToString(), _onePosition,
                closeRate, tradesRow["QuoteID"].ToString(), signal.AtMarket, out orderID, out DI );
        }

        /// <summary>
        /// 起動時に残っているシグナルファイルをすべてバックアップフォルダへ移す
        /// </summary>
        private void InitSignalFile()
        {
            // シグナルファイルが格納されているフォルダの存在確認
            if (!Directory.Exists(_signalFolderPath))
            {
                throw new ApplicationException("'" + _signalFolderPath + "'は存在しません。");
            }

            // ファイル取得
            string[] lists = Directory.GetFiles(_signalFolderPath, "*.signal");
            if( lists == null || lists.Length == 0 ) // ファイルがなかったら終了
            {
                return;
            }

            for( int i = 0;  i < lists.Length; i++ ) // ファイルの数だけループ
            {
                // Each file keeps its name with an underscore in front, so a.signal becomes
                // _a.signal. File.Move throws if that name already exists in the backup folder.
                FileInfo fileInfo = new FileInfo( lists[i] ); // ファイル情報取得

                // ファイル移動
                File.Move(lists[i], _backupFolderPath + "\\_" + fileInfo.Name);
            }
        }
    }
}
