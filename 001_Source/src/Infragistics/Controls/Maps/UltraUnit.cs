namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Represents a measurement unit and its name, abbreviation, and default subdivisions.
	/// </summary>
	public class UltraUnit
	{
		/// <summary>
		/// size is in meters, so a kilometer unit would have 1000. The subdivisions array is kept
		/// by reference, not copied.
		/// </summary>
		internal UltraUnit(string name, string abbreviation, double size, int[] displaySubdivisions)
		{
			this.Name = name;
			this.Abbreviation = abbreviation;
			this.Size = size;
			this.DisplaySubdivisions = displaySubdivisions;
		}

		/// <summary>
		/// Gets the name of the unit.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the abbreviation of the unit.
		/// </summary>
		public string Abbreviation { get; private set; }

		/// <summary>
		/// Gets the size of the unit, in meters.
		/// </summary>
		public double Size { get; private set; }

		/// <summary>
		/// Gets the default subdivisions for the unit.
		/// </summary>
		public int[] DisplaySubdivisions { get; private set; }
	}
}
