/*
 * Declares the order kinds Buy, Sell and Close, plus None.
 */
namespace FXCommon
{
    public enum OrderType
    {
        Buy, Sell, Close, None
    }

}
