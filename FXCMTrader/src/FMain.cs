/*
 * Hosts one desk's tables in MDI child windows, one per table of its data set, and sends all four
 * order menu items to a single handler that opens a modal order dialog; closing the main window
 * logs the desk out.
 */
using System.Data;
using System.Windows.Forms;
using FXCommon;

namespace FXCMTrader
{
	/// <summary>
	/// Main window: a child window for each table of the desk, and the order menus.
	/// </summary>
	public class FMain : FBase
	{
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuMarket;
		private System.Windows.Forms.MenuItem mnuMarketBuy;
		private System.Windows.Forms.MenuItem mnuMarketSell;
		private System.Windows.Forms.MenuItem mnuEntry;
		private System.Windows.Forms.MenuItem mnuEntryBuy;
		private System.Windows.Forms.MenuItem mnuEntrySell;
		private FXTradeDesk _tradeDesk;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuMarket = new System.Windows.Forms.MenuItem();
			this.mnuMarketBuy = new System.Windows.Forms.MenuItem();
			this.mnuMarketSell = new System.Windows.Forms.MenuItem();
			this.mnuEntry = new System.Windows.Forms.MenuItem();
			this.mnuEntryBuy = new System.Windows.Forms.MenuItem();
			this.mnuEntrySell = new System.Windows.Forms.MenuItem();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuMarket,
			this.mnuEntry});
			// 
			// mnuMarket
			// 
			this.mnuMarket.Index = 0;
			this.mnuMarket.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuMarketBuy,
			this.mnuMarketSell});
			this.mnuMarket.Text = "Market Order";
			// 
			// mnuMarketBuy
			// 
			this.mnuMarketBuy.Index = 0;
			this.mnuMarketBuy.Text = "Buy";
			this.mnuMarketBuy.Click += new System.EventHandler(this.mnuOrder_Click);
			// 
			// mnuMarketSell
			// 
			this.mnuMarketSell.Index = 1;
			this.mnuMarketSell.Text = "Sell";
			this.mnuMarketSell.Click += new System.EventHandler(this.mnuOrder_Click);
			// 
			// mnuEntry
			// 
			this.mnuEntry.Index = 1;
			this.mnuEntry.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuEntryBuy,
			this.mnuEntrySell});
			this.mnuEntry.Text = "Entry Order";
			// 
			// mnuEntryBuy
			// 
			this.mnuEntryBuy.Index = 0;
			this.mnuEntryBuy.Text = "Buy";
			this.mnuEntryBuy.Click += new System.EventHandler(this.mnuOrder_Click);
			// 
			// mnuEntrySell
			// 
			this.mnuEntrySell.Index = 1;
			this.mnuEntrySell.Text = "Sell";
			this.mnuEntrySell.Click += new System.EventHandler(this.mnuOrder_Click);
			// 
			// FMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.IsMdiContainer = true;
			this.Menu = this.mnuMain;
			this.Name = "FMain";
			this.Text = "FXCMTrader";
			this.Load += new System.EventHandler(this.FMain_Load);
			this.Closed += new System.EventHandler(this.FMain_Closed);
		}
		#endregion

		#region Public
		public FMain( FXTradeDesk tradeDesk )
		{
			InitializeComponent();
			_tradeDesk = tradeDesk;
		}
		#endregion

		#region Event Handlers
		private void FMain_Load(object sender, System.EventArgs e)
		{
			foreach( DataTable table in _tradeDesk.TableDataSet.Tables ) {
				FChild child;
				// FOrders must derive from FChild, because both kinds of child window are held in
				// this one variable.
				if( table.TableName == FXTradeDesk.ORDERS ) child = new FOrders( _tradeDesk, table.TableName );
				else child = new FChild( _tradeDesk, table.TableName );
				child.MdiParent = this;
				child.Show();
			}
		}

		private void mnuOrder_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// Buy is recognized by the item's text, so it matches both Buy items; market versus
			// entry is told apart by the text of the parent menu.
			using( FSellBuyOrder form = new FSellBuyOrder( _tradeDesk,
				item.Text == mnuMarketBuy.Text, ((MenuItem)item.Parent).Text == mnuMarket.Text ) ) {
				form.ShowDialog( this );
			}
		}

		private void FMain_Closed(object sender, System.EventArgs e)
		{
			_tradeDesk.Logout();
		}
		#endregion
	}
}
