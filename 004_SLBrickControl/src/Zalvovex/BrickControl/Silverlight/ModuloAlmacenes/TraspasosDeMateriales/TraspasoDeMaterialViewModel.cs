/*
 * Holds the header text of the material-transfer screen and raises a change notification each time
 * it is set.
 */
#region Namespaces

using Zalvovex.BrickControl.ViewModel;

#endregion Namespaces

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public class TraspasoDeMaterialViewModel : ViewModelBase
    {
        #region Propiedades

        private string traspasosHeader;
        public string TraspasosHeader
        {
            get { return traspasosHeader; }
            set { traspasosHeader = value; OnPropertyChanged("TraspasosHeader"); }
        }

        #endregion Propiedades

        #region Constructores

        /// <summary>
        /// The constructor leaves TraspasosHeader null until a caller assigns it.
        /// </summary>
        public TraspasoDeMaterialViewModel()
            : base()
        {

        }
        #endregion Constructores
    }
}
