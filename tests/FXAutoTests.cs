/*
 * Drives FXAuto through signal files. Each test logs in on a fresh settings copy and wraps FXAuto
 * in AutoRun, which gives it its own signal and backup folders and a thread. The test then writes
 * one-line signal files and polls the desk's trades and closed trades tables through WaitFor until
 * the expected rows appear. AutoRun.Signal returns only after the file shows up in the backup
 * folder, so each signal is taken before the next is written.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using FXCommon;
using Xunit;

namespace FXCMTrader.Tests
{
    public class FXAutoTests
    {
        [Fact]
        public void SignalsOpenTurnAndCloseTrades()
        {
            FXTradeDesk desk = TestIni.Login();
            DataTable trades = desk.TableDataSet.Tables["trades"];
            // With onePosition 1 the opened trade carries Amount 10000, and the second test's 2
            // gives 20000, so the trade amount follows this argument.
            using (AutoRun run = new AutoRun(desk, 1, 5, true))
            {
                run.Start();
                // An empty file is moved away and gives no trade.
                run.Signal("");
                // The instrument and side lead each signal line; the other six fields stay the
                // same across these tests.
                run.Signal("EUR/USD,Buy,1,0,0,0,0,0");
                WaitFor(() => trades.Rows.Count == 1);
                DataRow buy = trades.Rows[0];
                // A buy opens at the offer's current Ask, and the table holds its values as
                // strings, hence "True" and "10000".
                Assert.Equal(new object[] { "1001", "10000", "True", desk.GetOffersRowFromInstr("EUR/USD")["Ask"] },
                    new[] { buy["AccountID"], buy["Amount"], buy["IsBuy"], buy["Open"] });

                // The same direction again opens nothing, the opposite one turns the trade.
                run.Signal("EUR/USD,Buy,1,0,0,0,0,0");
                // A sell after a held buy keeps one row but flips its side and adds a closed
                // trade, so turning closes the buy and opens a sell.
                run.Signal("EUR/USD,Sell,1,0,0,0,0,0");
                WaitFor(() => trades.Rows.Count == 1 && trades.Rows[0]["IsBuy"].ToString() == "False");
                // This is checked only after the wait, once the turn has finished.
                Assert.Single(desk.TableDataSet.Tables["closed trades"].Rows);

                // Close removes the open sell, and the closed trades table then holds both the
                // turned buy and this sell.
                run.Signal("EUR/USD,Close,1,0,0,0,0,0");
                WaitFor(() => trades.Rows.Count == 0);
                Assert.Equal(2, desk.TableDataSet.Tables["closed trades"].Rows.Count);
            }
        }

        [Fact]
        public void OldFilesGoToTheBackupAndTheMaximumStopsAnOpen()
        {
            FXTradeDesk desk = TestIni.Login();
            DataTable trades = desk.TableDataSet.Tables["trades"];
            // With onePosition 2 and maxPosition 1 and no turning, a single open trade already
            // reaches the maximum.
            using (AutoRun run = new AutoRun(desk, 2, 1, false))
            {
                // The file is written before Start, so it is already there on FXAuto's first pass;
                // it must not be traded but moved to the backup with an underscore before its
                // name.
                File.WriteAllText(Path.Combine(run.SignalFolder, "old.signal"), "EUR/USD,Buy,1,0,0,0,0,0");
                run.Start();
                WaitFor(() => File.Exists(Path.Combine(run.BackupFolder, "_old.signal")));

                run.Signal("USD/JPY,Sell,1,0,0,0,0,0");
                WaitFor(() => trades.Rows.Count == 1);
                Assert.Equal(new object[] { "USD/JPY", "20000" }, new[] { trades.Rows[0]["Instrument"], trades.Rows[0]["Amount"] });

                // Opening on a second instrument would make two open trades, so the maximum of one
                // should keep the table at one row.
                run.Signal("EUR/USD,Buy,1,0,0,0,0,0");
                // Signal already waited for the move to the backup; this pause gives any trade
                // that would follow time to appear before the count is checked.
                Thread.Sleep(1000);
                Assert.Single(trades.Rows);
            }
        }

        /// <summary>
        /// Polls every 100 ms and fails with "timed out" once 20 seconds pass. The condition is
        /// checked first, so one that is already true returns at once.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// FXAuto on account 1001 with folders of its own, on a thread that ends with the run.
        /// </summary>
        private sealed class AutoRun : IDisposable
        {
            /// <summary>
            /// Both folders sit under a new folder per run, so runs never see each other's files.
            /// </summary>
            public readonly string SignalFolder, BackupFolder;
            private readonly Thread thread;
            /// <summary>
            /// Counter for file names, so one run writes 1.signal, 2.signal and so on and never
            /// repeats a name.
            /// </summary>
            private int files;

            public AutoRun(FXTradeDesk desk, int onePosition, int maxPosition, bool isTwiceReturn)
            {
                string folder = TestIni.NewFolder();
                SignalFolder = Directory.CreateDirectory(Path.Combine(folder, "signal")).FullName;
                BackupFolder = Directory.CreateDirectory(Path.Combine(folder, "backup")).FullName;
                // The thread is built here but not started until Start.
                thread = new Thread(new FXAuto(desk, "1001", onePosition, maxPosition, isTwiceReturn, SignalFolder, BackupFolder).Start);
            }

            /// <summary>
            /// Starts FXAuto and waits until it has cleared the folder and sleeps in its loop.
            /// </summary>
            public void Start()
            {
                thread.Start();
                // Returning earlier would let a signal be written while FXAuto is still on its
                // first pass over the folder.
                WaitFor(() => thread.ThreadState == ThreadState.WaitSleepJoin);
            }

            /// <summary>
            /// Puts a signal file in the folder and waits until FXAuto has taken it.
            /// </summary>
            public void Signal(string line)
            {
                string name = ++files + ".signal";
                File.WriteAllText(Path.Combine(SignalFolder, name), line);
                // The same name turning up in the backup folder marks the signal as taken, which
                // holds for the empty signal too.
                WaitFor(() => File.Exists(Path.Combine(BackupFolder, name)));
            }

            public void Dispose()
            {
                thread.Abort();
            }
        }
    }
}
