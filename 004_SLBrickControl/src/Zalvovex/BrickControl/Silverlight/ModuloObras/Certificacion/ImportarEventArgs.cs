/*
 * Carries a file path and the chosen FormatoArchivo for an import event.
 */
using System;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class ImportarEventArgs : EventArgs
    {
        public string Path { get; set; }
        public FormatoArchivo Formato { get; set; }
    }
}
