/*
 * Holds the reply timeout, in milliseconds, that the ASCII dispatchers compare against elapsed
 * tick counts.
 */
using System.Text;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    public class AsciiPolicy : IPolicy
    {
        private int _timeout = 200; // 200ms

        public int Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        /// <summary>
        /// The parameterless constructor sets 250 ms, replacing the field's initial 200.
        /// </summary>
        public AsciiPolicy()
            : this(250)
        {
        }


        public AsciiPolicy(int timeoutMilliseconds)
        {
            Timeout = timeoutMilliseconds;
        }
    }
}
