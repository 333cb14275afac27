/*
 * Carries an import request: source path, file format, digit counts for quantities and amounts,
 * and a cost flag.
 */
using System;
using System.Windows;


namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public class ImportarEventArgs : System.EventArgs
    {
        public string Path { get; set; }
        public FormatoArchivo Formato { get; set; }
        public int DigitosCantidad { get; set; }
        public int DigitosImporte {get; set;}
        public bool IsCosto { get; set; }
    }
}
