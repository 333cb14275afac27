// Stand-in for Infragistics' XamGrid (outside code): the expansion of rows with child bands.
using System;

namespace Infragistics.Controls.Grids
{
	public partial class XamGrid
	{
		private ExpansionIndicatorSettings _expansionIndicatorSettings = new ExpansionIndicatorSettings();

		/// <summary>Raised before a row is expanded or collapsed; the handler can cancel it.</summary>
		public event EventHandler<CancellableRowExpansionChangedEventArgs> RowExpansionChanging;

		public ExpansionIndicatorSettings ExpansionIndicatorSettings
		{
			get { return _expansionIndicatorSettings; }
			set { _expansionIndicatorSettings = value; }
		}

		/// <summary>Asks the handlers whether the row may change its expansion: false if one cancels it.</summary>
		internal bool OnRowExpansionChanging(Row row)
		{
			var handler = this.RowExpansionChanging;

			if (handler == null)
				return true;

			var args = new CancellableRowExpansionChangedEventArgs { Row = row };
			handler(this, args);
			return !args.Cancel;
		}
	}
}
