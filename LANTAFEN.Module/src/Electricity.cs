using System.Collections.Generic;
using LANTAFEN.Core.Module;

namespace LANTAFEN.Module
{
    /// <summary>
    /// The electrical measurement of the instrument as a whole: whether its modules are started,
    /// and the live readings not yet taken by anyone (the latest 100).
    /// </summary>
    public class Electricity
    {
        private const int LIVE_DATA_LIMIT = 100;
        private static readonly Electricity entity = new Electricity();

        private readonly Queue<TVar> liveData = new Queue<TVar>();

        public static Electricity Entity
        {
            get { return entity; }
        }

        private Electricity()
        {
            ModuleStatus = ModuleStatus.None;
        }

        public ModuleStatus ModuleStatus { get; internal set; }

        internal void AddLiveData(TVar value)
        {
            lock (liveData)
            {
                liveData.Enqueue(new TVar(value.Unit, value.Digits, value.Decimals, value.Value));
                while (liveData.Count > LIVE_DATA_LIMIT)
                    liveData.Dequeue();
            }
        }

        /// <summary>
        /// Takes up to count of the oldest live readings; count becomes the number taken.
        /// </summary>
        public TVar[] GetLiveData(ref int count)
        {
            lock (liveData)
            {
                int taken = System.Math.Max(0, System.Math.Min(count, liveData.Count));
                TVar[] values = new TVar[taken];
                for (int i = 0; i < taken; i++)
                    values[i] = liveData.Dequeue();
                count = taken;
                return values;
            }
        }
    }
}
