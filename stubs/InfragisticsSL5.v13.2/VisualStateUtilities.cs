// Stand-in for Infragistics' shared base library (outside code).
using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>Visual state helpers.</summary>
	public static class VisualStateUtilities
	{
		/// <summary>Goes to the first of the given states that the control's template defines.</summary>
		public static bool GoToState(Control control, bool useTransitions, params string[] stateNames)
		{
			if (control == null || stateNames == null)
				return false;

			foreach (string state in stateNames)
			{
				if (VisualStateManager.GoToState(control, state, useTransitions))
					return true;
			}

			return false;
		}
	}
}
