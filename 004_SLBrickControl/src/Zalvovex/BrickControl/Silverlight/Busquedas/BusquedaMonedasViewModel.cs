/*
 * Backs a currency search dialog: it holds the filter text, sets up a two-column read-only grid
 * through the grid manager, and fills the grid from the ReadMoneda service. GrdMgr must be
 * assigned before init. init builds the columns on an empty container and then requests data, and
 * readCallback swaps in the reply and refreshes the grid. Accepting publishes the selected row
 * through the mediator and then resets, so the next opening starts with an empty filter and an
 * empty grid.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using System.ComponentModel;
using Zalvovex.Windows.Utils;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Interactions;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaMonedasViewModel : ViewModelBase
    {
        #region Constructors
        public BusquedaMonedasViewModel()
        {

            // An empty filter and an empty container let initGrid bind the grid before any service
            // reply exists.
            _filtro = string.Empty;

            _container = new BusinessContainer<Moneda>();

        }

        ~BusquedaMonedasViewModel()
        {
        }
        #endregion Constructors

        #region Constantes
        private const string COL_CODIGO = "Codigo";
        private const string COL_DESCRIPCION = "Descripcion";
        #endregion Constantes

        #region Atributos

        private ZalvovexXamWebGridManager _grdMgr;
        private string _filtro;
        private Moneda _selected;
        private BusinessContainer<Moneda> _container;
        private string _id = string.Empty;

        #endregion Atributos

        #region Propiedades

        //Identificador del usuario control de entrada del usuario control
        public String Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public ZalvovexXamWebGridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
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
        public Moneda SelectedMonedas
        {
            get { return _selected; }
            set
            {
                _selected = value;
                OnPropertyChanged("SelectedMonedas");
            }
        }


        #endregion Propiedades

        #region Metodos

        /// <summary>
        /// Columns are set up before the data request, so readCallback only has to swap the source
        /// and refresh.
        /// </summary>
        public void init()
        {
            this.initGrid();
            this.loadDatosGrid();
        }

        private void initGrid()
        {
            try
            {
                // Sorting is the only grid feature left on; autosave, record filtering, grouping,
                // paging and the add row are off, to match the read-only columns below.
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;

                // show calls init on every opening, and clearing first stops the two columns from
                // being added again each time.
                GrdMgr.ClearColumns();
                ZalvovexXamWebGridManager.StructColumnInfo columnInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                columnInfo.LayoutName = "";

                columnInfo.ColumnName = COL_CODIGO;
                columnInfo.ColumnCaption = Utility.Translator.Translate("Código");
                columnInfo.IsKeyColumn = true;
                columnInfo.Width = 75;
                columnInfo.ReadOnly = true;

                _grdMgr.AddVisibleColumn(columnInfo);


                columnInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                columnInfo.LayoutName = "";
                columnInfo.ColumnName = COL_DESCRIPCION;
                columnInfo.ColumnCaption = Utility.Translator.Translate("Descripción");
                columnInfo.ReadOnly = true;
                columnInfo.Width = 150;

                columnInfo.ReadOnly = true;
                _grdMgr.AddVisibleColumn(columnInfo);

                _grdMgr.SetSource(_container);
                _grdMgr.Start();
                    
            }
            catch (Exception ex)
            {
                // A failure here is only written to the console, and init still goes on to request
                // data.
                System.Console.WriteLine(ex.StackTrace);
            }

        }


        private void loadDatosGrid()
        {
            // Sends Filtro and -1 to the ReadMoneda operation; the rows reach the grid only
            // through readCallback, not through this method.
            BrickControlService.Begin("ReadMoneda", readCallback, null, new Object[] { Filtro, -1});
        }

        private void readCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service reports a failure by placing an Exception in ReturnValue; that case is
            // logged and rethrown, otherwise the result replaces the current container.
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                _container = clientEventArgs.LoadResult<BusinessContainer<Moneda>>();

                GrdMgr.SetSource(_container);
                GrdMgr.AvoidEditingKeys = true;
                GrdMgr.Refresh();
            }
            else
            {
                var ex = (Exception)clientEventArgs.ReturnValue;

                System.Console.WriteLine("Fault en CallBack de readCallback: " + ex.Message);
                throw ex;
            }
        }

        public void buscar()
        {
            loadDatosGrid();
        }

        public void aceptar()
        {
            // The row comes from the grid's selection, not from SelectedMonedas. With no row
            // selected, nothing is published, but cancelar still resets the dialog.
            Moneda selected = (Moneda)GrdMgr.GetSelectedObject();
            if (selected != null)
            {
                MediatorViewModel.Instance.NotifyColleagues("BusquedaMoneda", selected);
            }
            cancelar();
        }

        public void cancelar()
        {
            // Clearing the filter and binding a new empty container leaves the grid blank until a
            // search or init loads data again.
            this.Filtro = string.Empty;
            _container = new BusinessContainer<Moneda>();
            GrdMgr.SetSource(_container);
            GrdMgr.Start();
        }

        #endregion Metodos

    }
}
