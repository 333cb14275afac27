/*
 * Defines a grid text column whose cells indent their text and show an expansion indicator;
 * ExpandableTextColumnContentProvider does the layout work. The column itself only stores three
 * settings: the text style, the indicator style, and a factory for the info provider that supplies
 * indent and expansion state for each row. Changing any of these resets the panel rows, so cells
 * are rebuilt and pick up the new values.
 */
using System;
using System.Windows;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Primitives;
using ZZGlobals = Infragistics.Controls.Schedules.ScheduleUtilities;
using Infragistics.Collections;
using Infragistics.Controls.Schedules;
// using Infragistics.Controls.Schedules.Events; (no library holds this namespace; nothing the file uses lives there)
using Infragistics.Controls.Schedules.Primitives;
using System.Windows.Controls;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ExpandableTextColumn : EditableColumn
	{
		public static readonly DependencyProperty TextBlockStyleProperty = DependencyPropertyUtilities.Register("TextBlockStyle"
																				, typeof(Style)
																				, typeof(ExpandableTextColumn)
																				, null
																				, new PropertyChangedCallback(OnTextBlockStyleChanged)
																				);
		
		public static readonly DependencyProperty ExpansionIndicatorStyleProperty = DependencyPropertyUtilities.Register("ExpansionIndicatorStyle"
																				, typeof(Style)
																				, typeof(ExpandableTextColumn)
																				, null
																				, new PropertyChangedCallback(OnExpansionIndicatorStyleChanged)
																				);

		/// <summary>
		/// ProviderCreator is invoked once per content provider, when that provider first builds
		/// its indent panel. A null value leaves cells with no indent and a hidden indicator.
		/// </summary>
		public static readonly DependencyProperty ProviderCreatorProperty =DependencyPropertyUtilities.Register("ProviderCreator",
			typeof(Func<ExpandableColumnInfoProvider>),
			typeof(ExpandableTextColumn),
			DependencyPropertyUtilities.CreateMetadata(null, new PropertyChangedCallback( OnProviderCreatorChanged)));
			

		#region Constructors

		public ExpandableTextColumn()
		{
		} 

		#endregion //Constructors

		#region Base Class Overrides

		#region GenerateContentProvider

		internal override protected ColumnContentProviderBase GenerateContentProvider()
		{
			return new ExpandableTextColumnContentProvider();
		} 
		#endregion //GenerateContentProvider

		#endregion //Base Class Overrides
  
		#region Properties

		#region Public


		private static void OnExpansionIndicatorStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ExpandableTextColumn me = (ExpandableTextColumn)d;
			// Each panel applies the indicator style when it first creates its indicator, so rows
			// are reset to rebuild the panels.
			me.ResetPanelRows(true);
		}


		public Style ExpansionIndicatorStyle
		{
			get { return (Style)this.GetValue(ExpansionIndicatorStyleProperty); }
			set { this.SetValue(ExpansionIndicatorStyleProperty, value); }
		}


		private static void OnProviderCreatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ExpandableTextColumn me = (ExpandableTextColumn)d;
			// Existing panels keep the provider they were created with, so only rebuilding the
			// rows lets a new factory take effect.
			me.ResetPanelRows(true);
		}

		public Func<ExpandableColumnInfoProvider> ProviderCreator
		{
			get { return (Func<ExpandableColumnInfoProvider>)this.GetValue(ProviderCreatorProperty); }
			set { this.SetValue(ProviderCreatorProperty, value); }
		}



		private static void OnTextBlockStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ExpandableTextColumn me = (ExpandableTextColumn)d;
			// InitializeTextBlock copies this style onto each cell's TextBlock, and resetting the
			// rows reapplies it.
			me.ResetPanelRows(true);
		}

		public Style TextBlockStyle
		{
			get { return (Style)this.GetValue(TextBlockStyleProperty); }
			set { this.SetValue(TextBlockStyleProperty, value); }
		} 

		#endregion //Public

		#endregion //Properties
	}

}
