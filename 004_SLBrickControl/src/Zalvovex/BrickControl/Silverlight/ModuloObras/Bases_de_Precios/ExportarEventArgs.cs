using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Ink;
using Telerik.Windows.Controls;
using System.IO;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    /// <summary>
    /// Clase para establecer los argumentos necesarios para pasar de la pantalla de exportar a nivel superior
    /// </summary>
    public class ExportarEventArgs : EventArgs
    {
        public FileStream FileStream { get; set; }
        /// <summary>
        /// Format chosen in UcExportar's combo box; the click handler copies vm.Formato.Key here.
        /// </summary>
        public FormatoArchivo Formato { get; set; }
    }
}
