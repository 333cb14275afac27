// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// A control that tells a property persistence framework which of its properties to skip, which to load first,
	/// and when loading is over.
	/// </summary>
	public interface IProvidePropertyPersistenceSettings
	{
		/// <summary>The names of the properties not to save or load.</summary>
		List<string> PropertiesToIgnore { get; }

		/// <summary>The names of the properties to load before the others.</summary>
		List<string> PriorityProperties { get; }

		/// <summary>Called when the saved properties have been loaded.</summary>
		void FinishedLoadingPersistence();
	}
}
