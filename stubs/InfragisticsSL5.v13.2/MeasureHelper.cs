// Stand-in for Infragistics' shared base library (outside code): measures template items off screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Measures template items in a hidden <see cref="MeasurePanel"/> and reports the width each one needs
	/// to the callback given at construction; a reported item leaves the panel.
	/// </summary>
	public class MeasureHelper
	{
		private readonly Action<object, double> _setExtent;
		private readonly Dictionary<FrameworkElement, object> _trackedItems = new Dictionary<FrameworkElement, object>();
		private MeasurePanel _panel;

		public MeasureHelper(Action<object, double> setExtent)
		{
			CoreUtilities.ValidateNotNull(setExtent, "setExtent");
			_setExtent = setExtent;
		}

		public MeasurePanel Panel
		{
			get { return _panel; }
			set
			{
				if (_panel == value)
					return;

				if (_panel != null)
				{
					_panel.Helper = null;

					foreach (FrameworkElement element in _trackedItems.Keys)
						_panel.Children.Remove(element);
				}

				_panel = value;

				if (_panel != null)
				{
					_panel.Helper = this;

					foreach (FrameworkElement element in _trackedItems.Keys)
						_panel.Children.Add(element);

					_panel.InvalidateMeasure();
				}
			}
		}

		/// <summary>The number of items waiting to be measured.</summary>
		public int TemplateItemCount
		{
			get { return _trackedItems.Count; }
		}

		/// <summary>Adds the element to be measured; its width will be reported with the given id.</summary>
		public void TrackTemplateItem(FrameworkElement element, object itemId)
		{
			if (element == null)
				return;

			_trackedItems[element] = itemId;

			if (_panel != null)
			{
				if (!_panel.Children.Contains(element))
					_panel.Children.Add(element);

				_panel.InvalidateMeasure();
			}
		}

		/// <summary>Stops measuring the element.</summary>
		public void Remove(FrameworkElement element)
		{
			if (element == null)
				return;

			_trackedItems.Remove(element);

			if (_panel != null)
				_panel.Children.Remove(element);
		}

		internal void OnMeasured()
		{
			foreach (var pair in _trackedItems.ToArray())
			{
				FrameworkElement element = pair.Key;

				if (element.IsMeasureValid)
				{
					_trackedItems.Remove(element);
					_setExtent(pair.Value, element.DesiredSize.Width);

					if (_panel != null)
						_panel.Dispatcher.BeginInvoke(new Action(() => _panel.Children.Remove(element)));
				}
			}
		}
	}
}
