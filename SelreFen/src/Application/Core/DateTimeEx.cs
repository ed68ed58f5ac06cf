using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Current local time.
    /// </summary>
    public struct DateTimeEx
    {
        private DateTime _dateTime;

        private DateTimeEx(DateTime dateTime)
        {
            _dateTime = dateTime;
        }

        public static DateTimeEx Now
        {
            get { return new DateTimeEx(System.DateTime.Now); }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
        }
    }
}
