// Stand-in for the broker's FXCore COM automation component: a desk table, its rows and columns,
// kept in a System.Data DataTable whose first column is the key.
using System.Collections;
using System.Data;

namespace FXCore
{
    /// <summary>
    /// One table of the desk.
    /// </summary>
    public class TableAut
    {
        internal readonly DataTable Data;

        internal TableAut(DataTable data)
        {
            Data = data;
        }

        /// <summary>
        /// The table type, such as "offers".
        /// </summary>
        public string Type
        {
            get { return Data.TableName; }
        }

        public ColumnsEnumAut Columns
        {
            get { return new ColumnsEnumAut(Data.Columns); }
        }

        public int RowCount
        {
            get { return Data.Rows.Count; }
        }

        /// <summary>
        /// The cell of a row, numbered from 1, by column ID.
        /// </summary>
        public object CellValue(long row, string columnID)
        {
            return Data.Rows[(int)row - 1][columnID];
        }

        /// <summary>
        /// The first row from index start on whose column holds value, or null.
        /// </summary>
        public object FindRow(string column, object value, int start)
        {
            DataRow row = Find(column, value, start);
            return row == null ? null : new RowAut(row);
        }

        internal DataRow Find(string column, object value, int start)
        {
            for (int i = start; i < Data.Rows.Count; i++)
            {
                if (Data.Rows[i][column].ToString() == value.ToString())
                    return Data.Rows[i];
            }
            return null;
        }
    }

    /// <summary>
    /// One row of a desk table.
    /// </summary>
    public class RowAut
    {
        private readonly DataRow row;

        internal RowAut(DataRow row)
        {
            this.row = row;
        }

        /// <summary>
        /// The cell of the column numbered from 1.
        /// </summary>
        public object CellValue(int column)
        {
            return row[column - 1];
        }
    }

    /// <summary>
    /// The columns of a desk table.
    /// </summary>
    public class ColumnsEnumAut : IEnumerable
    {
        private readonly DataColumnCollection columns;

        internal ColumnsEnumAut(DataColumnCollection columns)
        {
            this.columns = columns;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (DataColumn column in columns)
                yield return new ColumnAut(column.ColumnName);
        }
    }

    /// <summary>
    /// A column of a desk table; its title is its ID.
    /// </summary>
    public class ColumnAut
    {
        public readonly string ID;
        public readonly string Title;

        internal ColumnAut(string id)
        {
            ID = id;
            Title = id;
        }
    }
}
