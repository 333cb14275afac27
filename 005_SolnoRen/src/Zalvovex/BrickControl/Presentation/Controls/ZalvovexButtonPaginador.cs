using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Botones del paginador del GridManager: primera, anterior, número de página, siguiente y última.
    /// </summary>
    public class ZalvovexButtonPaginadorAtrasDoble : Button
    {
        public ZalvovexButtonPaginadorAtrasDoble() { Content = "<<"; }
    }

    public class ZalvovexButtonPaginadorAtras : Button
    {
        public ZalvovexButtonPaginadorAtras() { Content = "<"; }
    }

    public class ZalvovexButtonPaginadorNum : Button
    {
    }

    public class ZalvovexButtonPaginadorSig : Button
    {
        public ZalvovexButtonPaginadorSig() { Content = ">"; }
    }

    public class ZalvovexButtonPaginadorSigDoble : Button
    {
        public ZalvovexButtonPaginadorSigDoble() { Content = ">>"; }
    }
}
