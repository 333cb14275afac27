using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// Represents the selected group header, which displays the title of the selected group. 
	/// </summary>
	[TemplatePart(Name = "MinimizeButton", Type = typeof(ToggleButton))]
	[TemplateVisualState(Name = "Minimized", GroupName = "MinimizedStates")]
	[TemplateVisualState(Name = "Expanded", GroupName = "MinimizedStates")]
	public class SelectedGroupHeader : Control
	{
		internal static readonly DependencyProperty OutlookBarProperty =
			DependencyProperty.Register("OutlookBar", typeof(XamOutlookBar), typeof(SelectedGroupHeader),
			new PropertyMetadata(null));

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedGroupHeader"/> class.
		/// </summary>
		public SelectedGroupHeader()
		{
			this.DefaultStyleKey = typeof(SelectedGroupHeader);
			

		}

		#endregion
		#region Properties

		#region Internal Properties

		/// <summary>
		/// Gets the outlook bar.
		/// </summary>
		public XamOutlookBar OutlookBar
		{
			get { return (XamOutlookBar)GetValue(OutlookBarProperty); }
			// Only code in this assembly can assign the outlook bar.
			internal set { SetValue(OutlookBarProperty, value); }
		}

		#endregion
		#endregion


		#region Overrides

		/// <summary>
		/// Applies the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// States are re-applied here because the template's visual state groups only exist
			// once the template is applied, so the Minimized or Expanded state is shown as soon as
			// the template loads.
			this.SetVisualState();

		}


		#endregion

		#region Methods

		#region Internal Methods

		#region SetVisualState

		internal void SetVisualState()
		{
			// Until an outlook bar is assigned, no state is chosen and the template keeps its
			// default look.
			if (this.OutlookBar != null)
			{
				if (this.OutlookBar.IsMinimized)
				{
					// Passing false switches state immediately, without animated transitions.
					VisualStateManager.GoToState(this, "Minimized", false);
				}
				else
				{
					VisualStateManager.GoToState(this, "Expanded", false);
				}
			}
		}

		#endregion SetVisualState


		#endregion


		#endregion




	}
}
