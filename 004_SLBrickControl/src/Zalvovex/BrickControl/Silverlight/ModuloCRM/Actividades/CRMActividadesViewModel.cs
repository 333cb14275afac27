/*
 * Holds one header string for the activities view. Every assignment, even of an unchanged value,
 * stores it and raises OnPropertyChanged with the property name so bound controls refresh. The
 * constructor does no setup.
 */
using Zalvovex.BrickControl.ViewModel;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{   
    public class CRMActividadesViewModel : ViewModelBase
    {
        #region Propiedades Publicas

        string actividadesHeader;
        public string ActividadesHeader
        {
            get { return actividadesHeader; }
            set
            {
                actividadesHeader = value;
                OnPropertyChanged("ActividadesHeader");
            }
        }        


        #endregion Propiedades Publicas

        #region Constructor de la CLASE

        public CRMActividadesViewModel()
        {           
        }

        #endregion Constructor de la CLASE

    }
}
