using System;
using System.IO;
using System.Reflection;
using FXCommon;

namespace FXCMTrader.Tests
{
    /// <summary>
    /// Gives a test its own copy of the profiles.ini that ships with FXCMTrader. FXIni.Init looks
    /// beside the executable, which under the test host is the SDK's own folder, so the copy's
    /// path is set in its place.
    /// </summary>
    static class TestIni
    {
        public static string Use()
        {
            string path = Path.Combine(NewFolder(), "profiles.ini");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles.ini"), path);
            typeof(FXIni).GetField("FFileName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, path);
            return path;
        }

        /// <summary>
        /// A new empty folder under the test's output.
        /// </summary>
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "runs", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Logs in as the program does, with a fresh profiles.ini.
        /// </summary>
        public static FXTradeDesk Login()
        {
            Use();
            return new Core().TradeDesk;
        }
    }
}
