/*
 * Where a text cell places its detail. Below is 0 and Right is 1.
 */
namespace XLabs.Enums
{
    public enum TextCellDetailLocation
    {
        Below = 0, Right
    }
}
