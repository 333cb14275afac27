// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics
{
	/// <summary>Reads and writes one field (property) of data items.</summary>
	public interface IFieldValueAccessor
	{
		/// <summary>The name of the field.</summary>
		string Name { get; }

		/// <summary>The type of the field's values.</summary>
		Type FieldType { get; }

		bool IsReadOnly { get; }

		object GetValue(object dataItem);

		void SetValue(object dataItem, object value);
	}
}
