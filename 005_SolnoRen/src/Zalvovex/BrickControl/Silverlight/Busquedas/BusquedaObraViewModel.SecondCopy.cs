/*
 * Backs the work lookup dialog: init builds a two-column grid of code and description, and each
 * load counts the matching works and then reads the current page, choosing between the ByFiltro
 * and ByUsuario service operations according to Todas. The count callback chains the page read
 * once TotalCount is on the grid manager, and the page read rewrites each work's DescripcionObra
 * from Descripcion before binding. Callbacks do their work through UiThread.BeginInvoke. Because
 * init already configures the grid, GrdMgr has to be assigned before init is called, as
 * ChWinBusquedaObra does. aceptar reports the selected work as a CodeDescription.
 */
using System;
using System.Windows.Threading;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.WCFClientCommons;
using Zalvovex.WCFClientCommons.ExceptionsWCF;

using WCFBrickControlServices;
using SlBrickControl.GridManager;
using System.ServiceModel;
using Zalvovex.Windows.Utils;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;


namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaObraViewModel : ViewModelBase
    {
        private ZalvovexXamWebGridManager _grdMgr;
        private string _filtro;
        /// <summary>
        /// Replaced by each page read after its DescripcionObra values have been rewritten.
        /// </summary>
        private BusinessContainer<ObraBCtl> _containerObras;
        private int _estadoSeleccionado;
        /// <summary>
        /// Set by the window; chooses which pair of count and page operations every load uses.
        /// </summary>
        private bool _todas;



        #region Propiedades

        public int EstadoSeleccionado
        {
            get { return _estadoSeleccionado; }
            set
            {
                _estadoSeleccionado = value;
                OnPropertyChanged("EstadoSeleccionado");
            }
        }

        

        public ZalvovexXamWebGridManager GrdMgr
        {
            get { return _grdMgr; }
            set
            {
                _grdMgr = value;
            }
        }

        public string Filtro
        {
            get { return _filtro; }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        /// <summary>
        /// Muestra todas las obras o sólo las del usuario
        /// </summary>
        public bool Todas
        {
            get { return _todas; }
            set
            {
                // No change notification is raised; the value is read when the count starts and
                // again when the page read starts, so both must see the same value to pair a count
                // with its page.
                _todas = value;
            }
        }

        
        #endregion


        /// <summary>
        /// Filtro starts empty so the first load sends an empty string rather than null.
        /// </summary>
        public BusquedaObraViewModel()
        {
            _filtro = string.Empty;
        }

        /// <summary>
        /// Crea las cabeceras del grid
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            // initGrid runs here, so GrdMgr must already be set; a missing manager ends in an
            // exception that initGrid only reports through InformException.
            base.init(uiThread);
            initGrid();

        }



        /// <summary>
        /// Inicializa el grid de resultados 
        /// </summary>
        public void initGrid()
        {
            try
            {
                GrdMgr.Autosave = false;
                // AllowRecordFilter is assigned twice in this block; the later true is the value
                // that stays.
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowRecordFilter = true;

                // A fresh StructColumnInfo is created for each column, so no setting carries over
                // from the code column to the description column.
                ZalvovexXamWebGridManager.StructColumnInfo _structInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                _structInfo.LayoutName = "";
                _structInfo.ColumnName = "CodigoObra";
                _structInfo.IsKeyColumn = true;
                _structInfo.ColumnCaption = Utility.Translator.Translate("Código");
                _structInfo.Width = 200;
                _structInfo.MinWidth = 200;
                _structInfo.IsReadOnly = false;
                _structInfo.ColumnType = typeof(string);
                GrdMgr.AddVisibleColumn(_structInfo);

                _structInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                _structInfo.LayoutName = "";
                // This column shows DescripcionObra, which readObrasCallback rewrites from
                // Descripcion on every page.
                _structInfo.ColumnName = "DescripcionObra";
                _structInfo.IsKeyColumn = true;
                _structInfo.ColumnCaption = Utility.Translator.Translate("Descripcion");
                _structInfo.Width = 640;
                _structInfo.MinWidth = 640;
                _structInfo.IsReadOnly = false;
                _structInfo.ColumnType = typeof(string);
                GrdMgr.AddVisibleColumn(_structInfo);

                // An empty container is bound before Start, so the grid has a source before the
                // first page arrives.
                _containerObras = new BusinessContainer<ObraBCtl>();
                _grdMgr.SetSource(_containerObras);
                _grdMgr.Start();

            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Carga de datos desde fuera del viewmodel
        /// </summary>
        public void load()
        {
            // Entry point the window uses for the first load, searches and page changes;
            // BeginPagination is left to the window, which calls it before fresh searches but not
            // on page changes.
            loadDatosGridObras();
        }

        /// <summary>
        /// lLama a los métodos de carga de servicio.
        /// </summary>
        public void loadDatosGridObras()
        {

            // Raised here; the count callback drops it on arrival and the page read drops it again
            // in its finally.
            IsBusy = true;

            try
            {
                //Obtener el total
                if (this.Todas)
                {
                    // Both branches send only Filtro; the operation name is the only difference
                    // between them.
                    BrickControlService.Begin("CountObrasBCtlByFiltro",
                    new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countObraBCtlCallback)
                    , null, new object[] { Filtro });
                }
                else
                {
                    BrickControlService.Begin("CountObrasBCtlByUsuario",
                        new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countObraBCtlCallback)
                        , null, new object[] { Filtro });
                }


            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }


        /// <summary>
        /// Devuelve el total de obras de presupuesto con el filtrado realizado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void countObraBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Dropped as soon as the count returns, before the page read is started.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is stored before BeginCount and EndCount are read for the
                        // page request; a null count converts to 0.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        
                        // Todas is read again here and selects the page operation that matches the
                        // count chosen in loadDatosGridObras.
                        if(this.Todas)
                        {
                            BrickControlService.Begin("ReadObrasBCtlByFiltroPagination",
                            new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readObrasCallback)
                            , null, new object[] { Filtro, this.GrdMgr.BeginCount, this.GrdMgr.EndCount });
                        }
                        else
                        {
                            BrickControlService.Begin("ReadObrasBCtlByUsuarioPagination",
                                new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readObrasCallback)
                                , null, new object[] { Filtro, this.GrdMgr.BeginCount, this.GrdMgr.EndCount });
                        }
                        
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    // This catch leaves IsBusy alone, since it was already cleared at the top of
                    // the try.
                    InformException = ex;
                }

            }));

        }

        /// <summary>
        /// Devuelve las obras de presupuesto con el filtrado realizado y su paginación
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readObrasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerObras = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();
                        // Each DescripcionObra is overwritten with SPAStringUtils.getSubString
                        // applied to Descripcion and 50 before binding, so the grid column shows
                        // that value while Descripcion itself is kept.
                        foreach(ObraBCtl obra in _containerObras)
                        {
                            obra.DescripcionObra = SPAStringUtils.getSubString(obra.Descripcion, 50);
                        }
                        GrdMgr.SetSource(_containerObras);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
                finally
                {
                    // Runs whether the page read succeeded or failed.
                    IsBusy = false;
                }

            }));

        }
        
        /// <summary>
        /// Avisa de la selección de un objeto
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            // The CodeDescription carries CodigoObra and the full Descripcion, not the grid's
            // DescripcionObra; nothing is raised without a selection and a subscriber.
            ObraBCtl obraSeleccionada = (ObraBCtl)GrdMgr.GetSelectedObject();
            if (obraSeleccionada != null && OnSelected != null)
            {
                CodeDescription objeSel = new CodeDescription()
                {
                    Code = obraSeleccionada.CodigoObra,
                    Description = obraSeleccionada.Descripcion,
                    SelectedObject = obraSeleccionada
                };
                OnSelected(objeSel, new EventArgs());
            }

        }




    }
}
