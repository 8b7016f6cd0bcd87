/*
 * Lets the user place a market order or an entry order for an account and an instrument, using the
 * accounts and offers tables of the trade desk's data set. The constructor stores the desk and the
 * mode. Load binds both combos, restores the saved inputs, selects the grid's current rows and
 * prices the order. After that, changes to the instrument, the side and (for market orders) the
 * live quote all go through SetRate on the shared rateRow. Each new price makes
 * nudRate_ValueChanged clamp the stop and limit. Ok sends the order, saves the inputs and closes
 * the dialog.
 */
using System;
using System.Windows.Forms;
using System.Data;
using FXCommon;

namespace FXCMTrader
{
	/// <summary>
	/// Order dialog for one account and instrument. It opens as a market or an entry order, fills
	/// the price from the selected offer row, and remembers the last inputs in the ini file.
	/// </summary>
	public class FSellBuyOrder : FBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cmbAccount;
		private System.Windows.Forms.Label lblAccount;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblInstr;
		private System.Windows.Forms.RadioButton rdoSell;
		private System.Windows.Forms.RadioButton rdoBuy;
		private System.Windows.Forms.Label lblSellBuy;
		private System.Windows.Forms.Label lblAmount;
		private System.Windows.Forms.ComboBox cmbInstr;
		private System.Windows.Forms.ComboBox cmbAmount;
		private System.Windows.Forms.Label lblRate;
		private System.Windows.Forms.NumericUpDown nudRate;
		private System.Windows.Forms.NumericUpDown nudAtMarket;
		private System.Windows.Forms.Label lblAtMarket;
		private System.Windows.Forms.GroupBox grbStopLimit;
		private System.Windows.Forms.CheckBox ckbStop;
		private System.Windows.Forms.CheckBox ckbLimit;
		private System.Windows.Forms.CheckBox ckbTrailing;
		private System.Windows.Forms.Label lblStopRate;
		private System.Windows.Forms.NumericUpDown nudTrailing;
		private System.Windows.Forms.NumericUpDown nudLimit;
		private System.Windows.Forms.NumericUpDown nudStop;
		private System.Windows.Forms.Label lblLimitRate;
		private FXTradeDesk _tradeDesk;
		/// <summary>
		/// Starts from the constructor argument and then follows rdoBuy, so SetRate always prices
		/// the side currently shown.
		/// </summary>
		private bool _isBuy;
		/// <summary>
		/// Fixed at construction; it picks the title, whether the rate is read-only, whether quotes
		/// are followed and which desk call Ok makes.
		/// </summary>
		private bool _isMarket;
		/// <summary>
		/// Offer row currently priced. It is replaced when the instrument changes, and its Ask,
		/// Bid, Digits, Instrument and QuoteID feed the order.
		/// </summary>
		private DataRow rateRow;

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
				// The offers table outlives the dialog, so its quote handler is taken off here.
				if( rateRow != null )
					rateRow.Table.RowChanged -= new DataRowChangeEventHandler(this.RateChanged);
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cmbAccount = new System.Windows.Forms.ComboBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblInstr = new System.Windows.Forms.Label();
            this.cmbInstr = new System.Windows.Forms.ComboBox();
            this.rdoSell = new System.Windows.Forms.RadioButton();
            this.rdoBuy = new System.Windows.Forms.RadioButton();
            this.lblSellBuy = new System.Windows.Forms.Label();
            this.lblAmount = new System.Windows.Forms.Label();
            this.cmbAmount = new System.Windows.Forms.ComboBox();
            this.lblRate = new System.Windows.Forms.Label();
            this.nudRate = new System.Windows.Forms.NumericUpDown();
            this.nudAtMarket = new System.Windows.Forms.NumericUpDown();
            this.lblAtMarket = new System.Windows.Forms.Label();
            this.grbStopLimit = new System.Windows.Forms.GroupBox();
            this.lblLimitRate = new System.Windows.Forms.Label();
            this.nudLimit = new System.Windows.Forms.NumericUpDown();
            this.nudTrailing = new System.Windows.Forms.NumericUpDown();
            this.nudStop = new System.Windows.Forms.NumericUpDown();
            this.ckbTrailing = new System.Windows.Forms.CheckBox();
            this.ckbLimit = new System.Windows.Forms.CheckBox();
            this.ckbStop = new System.Windows.Forms.CheckBox();
            this.lblStopRate = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAtMarket)).BeginInit();
            this.grbStopLimit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrailing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStop)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbAccount
            // 
            this.cmbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAccount.Location = new System.Drawing.Point(104, 8);
            this.cmbAccount.Name = "cmbAccount";
            this.cmbAccount.Size = new System.Drawing.Size(121, 24);
            this.cmbAccount.TabIndex = 0;
            // 
            // lblAccount
            // 
            this.lblAccount.Location = new System.Drawing.Point(8, 8);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(88, 23);
            this.lblAccount.TabIndex = 1;
            this.lblAccount.Text = "Account";
            this.lblAccount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(240, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(240, 40);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblInstr
            // 
            this.lblInstr.Location = new System.Drawing.Point(8, 40);
            this.lblInstr.Name = "lblInstr";
            this.lblInstr.Size = new System.Drawing.Size(88, 23);
            this.lblInstr.TabIndex = 5;
            this.lblInstr.Text = "Instrument";
            this.lblInstr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbInstr
            // 
            this.cmbInstr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInstr.Location = new System.Drawing.Point(104, 40);
            this.cmbInstr.Name = "cmbInstr";
            this.cmbInstr.Size = new System.Drawing.Size(121, 24);
            this.cmbInstr.TabIndex = 4;
            this.cmbInstr.SelectionChangeCommitted += new System.EventHandler(this.cmbInstr_SelectionChangeCommitted);
            // 
            // rdoSell
            // 
            this.rdoSell.Location = new System.Drawing.Point(112, 72);
            this.rdoSell.Name = "rdoSell";
            this.rdoSell.Size = new System.Drawing.Size(48, 24);
            this.rdoSell.TabIndex = 6;
            this.rdoSell.Text = "Sell";
            // 
            // rdoBuy
            // 
            this.rdoBuy.Checked = true;
            this.rdoBuy.Location = new System.Drawing.Point(176, 72);
            this.rdoBuy.Name = "rdoBuy";
            this.rdoBuy.Size = new System.Drawing.Size(48, 24);
            this.rdoBuy.TabIndex = 7;
            this.rdoBuy.TabStop = true;
            this.rdoBuy.Text = "Buy";
            this.rdoBuy.CheckedChanged += new System.EventHandler(this.rdoBuy_CheckedChanged);
            // 
            // lblSellBuy
            // 
            this.lblSellBuy.Location = new System.Drawing.Point(8, 72);
            this.lblSellBuy.Name = "lblSellBuy";
            this.lblSellBuy.Size = new System.Drawing.Size(88, 23);
            this.lblSellBuy.TabIndex = 8;
            this.lblSellBuy.Text = "Sell/Buy";
            this.lblSellBuy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAmount
            // 
            this.lblAmount.Location = new System.Drawing.Point(8, 104);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(88, 23);
            this.lblAmount.TabIndex = 9;
            this.lblAmount.Text = "Amount(K)";
            this.lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbAmount
            // 
            this.cmbAmount.ItemHeight = 16;
            this.cmbAmount.Items.AddRange(new object[] {
            "10",
            "20",
            "30",
            "40",
            "50",
            "60",
            "70",
            "80",
            "90",
            "100"});
            this.cmbAmount.Location = new System.Drawing.Point(105, 104);
            this.cmbAmount.MaxDropDownItems = 10;
            this.cmbAmount.Name = "cmbAmount";
            this.cmbAmount.Size = new System.Drawing.Size(121, 24);
            this.cmbAmount.TabIndex = 10;
            // 
            // lblRate
            // 
            this.lblRate.Location = new System.Drawing.Point(8, 136);
            this.lblRate.Name = "lblRate";
            this.lblRate.Size = new System.Drawing.Size(88, 23);
            this.lblRate.TabIndex = 11;
            this.lblRate.Text = "Rate";
            this.lblRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudRate
            // 
            this.nudRate.Location = new System.Drawing.Point(104, 136);
            this.nudRate.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudRate.Name = "nudRate";
            this.nudRate.TabIndex = 12;
            this.nudRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudRate.ThousandsSeparator = true;
            this.nudRate.ValueChanged += new System.EventHandler(this.nudRate_ValueChanged);
            // 
            // nudAtMarket
            // 
            this.nudAtMarket.Location = new System.Drawing.Point(104, 168);
            this.nudAtMarket.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudAtMarket.Name = "nudAtMarket";
            this.nudAtMarket.TabIndex = 14;
            this.nudAtMarket.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudAtMarket.ThousandsSeparator = true;
            // 
            // lblAtMarket
            // 
            this.lblAtMarket.Location = new System.Drawing.Point(8, 168);
            this.lblAtMarket.Name = "lblAtMarket";
            this.lblAtMarket.Size = new System.Drawing.Size(88, 23);
            this.lblAtMarket.TabIndex = 13;
            this.lblAtMarket.Text = "At Market";
            this.lblAtMarket.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbStopLimit
            // 
            this.grbStopLimit.Controls.Add(this.lblLimitRate);
            this.grbStopLimit.Controls.Add(this.nudLimit);
            this.grbStopLimit.Controls.Add(this.nudTrailing);
            this.grbStopLimit.Controls.Add(this.nudStop);
            this.grbStopLimit.Controls.Add(this.ckbTrailing);
            this.grbStopLimit.Controls.Add(this.ckbLimit);
            this.grbStopLimit.Controls.Add(this.ckbStop);
            this.grbStopLimit.Controls.Add(this.lblStopRate);
            this.grbStopLimit.Location = new System.Drawing.Point(8, 200);
            this.grbStopLimit.Name = "grbStopLimit";
            this.grbStopLimit.Size = new System.Drawing.Size(312, 128);
            this.grbStopLimit.TabIndex = 16;
            this.grbStopLimit.TabStop = false;
            this.grbStopLimit.Text = "Stop/Limit";
            // 
            // lblLimitRate
            // 
            this.lblLimitRate.Location = new System.Drawing.Point(224, 56);
            this.lblLimitRate.Name = "lblLimitRate";
            this.lblLimitRate.Size = new System.Drawing.Size(80, 23);
            this.lblLimitRate.TabIndex = 18;
            this.lblLimitRate.Text = ">= 000.00";
            this.lblLimitRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudLimit
            // 
            this.nudLimit.Enabled = false;
            this.nudLimit.Location = new System.Drawing.Point(96, 56);
            this.nudLimit.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudLimit.Name = "nudLimit";
            this.nudLimit.TabIndex = 15;
            this.nudLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudLimit.ThousandsSeparator = true;
            this.nudLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // nudTrailing
            // 
            this.nudTrailing.Enabled = false;
            this.nudTrailing.Location = new System.Drawing.Point(120, 96);
            this.nudTrailing.Name = "nudTrailing";
            this.nudTrailing.Size = new System.Drawing.Size(96, 23);
            this.nudTrailing.TabIndex = 14;
            this.nudTrailing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudTrailing.ThousandsSeparator = true;
            // 
            // nudStop
            // 
            this.nudStop.Enabled = false;
            this.nudStop.Location = new System.Drawing.Point(96, 24);
            this.nudStop.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudStop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudStop.Name = "nudStop";
            this.nudStop.TabIndex = 13;
            this.nudStop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudStop.ThousandsSeparator = true;
            this.nudStop.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // ckbTrailing
            // 
            this.ckbTrailing.Location = new System.Drawing.Point(16, 96);
            this.ckbTrailing.Name = "ckbTrailing";
            this.ckbTrailing.TabIndex = 2;
            this.ckbTrailing.Text = "Trailing Stop";
            this.ckbTrailing.CheckedChanged += new System.EventHandler(this.ckbTrailing_CheckedChanged);
            // 
            // ckbLimit
            // 
            this.ckbLimit.Location = new System.Drawing.Point(16, 56);
            this.ckbLimit.Name = "ckbLimit";
            this.ckbLimit.Size = new System.Drawing.Size(72, 24);
            this.ckbLimit.TabIndex = 1;
            this.ckbLimit.Text = "Limit";
            this.ckbLimit.CheckedChanged += new System.EventHandler(this.ckbLimit_CheckedChanged);
            // 
            // ckbStop
            // 
            this.ckbStop.Location = new System.Drawing.Point(16, 24);
            this.ckbStop.Name = "ckbStop";
            this.ckbStop.Size = new System.Drawing.Size(72, 24);
            this.ckbStop.TabIndex = 0;
            this.ckbStop.Text = "Stop";
            this.ckbStop.CheckedChanged += new System.EventHandler(this.ckbStop_CheckedChanged);
            // 
            // lblStopRate
            // 
            this.lblStopRate.Location = new System.Drawing.Point(224, 24);
            this.lblStopRate.Name = "lblStopRate";
            this.lblStopRate.Size = new System.Drawing.Size(80, 23);
            this.lblStopRate.TabIndex = 17;
            this.lblStopRate.Text = "<= 999.99";
            this.lblStopRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FSellBuyOrder
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(330, 336);
            this.Controls.Add(this.grbStopLimit);
            this.Controls.Add(this.nudAtMarket);
            this.Controls.Add(this.lblAtMarket);
            this.Controls.Add(this.nudRate);
            this.Controls.Add(this.lblRate);
            this.Controls.Add(this.cmbAmount);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblSellBuy);
            this.Controls.Add(this.rdoBuy);
            this.Controls.Add(this.rdoSell);
            this.Controls.Add(this.lblInstr);
            this.Controls.Add(this.cmbInstr);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblAccount);
            this.Controls.Add(this.cmbAccount);
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.Name = "FSellBuyOrder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Xxxxx Order";
            this.Load += new System.EventHandler(this.FSellBuyOrder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAtMarket)).EndInit();
            this.grbStopLimit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrailing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStop)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Public
		public FSellBuyOrder( FXTradeDesk tradeDesk, bool isBuy, bool isMarket )
		{
			InitializeComponent();
			_tradeDesk = tradeDesk;
			_isBuy = isBuy;
			_isMarket = isMarket;
		}
		#endregion

		#region Event Handlers
		private void FSellBuyOrder_Load(object sender, System.EventArgs e)
		{
			// The combos are bound before the saved values are applied so that setting Text can
			// select an item. The selected grid account is then assigned, overriding the saved
			// account.
			SetCmbAccount();
			SetCmbInstr();
			GetFormValues();

			cmbAccount.SelectedValue =
				_tradeDesk.GetFormSelectedRow( FXTradeDesk.ACCOUNTS )["AccountID"].ToString();
			rateRow = _tradeDesk.GetFormSelectedRow( FXTradeDesk.OFFERS );
			// Setting SelectedValue in code does not raise SelectionChangeCommitted, so the
			// instrument handler does not run here and rateRow is the row just read.
			cmbInstr.SelectedValue = rateRow["OfferID"].ToString();

			// Precision and increment are set before SetRate so the parsed price keeps all its
			// digits.
			SetRatesProperty();
			// Setting nudRate.Value raises ValueChanged when the price differs from the current
			// value, and that replaces the -1 stop and limit with the minimums. The price must
			// fall within the designer range of 0 to 10000, or the setter throws.
			SetRate();
			// rdoBuy starts checked, so only the sell case raises rdoBuy_CheckedChanged. That
			// handler relies on _isBuy and _isMarket, which the constructor has already set.
			if( _isBuy == true ) rdoBuy.Checked = true;
			else rdoSell.Checked = true;

			if( _isMarket == true ) {
				this.Text = "Market Order";
				// The user cannot type a price, so the market rate always comes from the quote
				// row.
				nudRate.ReadOnly = true;
				// Only market orders follow the live quote. The handler fires for every row in the
				// table, so it filters on rateRow.
				rateRow.Table.RowChanged +=
					new DataRowChangeEventHandler(this.RateChanged);
			}
			else {
				this.Text = "Entry Order";
			}
			cmbAmount.Focus();
		}
		private void SetRate()
		{
			// The side is the one the dialog opened with, or the one chosen since with the radio
			// buttons.
			if ( _isBuy == true ) nudRate.Value = decimal.Parse( rateRow["Ask"].ToString() );
			else nudRate.Value = decimal.Parse( rateRow["Bid"].ToString() );
		}
		/// <summary>
		/// If a key is missing, the defaults are used: amount "10", zero for the numbers and false
		/// for the boxes. Restoring a checked box raises its CheckedChanged handler, which enables
		/// the matching input as well.
		/// </summary>
		private void GetFormValues()
		{
			cmbAccount.Text = FXIni.GetString( "SellBuyOrder", "Account", "" );
			cmbAmount.Text = FXIni.GetString( "SellBuyOrder", "Amount", "10" );
			nudAtMarket.Value = FXIni.GetDecimal( "SellBuyOrder", "AtMarket", 0 );
			ckbStop.Checked = FXIni.GetBoolean( "SellBuyOrder", "Stop", false );
			ckbLimit.Checked = FXIni.GetBoolean( "SellBuyOrder", "Limit", false );
			ckbTrailing.Checked = FXIni.GetBoolean( "SellBuyOrder", "Trailing", false );
			nudTrailing.Value = FXIni.GetDecimal( "SellBuyOrder", "TrailingNum", 0 );
		}
		/// <summary>
		/// Uses the same section and keys as GetFormValues, so any new saved input needs a line in
		/// both.
		/// </summary>
		private void SetFormValues()
		{
			FXIni.WriteString( "SellBuyOrder", "Account", cmbAccount.Text );
			FXIni.WriteString( "SellBuyOrder", "Amount", cmbAmount.Text );
			FXIni.WriteString( "SellBuyOrder", "AtMarket", nudAtMarket.Value );
			FXIni.WriteString( "SellBuyOrder", "Stop", ckbStop.Checked );
			FXIni.WriteString( "SellBuyOrder", "Limit", ckbLimit.Checked );
			FXIni.WriteString( "SellBuyOrder", "Trailing", ckbTrailing.Checked );
			FXIni.WriteString( "SellBuyOrder", "TrailingNum", nudTrailing.Value );
		}

		private void SetRatesProperty()
		{
			// A digits value of 4 builds "0.0001", which is the smallest step of the price.
			int digits = int.Parse( rateRow["Digits"].ToString() );
			// Example: with digits 2, the loop adds "0" and then "1", giving "0.01".
			string s = "0.";
			for( int i=0; i<digits; i++ ) {
				if( i<digits-1 ) s += "0";
				else s += "1";
			}
			decimal inc = decimal.Parse( s );

			nudRate.DecimalPlaces = digits;
			nudRate.Increment = inc;
			nudStop.DecimalPlaces = digits;
			nudStop.Increment = inc;
			// -1 marks stop and limit as unset. The rate change handler replaces a negative value
			// with the minimum.
			nudStop.Value = -1;
			nudLimit.DecimalPlaces = digits;
			nudLimit.Increment = inc;
			nudLimit.Value = -1;
		}
		/// <summary>
		/// Shows AccountName and uses AccountID as the value, which Load sets and btnOk reads
		/// through SelectedValue.
		/// </summary>
		private void SetCmbAccount()
		{
			DataTable resultTable = _tradeDesk.TableDataSet.Tables[FXTradeDesk.ACCOUNTS];
			cmbAccount.DataSource = new FXComboItem( resultTable,
				"AccountName", "AccountID" ).GetDataSouce();
			cmbAccount.DisplayMember = FXComboItem.DISPLAY;
			cmbAccount.ValueMember = FXComboItem.VALUE;
		}
		private void SetCmbInstr()
		{
			DataTable resultTable = _tradeDesk.TableDataSet.Tables[FXTradeDesk.OFFERS];
			cmbInstr.DataSource = new FXComboItem( resultTable,
				"Instrument", "OfferID" ).GetDataSouce();
			cmbInstr.DisplayMember = FXComboItem.DISPLAY;
			cmbInstr.ValueMember = FXComboItem.VALUE;
		}
		/// <summary>
		/// The instrument combo only moves rateRow between rows of the same offers table. The
		/// single subscription made in Load therefore keeps working after rateRow is replaced, and
		/// Dispose removes it from that same table.
		/// </summary>
		private void RateChanged( object sender, DataRowChangeEventArgs e )
		{
			// Rows of other instruments change too, so only the tracked offer updates the price.
			if ( e.Row == rateRow ) SetRate();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			object orderID = null, dealerIntervention = null;
			int amount;
			// Input such as "1.5" or an empty text shows the error and returns, leaving the dialog
			// open with nothing sent or saved.
			if ( !int.TryParse( cmbAmount.Text, out amount ) ) {
				EasyMessageBox.MessageError( "The amount must be a whole number.", null );
				return;
			}
			// Zero is passed when the matching box is unchecked.
			double stop = 0, limit = 0;
			int trailing = 0;

			if ( ckbStop.Checked ) {
				stop = double.Parse( nudStop.Value.ToString() );
			}
			if ( ckbLimit.Checked ) {
				limit = double.Parse( nudLimit.Value.ToString() );
			}
			if ( ckbTrailing.Checked ) {
				// nudTrailing has no decimal places, so its text parses as an integer.
				trailing = int.Parse( nudTrailing.Value.ToString() );
			}
			// Only market orders pass the quote ID and the at-market value. An entry order sends
			// just the rate from nudRate, which the user may edit.
			if ( _isMarket == true ) {
				_tradeDesk.OpenTrade(
					(string)cmbAccount.SelectedValue,				//AccountID
					rateRow["Instrument"].ToString(),	//Instrument
					rdoBuy.Checked,									//IsBuy
					amount,											//Amount
					double.Parse( nudRate.Value.ToString() ),		//Rate
					rateRow["QuoteID"].ToString(),		//QuoteID
					int.Parse( nudAtMarket.Value.ToString() ),		//AtMarket
					stop, limit, trailing,							//Stop/Limit
					out orderID, out dealerIntervention );
			}
			else {
				_tradeDesk.CreateEntryOrder(
					(string)cmbAccount.SelectedValue,				//AccountID
					rateRow["Instrument"].ToString(),	//Instrument
					rdoBuy.Checked,									//IsBuy
					amount,											//Amount
					double.Parse( nudRate.Value.ToString() ),		//Rate
					stop, limit, trailing,							//Stop/Limit
					out orderID, out dealerIntervention );
			}
			// Inputs are saved only after the order call returns. An exception leaves the dialog
			// open and the ini file unchanged.
			SetFormValues();
			// The Ok button has no DialogResult of its own, so the dialog closes as OK only once
			// this line is reached.
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The designer also gives btnCancel a Cancel result and makes it the form's
			// CancelButton, so Escape closes the dialog the same way.
			DialogResult = DialogResult.Cancel;
		}

		private void rdoBuy_CheckedChanged(object sender, System.EventArgs e)
		{
			// A market order is priced on the side chosen, and keeps to it on later quotes.
			_isBuy = rdoBuy.Checked;
			// An entry order keeps the rate the user typed when the side changes.
			if ( _isMarket == true ) SetRate();
		}

		private void ckbStop_CheckedChanged(object sender, System.EventArgs e)
		{
			nudStop.Enabled = ckbStop.Checked;
		}

		private void ckbLimit_CheckedChanged(object sender, System.EventArgs e)
		{
			nudLimit.Enabled = ckbLimit.Checked;
		}

		private void ckbTrailing_CheckedChanged(object sender, System.EventArgs e)
		{
			nudTrailing.Enabled = ckbTrailing.Checked;
		}

		/// <summary>
		/// Runs only when the user picks an item, not when Load sets SelectedValue.
		/// </summary>
		private void cmbInstr_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Selecting an instrument reloads its row, and with it the precision and price.
			rateRow = _tradeDesk.GetDataRow( FXTradeDesk.OFFERS, cmbInstr.SelectedValue );
			// This resets stop and limit to -1. The price change in SetRate then sets them to the
			// new instrument's minimums.
			SetRatesProperty();
			SetRate();
		}

		/// <summary>
		/// Example: if minStop is 1.2300 and the stop is 1.2500, the stop is pulled down to 1.2300.
		/// A limit below minLimit is raised to minLimit.
		/// </summary>
		private void nudRate_ValueChanged(object sender, System.EventArgs e)
		{
			decimal minStop = FXCommon.Tool.GetMinStop( rateRow["Ask"], rateRow["Bid"] );
			decimal minLimit = FXCommon.Tool.GetMinLimit( rateRow["Ask"], rateRow["Bid"] );

			lblStopRate.Text = "<=" + minStop.ToString();
			lblLimitRate.Text = ">=" + minLimit.ToString();

			// Stop is held at or below minStop and limit at or above minLimit. Both minimums come
			// from the current Ask and Bid.
			if ( nudStop.Value < 0 || nudStop.Value > minStop )	nudStop.Value = minStop;
			if ( nudLimit.Value < 0 || nudLimit.Value < minLimit )	nudLimit.Value = minLimit;
		}
		#endregion
	}
}
