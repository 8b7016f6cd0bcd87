using System.Windows.Forms;

namespace FXCMTrader
{
	/// <summary>
	/// Base class of the program's forms.
	/// </summary>
	public class FBase : Form
	{
	}
}
