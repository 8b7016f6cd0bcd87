using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace FXCommon
{
    /// <summary>
    /// INIファイル読み込みクラス
    /// </summary>
    public class FXIni
    {
        /// <summary>
        /// ファイル名を保持するメンバ
        /// </summary>
        private static string FFileName = "";

        /// <summary>
        /// INIファイルパスを初期化する
        /// </summary>
        public static void Init()
        {
            // Must be called before any read or write, because every other method uses FFileName.
            FFileName = GetIniFilePath();
        }

        /// <summary>
        /// INIパス取得
        /// </summary>
        /// <returns>String</returns>
        private static string GetIniFilePath()
        {
            // The profiles.ini file sits next to the executable.
            return Application.StartupPath + "\\profiles.ini";
        }

        /// <summary>
        /// ファイルがあるか判定
        /// </summary>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        private static void CheckIniFile()
        {
            // Every reader checks this first. WriteString does not, so a write can create the
            // file.
            if (!System.IO.File.Exists(FFileName))
            {
                throw new ArgumentException("指定の INI ファイルは存在しません");
            }
        }

        /// <summary>
        /// 文字列からColor型へ変換
        /// "Color [Yellow]"を変換
        /// </summary>
        /// <param name="s">文字列</param>
        /// <returns>Color</returns>
        private static Color GetColorFromString(string s)
        {
            // "Color [Yellow]"
            int ix1 = s.IndexOf("[");
            // Takes the name between the first brackets. A string with no brackets makes Substring
            // throw.
            int ix2 = s.IndexOf("]"); // 初めの閉じ括弧

            //"Yellow"
            string cname = s.Substring(ix1+1, ix2-ix1-1); // 括弧を除く

            // A color without a name is written as "Color [A=255, R=1, G=2, B=3]".
            if (cname.StartsWith("A="))
            {
                string[] argb = cname.Split(',');
                return Color.FromArgb(int.Parse(argb[0].Trim().Substring(2)), int.Parse(argb[1].Trim().Substring(2)),
                    int.Parse(argb[2].Trim().Substring(2)), int.Parse(argb[3].Trim().Substring(2)));
            }

            // FromName returns an empty color with the given name when the name is unknown, rather
            // than throwing.
            return Color.FromName(cname);
        }

        /// <summary>
        /// 指定セクションのキー名をすべて読み込んで配列で返す
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>キー名配列</returns>
        public static string[] GetKeyNames(string sectionName)
        {
            // ファイルチェック
            CheckIniFile();

             //一度に大きなデータを読めるようにバイト配列も使います。
             byte[] bytes = new byte[4096];
 
             //指定セクション中のキー名を取得
             int len = NativeMethods.GetPrivateProfileStringByteArray(
                 sectionName, null, null, bytes, bytes.Length, FFileName);
             // A missing section or one with no keys gives no names.
             if (len == 0) return new string[0];

             // The API returns names separated by NUL and ends the list with an extra NUL.
             // Dropping one character removes the final NUL, so Split gives one entry per key.
             string str = Encoding.Default.GetString(bytes, 0, len - 1);

             // Decoded with the system ANSI code page, to match the "A" entry point. Any list
             // longer than the 4096-byte buffer is cut short.
             return str.Split('\0');
        }

        /// <summary>
        /// すべてのセクション名を配列で返す
        /// </summary>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>セクション名配列</returns>
        public static string[] GetSectionNames()
        {
            // ファイルチェック
            CheckIniFile();

            //大きなデータを読めるようにバイト配列も使います。
            byte[] bytes = new byte[4096];

            //セクション名一覧を取得
            int len = NativeMethods.GetPrivateProfileStringByteArray(
                null, null, null, bytes, bytes.Length, FFileName);
            // A file with no sections gives no names.
            if (len == 0) return new string[0];

            // Passing a null section asks the API for every section name in the file.
            string str = Encoding.Default.GetString(bytes, 0, len - 1);

            return str.Split('\0');
        }

        /// <summary>
        /// セクションを削除
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        public static void DeleteSection(string sectionName)
        {
            // ファイルチェック
            CheckIniFile();

            // A null key deletes the whole section.
            NativeMethods.WritePrivateProfileString(sectionName, null, null, FFileName);
        }

        /// <summary>
        /// 指定セクション中のキーを削除
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        public static void DeleteKey(string sectionName, string keyName)
        {
            // ファイルチェック
            CheckIniFile();

            // A null value deletes just this key.
            NativeMethods.WritePrivateProfileString(sectionName, keyName, null, FFileName);
        }

        /// <summary>
        /// INIファイルから文字列を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>String</returns>
        public static String GetString(string sectionName, string keyName, string defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // Values longer than 1023 characters are cut short by the buffer size.
            StringBuilder sb = new StringBuilder(1024);
            // When the key is missing, the API copies defValue into the buffer, so the default
            // always comes back as text.
            NativeMethods.GetPrivateProfileString(sectionName, keyName, defValue, sb, 1024, FFileName);
            return sb.ToString();
        }

        /// <summary>
        /// INIファイルからDateTime型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>DateTime</returns>
        public static DateTime GetDateTime(string sectionName, string keyName, DateTime defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // The default is converted to text so that it goes through the same Parse step as a
            // stored value. Its round-trip form keeps its fractions of a second and its kind.
            string defValue_s = defValue.ToString("o");
            string value_s = GetString(sectionName, keyName, defValue_s);
            return DateTime.Parse( value_s, null, System.Globalization.DateTimeStyles.RoundtripKind );
        }

        /// <summary>
        /// INIファイルからColor型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Color</returns>
        public static Color GetColor(string sectionName, string keyName, Color defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // Color.ToString gives the "Color [Name]" or "Color [A=.., R=.., G=.., B=..]" form
            // that GetColorFromString parses.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return GetColorFromString(value_s);
        }

        /// <summary>
        /// INIファイルからBoolean型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Boolean</returns>
        public static bool GetBoolean(string sectionName, string keyName, bool defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // Stored as "True" or "False". Any other text makes ToBoolean throw.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToBoolean( value_s );
        }

        /// <summary>
        /// INIファイルからByte型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Byte</returns>
        public static byte GetByte(string sectionName, string keyName, byte defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // Text outside 0–255 makes ToByte throw.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToByte(value_s);
        }

        /// <summary>
        /// INIファイルからChar型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Char</returns>
        public static char GetChar(string sectionName, string keyName, char defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // ToChar needs exactly one character, so an empty value or a longer one throws.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToChar(value_s);
        }

        /// <summary>
        /// INIファイルからDecimal型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Decimal</returns>
        public static decimal GetDecimal(string sectionName, string keyName, decimal defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // Parsed with the current culture, so the decimal separator has to match it.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToDecimal(value_s);
        }

        /// <summary>
        /// INIファイルからDouble型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Double</returns>
        public static double GetDouble(string sectionName, string keyName, double defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // Uses the same culture-dependent conversion as the default, so the round trip holds
            // only under one culture.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToDouble(value_s);
        }
        /// <summary>
        /// INIファイルからSingle型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Single</returns>
        public static float GetSingle(string sectionName, string keyName, float defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToSingle(value_s);
        }

        /// <summary>
        /// INIファイルからInt16型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Int16</returns>
        public static Int16 GetInt16(string sectionName, string keyName, Int16 defValue)
        {
            // ファイルチェック
            CheckIniFile();

            // ToInt16 throws on any text outside −32768–32767.
            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToInt16(value_s);
        }

        /// <summary>
        /// INIファイルからInt32型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Int32</returns>
        public static Int32 GetInt32(string sectionName, string keyName, Int32 defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            // An empty stored value makes ToInt32 throw rather than fall back to the default.
            return Convert.ToInt32(value_s);
        }

        /// <summary>
        /// INIファイルからInt64型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>Int64</returns>
        public static Int64 GetInt64(string sectionName, string keyName, Int64 defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToInt64(value_s);
        }

        /// <summary>
        /// INIファイルからSByte型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>SByte</returns>
        public static SByte GetSByte(string sectionName, string keyName, SByte defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToSByte(value_s);
        }

        /// <summary>
        /// INIファイルからUInt16型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>UInt16</returns>
        public static UInt16 GetUInt16(string sectionName, string keyName, UInt16 defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToUInt16(value_s);
        }

        /// <summary>
        /// INIファイルからUInt32型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>UInt32</returns>
        public static UInt32 GetUInt32(string sectionName, string keyName, UInt32 defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToUInt32(value_s);
        }

        /// <summary>
        /// INIファイルからUInt64型を取得する
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="defValue">報が取れなかった場合に返す値</param>
        /// <exception cref="System.ArgumentException">指定の INI ファイルは存在しません</exception>
        /// <returns>UInt64</returns>
        public static UInt64 GetUInt64(string sectionName, string keyName, UInt64 defValue)
        {
            // ファイルチェック
            CheckIniFile();

            string defValue_s = defValue.ToString();
            string value_s = GetString(sectionName, keyName, defValue_s);
            return Convert.ToUInt64(value_s);
        }

        /// <summary>
        /// INIファイルに書き込む
        /// </summary>
        /// <param name="sectionName">セクション名</param>
        /// <param name="keyName">キー名</param>
        /// <param name="Value">値</param>
        public static void WriteString(string sectionName, string keyName, Object Value)
        {
            //Object 型に変換するだけならば不要だが、
            //ToString()の形式に気をつける必要があります。
            NativeMethods.WritePrivateProfileString(sectionName, keyName, Value.ToString(), FFileName);
        }
    }

    /// <summary>
    /// INIファイルにアクセスAPI群
    /// </summary>
    class NativeMethods
    {
        /// <summary>
        /// INIファイルから文字列を取得する
        /// </summary>
        [DllImport("KERNEL32.DLL",
            EntryPoint = "GetPrivateProfileString",
            CharSet = CharSet.Auto)]

        public static extern int GetPrivateProfileString(string appName,
                                                         string keyName,
                                                         string defValue,
                                                         StringBuilder result,
                                                         int size,
                                                         string fileName);

        /// <summary>
        /// INIファイルから文字列を取得する(byte配列を使用するバージョン)
        /// </summary>
        [DllImport("KERNEL32.DLL",
            EntryPoint = "GetPrivateProfileStringA",
            CharSet = CharSet.Ansi)]

        public static extern int GetPrivateProfileStringByteArray(string appName,
                                                         string keyName,
                                                         string defValue,
                                                         byte[] result,
                                                         int size,
                                                         string fileName);

        /// <summary>
        /// INIファイルから整数を取得する
        /// </summary>
        [DllImport("KERNEL32.DLL",
            EntryPoint = "GetPrivateProfileInt",
            CharSet = CharSet.Auto)]
        public static extern int GetPrivateProfileInt(string appName,
                                                         string keyName,
                                                         int defValue,
                                                         string fileName);

        /// <summary>
        /// INIファイルに文字列で値を設定する
        /// </summary>
        [DllImport("KERNEL32.DLL",
            EntryPoint = "WritePrivateProfileString",
            CharSet = CharSet.Auto)]

        public static extern int WritePrivateProfileString(string appName,
                                                           string keyName,
                                                           string setValue,
                                                           string fileName);
    }
}
