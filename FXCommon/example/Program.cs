using System;
using System.Data;
using System.IO;
using System.Threading;

namespace FXCommon.Example
{
    /// <summary>
    /// Trades one account from the signal files that appear in a folder, and prints each change
    /// to the trades table, until standard input ends.
    /// </summary>
    class Program
    {
        /// <param name="args">accountID onePosition maxPosition isTwiceReturn signalFolder backupFolder</param>
        static void Main(string[] args)
        {
            FXIni.Init();
            Core core = new Core();
            DataTable trades = core.TradeDesk.TableDataSet.Tables[FXTradeDesk.TRADES];
            trades.RowChanged += (sender, e) => Print(e.Action, e.Row);
            trades.RowDeleting += (sender, e) => Print(e.Action, e.Row);

            // Full paths: Mono maps FXAuto's backslashes only in those.
            FXAuto auto = new FXAuto(core.TradeDesk, args[0], int.Parse(args[1]), int.Parse(args[2]),
                bool.Parse(args[3]), Path.GetFullPath(args[4]), Path.GetFullPath(args[5]));
            Thread thread = new Thread(auto.Start);
            thread.IsBackground = true;
            thread.Start();

            while (Console.ReadLine() != null)
            {
            }
            core.TradeDesk.Logout();
        }

        private static void Print(DataRowAction action, DataRow row)
        {
            Console.WriteLine(action + ": " + string.Join(", ", row.ItemArray));
        }
    }
}
