/*
 * Turns one signal file into an FXSignal per call. Read takes the first *.signal file listed in
 * the folder and keeps only its first line. It moves the file to the backup folder, then splits
 * the line on commas and reads each field from the fixed position its constant names. It returns
 * null when no file is found or the file is empty, so FXAuto's loop just waits for its next pass.
 */
using System;
using System.IO;

namespace FXCommon
{
    /// <summary>
    /// シグナルファイルを読み込むクラス
    /// </summary>
    class FXSignalReader
    {
        // 読み込むテキストファイルのインデックス番号
        private const int CURRENCY_PAIR = 0;
        /// <summary>
        /// Field positions in the comma-separated line. For example, USD/JPY,Buy,1,,3,0,0,0 gives
        /// pair USD/JPY, order Buy, lot 1, no rate and AtMarket 3.
        /// </summary>
        private const int ORDER = 1;
        private const int LOT_NO = 2;
        private const int RATE = 3;
        private const int AT_MARKET = 4;
        private const int STOP = 5;
        private const int LIMIT = 6;
        private const int TRAIL_MIN_MOVE = 7;

        /// <summary>
        /// 読み込むテキストがあるフォルダのパスを格納
        /// </summary>
        public string FolderPath;
        /// <summary>
        /// 読み込んだテキストファイルを移しておくフォルダのパスを格納
        /// </summary>
        public string BackupFolderPath;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="folderPath">読み込むフォルダのパス</param>
        /// <param name="backupFolderPath">移すフォルダのパス</param>
        public FXSignalReader(string folderPath, string backupFolderPath)
        {
            FolderPath = folderPath;
            BackupFolderPath = backupFolderPath;
        }

        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <returns>読み込まれたシグナルファイル</returns>
        public FXSignal Read()
        {
            // 指定されたフォルダがあるかチェック
            if (!Directory.Exists(FolderPath))
            {
                throw new ApplicationException("'" + FolderPath + "'は存在しません。");
            }

            // 指定されたfilePathのフォルダのファイル
            string[] lists = Directory.GetFiles(FolderPath, "*.signal"); 
            if( lists == null || lists.Length == 0 ) // ファイルがなかったらnullを返す
            {
                return null;
            }
            // 先頭のファイル取得
            string sourceFileName = lists[0];

            // 合致したファイルのデータ取得
            StreamReader sr = new StreamReader(sourceFileName);
            // Only the first line is used. An empty file makes ReadLine return null.
            string line = sr.ReadLine();
            sr.Close();

            // 指定フォルダからバックアップにファイル移動
            FileInfo fileInfo = new FileInfo(sourceFileName); // ファイル名取得
            // The move happens before any parsing, so a line that fails to parse is not read
            // again. File.Move throws if the backup folder already holds a file of that name.
            File.Move(sourceFileName, BackupFolderPath + "\\" + fileInfo.Name);
            // An empty file is moved like the others but gives no signal.
            if (line == null) return null;
            // The line needs at least eight fields, because every index up to TRAIL_MIN_MOVE is
            // read.
            string[] values = line.Split(',');

            // 読み込んだsignalファイルを変換し返す
            FXSignal fxSignal = new FXSignal();

            // 取得など
            fxSignal.FileName = fileInfo.Name;
            fxSignal.CurrencyPair = values[CURRENCY_PAIR];

            // 注文内容は"Buy"、"Sell"、"Close"のいずれか
            if (values[ORDER] == "Buy")
            {
                // Matching is exact and case-sensitive; any other text leaves Order as None.
                fxSignal.Order = OrderType.Buy;
            }
            else if (values[ORDER] == "Sell")
            {
                fxSignal.Order = OrderType.Sell;
            }
            else if (values[ORDER] == "Close")
            {
                fxSignal.Order = OrderType.Close;
            }

            // An empty field leaves the member at zero, and a non-numeric field makes Parse throw.
            if (values[LOT_NO] != null && 0 < values[LOT_NO].Length)
            {
                fxSignal.LotNo = int.Parse(values[LOT_NO]);
            }
            if (values[RATE] != null && 0 < values[RATE].Length)
            {
                fxSignal.Rate = double.Parse(values[RATE]);
            }
            if (values[AT_MARKET] != null && 0 < values[AT_MARKET].Length)
            {
                fxSignal.AtMarket = int.Parse(values[AT_MARKET]);
            }
            if (values[STOP] != null && 0 < values[STOP].Length)
            {
                fxSignal.Stop = double.Parse(values[STOP]);
            }
            if (values[LIMIT] != null && 0 < values[LIMIT].Length)
            {
                fxSignal.Limit = double.Parse(values[LIMIT]);
            }
            if (values[TRAIL_MIN_MOVE] != null && 0 < values[TRAIL_MIN_MOVE].Length)
            {
                fxSignal.TrailMinMove = int.Parse(values[TRAIL_MIN_MOVE]);
            }

            // 取得結果
            return fxSignal;
        }
    }
}
