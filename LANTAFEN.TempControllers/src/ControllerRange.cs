using SelreFen.Application.Core;

namespace LANTAFEN.TempControllers
{
    /// <summary>
    /// Lowest and highest temperature a heat source can reach, in Unit.
    /// </summary>
    public class ControllerRange
    {
        public double LRV { get; private set; }
        public double URV { get; private set; }
        public Unit Unit { get; private set; }

        public ControllerRange(double lrv, double urv, Unit unit)
        {
            LRV = lrv;
            URV = urv;
            Unit = unit;
        }
    }
}
