/*
 * Keeps a back-and-forward history of objects. AddOpt pushes onto a back list capped at 50 entries
 * and clears the forward list. Back and Forward each move the newest entry from one list to the
 * other and return it, or null when that list is empty.
 */
using System.Collections;

namespace Utilities
{
	/// <summary>
	/// OperationRecorder 的摘要说明。
	/// </summary>
	public class OperationRecorder
	{
		private const int MaxOpt = 50;

		private ArrayList BackOpts = new ArrayList();
		private ArrayList ForwardOpts = new ArrayList();

		public void AddOpt(object opt)
		{
			if (opt == null) return;

			// Uses reference equality, so only the very same instance as the newest entry is
			// skipped.
			if ((BackOpts.Count > 0) && (opt == BackOpts[BackOpts.Count - 1]))
				return;

			if (BackOpts.Count == MaxOpt)
				BackOpts.RemoveAt(0);

			BackOpts.Add(opt);
			ForwardOpts.Clear();			
		}

		public object Back()
		{
			object result = null;

			int iLen = BackOpts.Count;
			if (iLen > 0)
			{
				result = BackOpts[iLen - 1];
				BackOpts.RemoveAt(iLen - 1);
				ForwardOpts.Add(result);
			}

			return result;
		}

		public object Forward()
		{
			object result = null;

			int iLen = ForwardOpts.Count;
			if (iLen > 0)
			{
				result = ForwardOpts[iLen - 1];
				ForwardOpts.RemoveAt(iLen - 1);
				BackOpts.Add(result);
			}

			return result;
		}

		public void Init()
		{
			BackOpts.Clear();
			ForwardOpts.Clear();
		}
	}
}
