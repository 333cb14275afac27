/*
 * Carries the options of one export request as a plain property bag with no logic. It holds the
 * output stream, the file format and type, and the project and budget identifiers. It has one flag
 * for each budget level to include, flags for long descriptions, measurement lines, Excel formulas
 * and external data, and the report type and the cost-or-sale choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.IO;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class ExportarEventArgs : System.EventArgs
    {      
        /// <summary>
        /// Only holds the reference; nothing in this class opens or disposes the stream.
        /// </summary>
        public FileStream FileStream { get; set; }
        public FormatoArchivo Formato { get; set; }
        public TipoArchivo Tipo { get; set; }
        public string IdProyecto { get; set; }
        public string IdPresupuesto { get; set; }
        public bool Capitulos { get; set; }
        public bool UnidadesObra { get; set; }
        public bool Subdescompuestos { get; set; }
        public bool Unitarios { get; set; }
        public bool DescripcionesLargasUnidadesObra { get; set; }
        public bool DescripcionesLargasSubdescompuestos { get; set; }
        public bool DescripcionesLargasUnitarios { get; set; }
        public bool LineasMedicion { get; set; }
        public TipoInforme TipoInforme { get; set; }
        public CostoOVenta CostoOVenta { get; set; }
        public bool FormulasExcel { get; set; }
        public bool DatosExternos { get; set; }
    }
}
