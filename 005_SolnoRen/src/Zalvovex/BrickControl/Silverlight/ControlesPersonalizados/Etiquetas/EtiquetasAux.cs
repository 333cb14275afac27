using System.Windows.Controls;
using System.Windows;
using Zalvovex.BrickControl.Silverlight.Estilos;


namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas
{
    /// <summary>
    /// Clase Auxiliar que contiene los métodos necesarios para que
    /// se rellene correctamente la etiqueta que se usa en el formulario
    /// de edición de clientes, obras y proveedores.
    /// </summary>
    public class EtiquetasAux
    {
        /// <summary>
        /// Método que traduce del idioma español al correspondiente, para cada uno de los componentes de la etiqueta.
        /// </summary>
        /// <param name="dep">Elemento que engloba todo el control</param>
        public static void regionalizar(UIElement dep)
        {
            // Expects dep to be a Grid whose first child is the multiple-content control. A
            // non-Grid dep throws a NullReferenceException, and a first child of another type
            // passes null.
            Estilizar.recorrerControles(
                    ((dep as Grid).Children[0] as Zalvovex.BrickControl.Presentation.Controls.ZalvovexMultipleContentControl));
        }
    }
}
