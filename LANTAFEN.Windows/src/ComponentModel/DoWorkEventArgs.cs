/*
 * Carries an input object to a work handler and a result object back out. The Cancel flag
 * inherited from CancelEventArgs lets the handler ask for cancellation.
 */
using System.ComponentModel;

namespace LANTAFEN.Windows.ComponentModel
{
	public class DoWorkEventArgs : CancelEventArgs
	{
		private readonly object mArgument;
		private object mResult;

		public DoWorkEventArgs(object aArgument)
		{
			mArgument = aArgument;
		}

		public object Argument
		{
			get
			{
				return mArgument;
			}
		}

		public object Result
		{
			get
			{
				return mResult;
			}
			set
			{
				mResult = value;
			}
		}
	}	
}
