using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace FXCommon
{
    /// <summary>
    /// ログ機能を提供するクラス
    /// </summary>
    public class FXLog
    {
        /// <summary>
        /// Read from the INI file on the first Save and reused for the rest of the process.
        /// </summary>
        private static string _logFilePath = null;

        /// <summary>
        /// Lines are buffered here and written to disk only when Save runs.
        /// </summary>
        private static StringBuilder logText = new StringBuilder();

        /// <summary>
        /// Prefix that marks error lines within the same log file.
        /// </summary>
        private const string ERROR = "[Error] ";

        /// <summary>
        /// ログ情報を記録する
        /// </summary>
        /// <param name="obj">記録オブジェクト</param>
        public static void Write(object obj)
        {
            // Every line starts with a local-time timestamp. obj must not be null.
            logText.AppendLine(DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss" ) + " " + obj.ToString());
            // The buffer is flushed once it grows past 1000 characters. Lines still in the buffer
            // are not written until Save is called.
            if (1000 < logText.Length)
            {
                Save();
            }
        }

        /// <summary>
        /// エラーログ情報を記録する
        /// </summary>
        /// <param name="obj">記録オブジェクト</param>
        public static void WriteError(object obj)
        {
            Write(ERROR + obj.ToString());
        }

        /// <summary>
        /// Appends the buffered lines to the file named after today's date, then empties the
        /// buffer.
        /// </summary>
        public static void Save()
        {
            // ログファイル名 ex/YYYY_MM_DD.log
            string fileName = DateTime.Now.ToString("yyyy_MM_dd") + ".log"; 

            if (_logFilePath == null)
            {
                // This needs FXIni.Init to have run and the INI file to exist, or GetString
                // throws. The default path is the folder Log under StartupPath.
                _logFilePath = FXIni.GetString("Log", "FilePath", Path.Combine(Application.StartupPath, "Log"));
            }

            // ディレクトリがなかったら作っちゃう！
            if (!Directory.Exists(_logFilePath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(_logFilePath);
            }

            // For example, a save on 5 March 2024 writes to <path>\2024_03_05.log.
            string path = Path.Combine(_logFilePath, fileName);

            // ファイルが無ければ作られる処理、ファイルがあれば後ろに追加
            StreamWriter sw = new StreamWriter(path, true);
            //　logTextをログファイルに追加
            sw.Write(logText.ToString());
            //　バッファに何も残ってない状態にする
            sw.Flush();
            // If Write or Flush throws, Close is not reached and the buffer is kept for the next
            // Save.
            sw.Close();

            // The buffer is cleared only after a successful write, so a failed save keeps its
            // lines.
            logText = new StringBuilder(); // 新しく初期化するぅー
        }
    }
}
