/*
 * Holds four header strings for a workers screen, each raising a property-change notification when
 * set so bound headers update. No data loading happens here, and the constructor sets nothing, so
 * every header starts as null until a caller assigns it.
 */
using System.Windows;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using System.Windows.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class TrabajadoresViewModel : ViewModelBase
    {
        #region MEMBERS
        /// <summary>
        /// Backing fields for the header properties, written only through their setters so that
        /// each change raises its notification.
        /// </summary>
        private string trabajadoresHeader;
        private string tilePane2Header;
        private string tilePane3Header;
        private string tilePane4Header;
        #endregion MEMBERS

        #region PROPERTIES

        /// <summary>
        /// The setter always raises the notification, even when the same text is assigned again.
        /// </summary>
        public string TrabajadoresHeader
        {
            get
            {
                return trabajadoresHeader;
            }
            set
            {
                trabajadoresHeader = value;
                OnPropertyChanged("TrabajadoresHeader");
            }
        }

        public string TilePane2Header
        {
            get
            {
                return tilePane2Header;
            }
            set
            {
                tilePane2Header = value;
                OnPropertyChanged("TilePane2Header");
            }
        }

        public string TilePane3Header
        {
            get
            {
                return tilePane3Header;
            }
            set
            {
                tilePane3Header = value;
                OnPropertyChanged("TilePane3Header");

            }
        }

        public string TilePane4Header
        {
            get
            {
                return tilePane4Header;
            }
            set
            {
                tilePane4Header = value;
                OnPropertyChanged("TilePane4Header");

            }
        }


        #endregion PROPERTIES

        #region CONSTRUCTORS

        /// <summary>
        ///Método constructor de TrabajadoresViewModel
        /// </summary>
        public TrabajadoresViewModel()
        {
        }
        #endregion CONSTRUCTORS
    }
}
