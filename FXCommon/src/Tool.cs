/*
 * Static helpers that turn offer fields into numbers by reading each value with ToString and
 * parsing it with int.Parse or decimal.Parse under the current culture. The FXTradeDesk overloads
 * find the offer row by its key in the OFFERS table and pass its Ask, Bid and Digits columns to
 * the value overloads.
 */
using System;

namespace FXCommon
{
    public class Tool
    {
        /// <summary>
        /// Null, empty and spaces-only text all count as null; only the space character is removed,
        /// so a tab counts as content.
        /// </summary>
        public static bool IsNull(string obj)
        {
            if (obj == null)
            {
                return true;
            }
            obj = obj.Replace(" ", "");

            if (obj.Length < 1)
            {
                return true;
            }
            return false;
        }

        public static bool IsNull(object obj)
        {
            return IsNull(obj.ToString());
        }

        public static int ParseInt(object obj)
        {
            return int.Parse(obj.ToString());
        }

        /// <summary>
        /// Each price is scaled by ten to the power of Digits and truncated before subtracting,
        /// e.g. ask 1.23456, bid 1.23432, digits 5 gives 123456 - 123432 = 24.
        /// </summary>
        public static int GetSpread(object ask, object bid, object digits)
        {
            decimal decAsk = decimal.Parse(ask.ToString());
            decimal decBid = decimal.Parse(bid.ToString());
            decimal decDigit = (decimal)Math.Pow(10, double.Parse(digits.ToString()));
            return (int)(decAsk * decDigit) - (int)(decBid * decDigit);
        }

        public static int GetSpread(FXTradeDesk tradeDesk, string offerID)
        {
            System.Data.DataRow dataRow = tradeDesk.TableDataSet.Tables[FXTradeDesk.OFFERS].Rows.Find(new object[] { offerID });
            return GetSpread(dataRow["Ask"], dataRow["Bid"], dataRow["Digits"]);
        }

        /// <summary>
        /// Unscaled difference in price units: the same prices give 0.00024.
        /// </summary>
        public static decimal GetPriceBaseSpread(object ask, object bid)
        {
            decimal decAsk = decimal.Parse(ask.ToString());
            decimal decBid = decimal.Parse(bid.ToString());
            return decAsk - decBid;
        }

        public static decimal GetPriceBaseSpread(FXTradeDesk tradeDesk, string offerID)
        {
            System.Data.DataRow dataRow = tradeDesk.TableDataSet.Tables[FXTradeDesk.OFFERS].Rows.Find(new object[] { offerID });
            return GetPriceBaseSpread(dataRow["Ask"], dataRow["Bid"]);
        }

        public static string GetInstrument(FXTradeDesk tradeDesk, string offerID)
        {
            System.Data.DataRow dataRow = tradeDesk.TableDataSet.Tables[FXTradeDesk.OFFERS].Rows.Find(new object[] { offerID });
            return dataRow["Instrument"].ToString();
        }

        /// <summary>
        /// Returns a point one spread below the bid, e.g. ask 1.2005, bid 1.2000 gives 1.1995;
        /// GetMinLimit mirrors it one spread above the ask, giving 1.2010.
        /// </summary>
        public static decimal GetMinStop(object ask, object bid)
        {
            decimal decAsk = decimal.Parse(ask.ToString());
            decimal decBid = decimal.Parse(bid.ToString());
            return decBid - (decAsk - decBid);
        }
        public static decimal GetMinLimit(object ask, object bid)
        {
            decimal decAsk = decimal.Parse(ask.ToString());
            decimal decBid = decimal.Parse(bid.ToString());
            return decAsk + (decAsk - decBid);
        }
    }
}
