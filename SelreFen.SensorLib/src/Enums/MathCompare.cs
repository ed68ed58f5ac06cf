/*
 * Comparison kinds; the inclusive forms are stored as 11 and 12.
 */
namespace SelreFen.SensorLib.Enums
{
    public enum MathCompare
    { 
        Equal=0,
        Greater=1,
        Less=2,
        GreaterOrEqual=11,
        LessOrEqual=12
    }
}
