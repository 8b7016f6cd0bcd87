namespace FXCommon
{
    /// <summary>
    /// シグナルファイルのクラス
    /// </summary>
    class FXSignal
    {
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName = "";
        /// <summary>
        /// CurrencyPair通貨ペア
        /// </summary>
        public string CurrencyPair = "";
        /// <summary>
        /// 注文種別
        /// Buy / Sell / Close / None
        /// </summary>
        public OrderType Order = OrderType.None;
        /// <summary>
        /// 取引ロット数
        /// </summary>
        public int LotNo;
        /// <summary>
        /// 注文のレート
        /// </summary>
        public double Rate;
        /// <summary>
        /// どれだけ正方向にずれていたらオーダーを通すか
        /// </summary>
        public int AtMarket;
        /// <summary>
        /// 逆指値注文
        /// </summary>
        public double Stop;
        /// <summary>
        /// 指値注文
        /// </summary>
        public double Limit;
        /// <summary>
        /// トレール注文
        /// </summary>
        public int TrailMinMove;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FXSignal()
        {
        }
        /// <summary>
        /// コンストラクタ(プロパティに値の代入を実行)
        /// </summary>
        /// <param name="fileName">シグナルファイルの名前</param>
        /// <param name="currencyPair">通貨ペア"USD-JPY"様式</param>
        /// <param name="order">注文</param>
        /// <param name="lotNo">ロット数</param>
        /// <param name="rate">注文のレート</param>
        /// <param name="atMarket">どれだけ自分が求めるレートから正方向にずれたらオーダーがとおるか</param>
        /// <param name="stop">逆指値注文</param>
        /// <param name="limit">指値注文</param>
        /// <param name="trailMinMove">トレール注文</param>
        public FXSignal(string fileName, string currencyPair, OrderType order, int lotNo, double rate, 
            int atMarket, double stop, double limit, int trailMinMove)
        {
            // Holds one parsed signal file. Fields not given in the file keep their defaults: 0
            // for numbers and None for Order.
            FileName = fileName;
            CurrencyPair = currencyPair;
            // Only Buy, Sell and Close lead to any action in FXAuto.
            Order = order;
            LotNo = lotNo;
            Rate = rate;
            // AtMarket is passed to the desk as the allowed slippage in points.
            AtMarket = atMarket;
            Stop = stop;
            Limit = limit;
            TrailMinMove = trailMinMove;
        }
    }
}
