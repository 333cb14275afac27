/*
 * Carries the report parameters chosen in the cost-analysis dialog, the selected obras, the date
 * range and the chapter-detail flag, all set by the single constructor and exposed through plain
 * get/set properties.
 */
using System;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public class ResultadoAnalisisDeCosto
    {
        /// <summary>
        /// These defaults never survive construction, because the only constructor assigns both
        /// dates.
        /// </summary>
        private DateTime _fechaDesde = DateTime.Now;
        private DateTime _fechaHasta = DateTime.Now;

        private BusinessContainer<ObraBCtl> _bcProyestos;
        public BusinessContainer<ObraBCtl> BcProyestos {
            get { return this._bcProyestos; }
            set {
                this._bcProyestos = value;
            }
        }
        public DateTime DtpFechaHastaText
        {
            get { return _fechaHasta; }
            set { _fechaHasta = value; }
        }
        public DateTime DtpFechaDesdeText
        {
            get { return _fechaDesde; }
            set { _fechaDesde = value; }
        }

        bool _capituloDetalleIsChecked;
        public bool CapituloDetalleIsChecked { get { return _capituloDetalleIsChecked; } set { _capituloDetalleIsChecked = value; } }

        /// <summary>
        /// Stores the arguments as given without validation; aceptar passes the view model's
        /// BcProyestos, dates and flag here.
        /// </summary>
        public ResultadoAnalisisDeCosto(BusinessContainer<ObraBCtl> bcProyestos, DateTime fechaDesde, DateTime fechaHasta, bool capituloDetalleIsChecked)
        {
            this._bcProyestos = bcProyestos;
            this._fechaDesde = fechaDesde;
            this._fechaHasta = fechaHasta;
            this._capituloDetalleIsChecked = capituloDetalleIsChecked;
        }
    }
}
