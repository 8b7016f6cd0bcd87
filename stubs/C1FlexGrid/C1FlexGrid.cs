// Stand-in for ComponentOne's C1FlexGrid grid control, which no registry serves: Windows Forms'
// DataGridView with only what FXCMTrader's forms call added.
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A data grid whose columns are also reached as Cols.
    /// </summary>
    public class C1FlexGrid : DataGridView
    {
        /// <summary>
        /// The grid's columns, by index or by name.
        /// </summary>
        public DataGridViewColumnCollection Cols
        {
            get { return Columns; }
        }
    }
}
