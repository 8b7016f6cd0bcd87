// Stand-in for the broker's FXCore COM automation component: the sink that a desk raises its row
// events through once it is subscribed.
namespace FXCore
{
    /// <summary>
    /// Handles a row event of a desk table; sRowID is the row's key.
    /// </summary>
    public delegate void TradeDeskRowEventHandler(object oTable, string sRowID);

    /// <summary>
    /// Row events of the desk tables.
    /// </summary>
    public class TradeDeskEventsSinkClass
    {
        public event TradeDeskRowEventHandler ITradeDeskEvents_Event_OnRowAdded;
        public event TradeDeskRowEventHandler ITradeDeskEvents_Event_OnRowChanged;
        public event TradeDeskRowEventHandler ITradeDeskEvents_Event_OnRowBeforeRemove;

        /// <summary>
        /// Raises the event of kind, one of TradeDeskAut's EventAdd, EventChange and EventRemove.
        /// </summary>
        internal void Raise(int kind, TableAut table, string rowID)
        {
            TradeDeskRowEventHandler handler = kind == TradeDeskAut.EVENT_ADD ? ITradeDeskEvents_Event_OnRowAdded
                : kind == TradeDeskAut.EVENT_CHANGE ? ITradeDeskEvents_Event_OnRowChanged
                : ITradeDeskEvents_Event_OnRowBeforeRemove;
            if (handler != null)
                handler(table, rowID);
        }
    }
}
