/*
 * Holds one bindable header text for the stock-items screen. It starts empty and raises a change
 * notification under the property's name on every set, even when the value is unchanged.
 */
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Almacenes;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public class ArticulosViewModel : ViewModelBase
    {
        #region Propiedades

        // Headers
        private string articulosHeader;
        public string ArticulosHeader
        {
            get { return articulosHeader; }
            set
            {
                articulosHeader = value;
                OnPropertyChanged("ArticulosHeader");
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ArticulosViewModel()
        {
            articulosHeader = string.Empty;
        }
    }
}
