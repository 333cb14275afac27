/*
 * Carries the settings of an export request to its handler. They are the open output FileStream,
 * the file format and type, and the ids of the price database, project and budget. Flags choose
 * which element levels, long descriptions and measurement lines go in. The rest set CostoOVenta,
 * the report type, Excel formulas and external data.
 */
using System;
using System.Windows;
using System.IO;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public class ExportarEventArgs : System.EventArgs
    {
        public FileStream FileStream { get; set; }
        public FormatoArchivo Formato { get; set; }
        public TipoArchivo Tipo { get; set; }
        public String IdBaseDatosPrecios { get; set; }
        public String IdProyecto {get; set;}
        public String IdPresupuesto {get; set;}
        public Boolean Capitulos {get; set;}
        public Boolean UnidadesObra {get; set;}
        public Boolean Subdescompuestos { get; set; }
        public Boolean Unitarios {get; set;}
        public Boolean DescripcionesLargasUnidadesObra {get; set; }
        public Boolean DescripcionesLargasSubdescompuestos { get; set; }
        public Boolean DescripcionesLargasUnitarios {get; set; }
        public Boolean LineasMedicion{get; set; }
        public CostoOVenta CostoOVenta { get; set; }
        public TipoInforme TipoInforme { get; set; }
        public Boolean FormulasExcel { get; set; }
        public Boolean DatosExternos { get; set; }
    }
}
