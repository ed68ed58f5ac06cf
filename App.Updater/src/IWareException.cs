using System;

namespace App.Updater
{
    /// <summary>
    /// A failed loader step; ExceptionCode is one of IWareExceptionCode (0 when not given).
    /// </summary>
    public class IWareException : Exception
    {
        private int _exceptionCode;

        public IWareException(string message)
            : this(0, message)
        {
        }

        public IWareException(int exceptionCode, string message)
            : base(message)
        {
            _exceptionCode = exceptionCode;
        }

        public int ExceptionCode
        {
            get { return _exceptionCode; }
        }
    }
}
