/*
 * Carries the settings of one import request with no logic of its own: the digit counts for
 * quantities and amounts, whether prices are read as cost, the source path, the file format and a
 * flag for the newer BC3 variant.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Telerik.Windows.Controls;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.IO;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class ImportarEventArgs : System.EventArgs
    {
        public int DigitosCantidad { set; get; }
        public int DigitosImporte { set; get; }
        public bool IsCosto { set; get; }
        public string Path{ get; set; }
        public FormatoArchivo Formato { get; set; }
        public bool IsBC3_New { get; set; }
    }
}
