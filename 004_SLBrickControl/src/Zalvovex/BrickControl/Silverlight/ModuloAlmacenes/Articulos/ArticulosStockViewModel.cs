/*
 * Shows an article's stock per warehouse in one grid with summaries enabled. The view assigns
 * GrdMgr and calls initGridArticuloStock. loadArticuloStock then asks the service for the
 * article's stock as of today for the current user's code. The callback, run on the UI thread,
 * binds the returned ArticuloStockInfo container. IsBusy works as a guard: while a request is
 * outstanding, further loads are ignored. setTipoImagen maps a warehouse type code onto the image
 * path that the Tipo column shows.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.Seguridad;
using System;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public class ArticulosStockViewModel : ViewModelBase
    {
        private Uri imageUri;

        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

        private string header;

        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        public long IdArticulo { get; set; }

        private Zalvovex.BrickControl.Presentation.GridManager.GridManager grdMgr;

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            set { grdMgr = value; }
            get { return grdMgr; }
        }

        private const string ART_ALMACEN = "DescrAlmacen";
        private const string ART_TIPOALMACEN = "TipoAlmacenImagen";
        public const string ART_STOCK = "CantidadEnStock";
        private const string ART_EMPRESA = "DescrEmpresa";

        private BusinessContainer<ArticuloStockInfo> articuloStockInfoContainer;

        public ArticulosStockViewModel()
        {
            // The backing fields are assigned directly, so no property-change notification is
            // raised for Header or ImageUri at construction.
            header = Utility.Translator.Translate("Stock");
            imageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// Unlike the other article grids, this one does not clear columns first. It enables
        /// summaries and disables record filtering.
        /// </summary>
        public void initGridArticuloStock()
        {
            grdMgr.UseAddRowFeature = false;
            grdMgr.Autosave = false;
            grdMgr.AllowRecordFilter = false;
            grdMgr.AllowSumary = true;
            grdMgr.AllowSorting = true;
            grdMgr.AllowGroupBy = true;
            grdMgr.AllowDelete = false;

            grdMgr.addColumn(ART_ALMACEN, string.Empty, string.Empty, Utility.Translator.Translate("Almacén"), false, true, 200, 200);
            grdMgr.addImageColumn(ART_TIPOALMACEN, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), 60);
            grdMgr.addDecimalColumn(ART_STOCK, string.Empty, string.Empty, Utility.Translator.Translate("Stock"), false, true, true, 10, 2, 150);
            grdMgr.addColumn(ART_EMPRESA, string.Empty, string.Empty, Utility.Translator.Translate("Empresa"), false, true, 200, 200);

            grdMgr.Start();
        }

        public void loadArticuloStock(long idArticulo)
        {
            try
            {
                // A call made while IsBusy is true is dropped entirely, so IdArticulo keeps the
                // earlier article's value.
                if (!IsBusy)
                {
                    IsBusy = true;
                    this.IdArticulo = idArticulo;
                    // The date is today's local date with its ticks relabelled as UTC and no
                    // conversion applied. For example, a local date at 00:00 becomes the same
                    // 00:00 marked Utc. The current user must be a Usuario, because its Codigo is
                    // sent.
                    BrickControlService.Begin("GetStockArticuloPorAlmacen", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(getStockArticuloPorAlmacenCallback), null, idArticulo, new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc), false, false, ((Usuario)UserInfo.CurrentUser).Codigo);
                }
            }
            catch (Exception exc)
            {
                // Only failures that happen while starting the request land here; IsBusy is reset
                // so a later call can try again.
                IsBusy = false;
                InformException = exc;
            }
        }

        private void getStockArticuloPorAlmacenCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // Cleared before anything else, so the guard in loadArticuloStock reopens whatever
                // the outcome.
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<ArticuloStockInfo> result = clientEventArgs.LoadResult<BusinessReadResult<ArticuloStockInfo>>();

                        if (result.IsSuccess)
                        {
                            // Each successful read replaces the stored container and rebinds the
                            // grid to it.
                            articuloStockInfoContainer = result.Objects;
                            grdMgr.SetSource(typeof(ArticuloStockInfo), articuloStockInfoContainer);
                            grdMgr.Refresh();
                        }
                        else
                        {
                            // On an unsuccessful read, the grid keeps showing its previous rows.
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exc)
                {
                    InformException = exc;
                }
            });
        }

        /// <summary>
        /// Only the codes "PRO", "EMP" and "DEL" set an image. Any other code, or null, leaves
        /// TipoAlmacenImagen as it was, and a null record is ignored.
        /// </summary>
        public void setTipoImagen(ArticuloStockInfo articuloStockInfo)
        {
            if (articuloStockInfo != null)
            {
                switch (articuloStockInfo.TipoAlmacen)
                {
                    case "PRO":
                        articuloStockInfo.TipoAlmacenImagen = "/SolnoRen;component/Imagenes/Projects/Projects.png";
                        break;
                    case "EMP":
                        articuloStockInfo.TipoAlmacenImagen = "/SolnoRen;component/Imagenes/Entidades/Companies.png";
                        break;
                    case "DEL":
                        articuloStockInfo.TipoAlmacenImagen = "/SolnoRen;component/Imagenes/Almacenes/Branches.png";
                        break;
                }
            }
        }
    }
}
