using System;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    public class iCppiPolicy : IPolicy
    {
        private int _timeout;

        /// <summary>
        /// Milliseconds the dispatcher waits for a whole reply frame.
        /// </summary>
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// 500 ms.
        /// </summary>
        public iCppiPolicy()
            : this(500)
        {
        }

        public iCppiPolicy(int timeoutMilliseconds)
        {
            _timeout = timeoutMilliseconds;
        }
    }
}
