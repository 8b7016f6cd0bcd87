using System;
using System.Windows.Forms;
using FXCommon;

namespace FXCMTrader
{
	/// <summary>
	/// FXCMTrader's start.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Logs in with the settings of profiles.ini and runs the main window on the desk.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Core core;
			try {
				FXIni.Init();
				core = new Core();
			}
			catch( Exception ex ) {
				EasyMessageBox.MessageError( ex.Message, null );
				return;
			}
			Application.Run( new FMain( core.TradeDesk ) );
		}
	}
}
