using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Shapes;
using Telerik.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    /// <summary>
    /// Clase para establecer los argumentos necesarios para pasar de la pantalla de importar a nivel superior
    /// </summary>
    public class ImportarEventArgs : EventArgs
    {
        /// <summary>
        /// Upload directory name (user name plus random digits) taken from DirectorioDinamico, not
        /// a file path.
        /// </summary>
        public string Path { get; set; }
        public FormatoArchivo Formato { get; set; }
        /// <summary>
        /// Whether the imported base holds cost or sale prices, read from the second combo box.
        /// </summary>
        public PrecioCostoOVenta CostoOVentaBBDD { get; set; }
    }
}
