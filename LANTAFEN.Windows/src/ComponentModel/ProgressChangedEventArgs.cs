/*
 * Event data that carries a progress percentage and a caller-supplied state object. Both values
 * are fixed in the constructor and exposed read-only, and the percentage is not range-checked.
 */
using System;

namespace LANTAFEN.Windows.ComponentModel
{
    public class ProgressChangedEventArgs : EventArgs
    {
        private readonly int mProgressPercent;
        private readonly object mUserState;

        public ProgressChangedEventArgs(int aProgressPercent,
                object aUserState)
        {
            mProgressPercent = aProgressPercent;
            mUserState = aUserState;
        }

        public int ProgressPercentage
        {
            get { return mProgressPercent; }
        }

        public object UserState
        {
            get { return mUserState; }
        } 
    }
}
