// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics.Collections
{
	/// <summary>Creates objects of a type.</summary>
	public interface IObjectFactory<T>
	{
		Type Type { get; }

		T Create();
	}
}
