using System;
using System.Globalization;

namespace Zalvovex.Renrerix.Utils
{
    /// <summary>
    /// Fechas nulas: la fecha nula de GeneXus (Constants.FECHA_NULA_GENEXUS, 01/01/0001) es la mínima de .NET.
    /// </summary>
    public static class DateUtil
    {
        public static readonly DateTime NullValueGenexus = DateTime.ParseExact(Constants.FECHA_NULA_GENEXUS, "dd/MM/yyyy", CultureInfo.InvariantCulture);

        public static readonly DateTime MinValue = DateTime.MinValue;

        /// <summary>
        /// Hora nula (para los campos que solo guardan la hora).
        /// </summary>
        public static readonly TimeSpan TimeMinValue = TimeSpan.Zero;

        public static bool IsNulo(DateTime fecha)
        {
            return fecha.Date == NullValueGenexus;
        }
    }
}
