namespace FXCommon
{
    /// <summary>
    /// Opens a trading desk session through the broker's automation component when constructed.
    /// </summary>
    public class Core
    {
        public const string TRADER = "trader";

        private FXCore.CoreAutClass core;
        private FXTradeDesk tradeDesk;

        public FXTradeDesk TradeDesk
        {
            get { return tradeDesk; }
            set { tradeDesk = value; }
        }

        public Core()
        {
            core = new FXCore.CoreAutClass();
            // The desk is created under the "trader" name and cast to the automation interface.
            tradeDesk = new FXTradeDesk((FXCore.TradeDeskAut)core.CreateTradeDesk(TRADER));
        }
    }
}
