// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>A property of the data items: its name and type.</summary>
	public class DataField
	{
		public DataField(string name, Type fieldType)
		{
			this.Name = name;
			this.FieldType = fieldType;
		}

		public string Name { get; private set; }

		public Type FieldType { get; private set; }

		/// <summary>The format the values of the field are shown with (null: none).</summary>
		public string FormatString { get; set; }
	}
}
