/*
 * A child form hides internal fields from an order-style data grid. The constructor passes the
 * trade desk and table type to the FChild base, then builds a bare designer layout. The
 * SetHideColumns override makes twenty named grid columns invisible.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using FXCommon;

namespace FXCMTrader
{
	public class FOrders : FChild
	{
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		/// <summary>
		/// Managed components are released only on an explicit dispose, not during finalization.
		/// The base dispose always runs afterwards.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(552, 174);
			this.Name = "FOrders";
			this.ResumeLayout(false);
		}
		#endregion

		#region Public
		/// <summary>
		/// The base constructor runs first, before the designer layout.
		/// </summary>
		public FOrders( FXTradeDesk tradeDesk, string tableType ) : base( tradeDesk, tableType )
		{
			InitializeComponent();
		}
		#endregion

		#region Privete
		/// <summary>
		/// Hidden columns stay in the grid with their data; only their display is switched off.
		/// </summary>
		protected override void SetHideColumns()
		{
			grdData.Cols["RequestID"].Visible = false;
			grdData.Cols["AccountID"].Visible = false;
			grdData.Cols["Lot"].Visible = false;
			grdData.Cols["Rate"].Visible = false;
			grdData.Cols["TradeID"].Visible = false;
			grdData.Cols["OfferID"].Visible = false;
			grdData.Cols["BS"].Visible = false;
			grdData.Cols["Stage"].Visible = false;
			grdData.Cols["Side"].Visible = false;
			grdData.Cols["IsBuy"].Visible = false;
			grdData.Cols["IsEntryOrder"].Visible = false;
			grdData.Cols["Lifetime"].Visible = false;
			grdData.Cols["StatusCode"].Visible = false;
			grdData.Cols["IsConditionalOrder"].Visible = false;
			grdData.Cols["AtMarket"].Visible = false;
			grdData.Cols["TrlMinMove"].Visible = false;
			grdData.Cols["TrlRate"].Visible = false;
			grdData.Cols["Distance"].Visible = false;
			grdData.Cols["GTC"].Visible = false;
			grdData.Cols["Kind"].Visible = false;
		}
		#endregion
	}
}
