using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using FXCommon;

namespace FXCMTrader
{
	/// <summary>
	/// Child window that shows one table of the desk in a grid, and hands the grid's current row
	/// to the desk as the row selected for that table.
	/// </summary>
	public class FChild : FBase
	{
		protected C1FlexGrid grdData;
		private FXTradeDesk _tradeDesk;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.grdData = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
			this.SuspendLayout();
			// 
			// grdData
			// 
			this.grdData.AllowUserToAddRows = false;
			this.grdData.AllowUserToDeleteRows = false;
			this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdData.Name = "grdData";
			this.grdData.ReadOnly = true;
			this.grdData.TabIndex = 0;
			this.grdData.CurrentCellChanged += new System.EventHandler(this.grdData_CurrentCellChanged);
			this.grdData.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grdData_DataBindingComplete);
			// 
			// FChild
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
			this.ClientSize = new System.Drawing.Size(552, 174);
			this.Controls.Add(this.grdData);
			this.Name = "FChild";
			((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Public
		public FChild( FXTradeDesk tradeDesk, string tableType )
		{
			InitializeComponent();
			_tradeDesk = tradeDesk;
			this.Text = tableType;
			grdData.DataSource = tradeDesk.TableDataSet.Tables[tableType];
		}
		#endregion

		#region Privete
		/// <summary>
		/// Hides the columns a reader does not need; called once the grid has its columns.
		/// </summary>
		protected virtual void SetHideColumns()
		{
		}

		private void grdData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			SetHideColumns();
		}

		private void grdData_CurrentCellChanged(object sender, System.EventArgs e)
		{
			if( grdData.CurrentRow != null && grdData.CurrentRow.DataBoundItem != null )
				_tradeDesk.SetFormSelectedRow( ((DataRowView)grdData.CurrentRow.DataBoundItem).Row );
		}
		#endregion
	}
}
