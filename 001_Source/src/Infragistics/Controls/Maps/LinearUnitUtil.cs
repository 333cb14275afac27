/*
 * Maps each LinearUnitType to a shared UltraUnit built once in the static constructor, and exposes
 * that unit's name, abbreviation, size and display subdivisions as extension methods on the enum.
 * Every accessor goes through GetUnit, so a new unit only needs a new entry in the table. Sizes
 * are relative to the metre, whose entry is 1.0; a kilometre is 1000.0 and an inch 0.0254.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
	public static class LinearUnitUtil
	{
		/// <summary>
		/// The switch holds only a default case, so every value is looked up in the table; a value
		/// with no entry makes the dictionary indexer throw KeyNotFoundException.
		/// </summary>
		public static UltraUnit GetUnit(this LinearUnitType unit)
		{
			switch (unit)
			{
				default:
					return units[unit];
			}
		}

		public static string GetName(this LinearUnitType unit)
		{
			switch (unit)
			{
				default:
					return GetUnit(unit).Name;

            }
		}

		public static string GetAbbreviation(this LinearUnitType unit)
		{
			switch (unit)
			{
				default:
					return GetUnit(unit).Abbreviation;

            }
		}
		public static double GetSize(this LinearUnitType unit)
		{
			switch (unit)
			{
				default:
					return GetUnit(unit).Size;

            }
		}

        public static int[] GetDisplaySubdivisions(this LinearUnitType unit)
        {
            switch (unit)
            {
                default:
                    return GetUnit(unit).DisplaySubdivisions;
            }
        }

        /// <summary>
        /// Filled once by the static constructor and only read afterwards, so repeated calls for
        /// the same type return the same UltraUnit instance.
        /// </summary>
        static Dictionary<LinearUnitType, UltraUnit> units = new Dictionary<LinearUnitType, UltraUnit>();

        static LinearUnitUtil()
        {
            units [LinearUnitType.CM] = new UltraUnit("centimeter", "cm", 0.01, new int[]{ 2, 5, 10});

            units [LinearUnitType.DM] = new UltraUnit("decimeter", "dm", 0.1, new int[]{ 2, 5, 10});

            units [LinearUnitType.M] = new UltraUnit("metre", "m", 1.0, new int[]{ 2, 5, 10});

            units [LinearUnitType.DAM] = new UltraUnit("decameter", "dam", 10.0, new int[]{ 2, 5, 10});

            units [LinearUnitType.HM] = new UltraUnit("hectometer", "hm", 100, new int[]{ 2, 5, 10});

            units [LinearUnitType.KM] = new UltraUnit("kilometer", "km", 1000.0, new int[]{ 2, 5, 10});

            units [LinearUnitType.IN] = new UltraUnit("inch", "in", 0.0254, new int[]{ 2, 4, 8});

            units [LinearUnitType.FT] = new UltraUnit("foot", "ft", 0.3048, new int[]{ 2, 6, 12});

            // Shares the "ft" abbreviation with FT, so the abbreviation alone cannot tell the two
            // feet apart; only the name and the slightly larger size differ.
            units [LinearUnitType.USFT] = new UltraUnit("US survey foot", "ft", 0.3048006096012192, new int[]{ 2, 6, 12});

            units [LinearUnitType.YD] = new UltraUnit("yard", "yd", 0.9144, new int[]{ 3});

            units [LinearUnitType.FU] = new UltraUnit("furlong", "fu", 201.168, new int[]{ 3});

            units [LinearUnitType.MI] = new UltraUnit("mile", "mi", 1609.344, new int[]{ 2, 4, 8});

            units [LinearUnitType.NMI] = new UltraUnit("nautical mile", "nmi", 1852, new int[]{ 2, 4, 8});
        }
    }
}
