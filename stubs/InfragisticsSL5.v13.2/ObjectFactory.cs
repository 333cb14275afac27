// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics.Collections
{
	/// <summary>Creates objects with the parameterless constructor of <typeparamref name="T"/>.</summary>
	public class ObjectFactory<T> : IObjectFactory<T> where T : new()
	{
		public Type Type
		{
			get { return typeof(T); }
		}

		public T Create()
		{
			return new T();
		}
	}
}
