/*
 * Copies two chosen columns of a DataTable into a new table whose columns are named display and
 * value. A combo box can then bind to fixed member names whatever the source columns are called.
 */
using System.Data;

namespace FXCommon
{
    /// <summary>
    /// ComboItem表示用
    /// </summary>
    public class FXComboItem
    {
        /// <summary>
        /// ComboItemテキストのキー
        /// </summary>
        public const string DISPLAY = "display";
        /// <summary>
        /// ComboItemバリューのキー
        /// </summary>
        public const string VALUE = "value";
        private DataTable items;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dt">データテーブル</param>
        /// <param name="displayCol">表示列名</param>
        /// <param name="valueCol">値列名</param>
        public FXComboItem(DataTable dt, string displayCol, string valueCol)
        {
            // The copy is taken once, so later changes to the source table are not seen. Columns
            // added by name alone hold text.
            items = new DataTable();
            items.Columns.Add(DISPLAY);
            items.Columns.Add(VALUE);

            DataRow dr;
            foreach (DataRow row in dt.Rows)
            {
                dr = items.NewRow();
                dr[DISPLAY] = row[displayCol];
                dr[VALUE] = row[valueCol];
                items.Rows.Add(dr);
            }
        }

        /// <summary>
        /// ComboBoxのデータソース取得メソッド
        /// </summary>
        /// <returns>
        /// ComboBoxのデータソース
        /// </returns>
        public DataTable GetDataSouce()
        {
            return items;
        }
    }
}
