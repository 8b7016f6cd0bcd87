/*
 * Creates an FXCore trade desk under the TRADER name and logs it in with credentials read through
 * FXIni. It then wraps the desk in FXTradeDesk and exposes the wrapper through TradeDesk.
 */
namespace FXCommon
{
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
            FXCore.TradeDeskAut desk = (FXCore.TradeDeskAut)core.CreateTradeDesk(TRADER);
            // It is logged in with section [Login] of profiles.ini before it is wrapped.
            string userID = FXIni.GetString("Login", "UserID", "");
            desk.Login(userID, FXIni.GetString("Login", "Password", ""),
                FXIni.GetString("Login", "URL", ""), FXIni.GetString("Login", "Connection", ""));
            tradeDesk = new FXTradeDesk(desk);
            // The wrapper is built from the desk alone, so the user ID is copied onto it here.
            tradeDesk.LoginID = userID;
        }
    }
}
