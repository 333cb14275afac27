/*
 * Carries an open FileStream and the chosen FormatoArchivo for an export event.
 */
using System;
using System.IO;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class ExportarEventArgs : EventArgs
    {
        public FileStream FileStream { get; set; }
        public FormatoArchivo Formato { get; set; }
    }
}
