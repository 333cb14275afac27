/*
 * Backs a grid of budget types together with two selections, one for cost control and one for
 * certification. Both selections are offered from two lists that hold the same rows. load reads
 * every type in one call with no paging or filter. Its callback binds the grid and rebuilds both
 * lists through CargarCombos, which preselects the rows flagged ControlCosto and Certificacion.
 * Save sends the whole container plus the codes of both selections, and its callback rebinds the
 * returned rows, rebuilds the lists and raises ConfirmDone. AgregarRegistroCombo and
 * ActualizarRegistroCombo keep the lists in step with rows added or deleted in the grid before
 * saving. Failures set MsgException to a translated message instead of opening a message box.
 */
using System;
using System.ServiceModel;
using System.Windows.Controls;

using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras
{
    public class TipoPresupuestoViewModel : ViewModelBase
    {
        #region Atributos

        private GridManager gridManager;
        private String _textBoxSearchText;
        /// <summary>
        /// These lists are replaced rather than cleared. OnPropertyChanged is raised afterwards so
        /// bindings read the new instances through the read-only getters.
        /// </summary>
        private BusinessContainer<TipoPresupuesto> _ItemsPresupuestoCosto;
        private BusinessContainer<TipoPresupuesto> _ItemsPresupuestoCertificacion;
        /// <summary>
        /// Their Codigo values are what Save sends. A null selection is sent as "0".
        /// </summary>
        private TipoPresupuesto _SelectionPresupuestoCosto;
        private TipoPresupuesto _SelectionPresupuestoCertificacion;
        #endregion

        #region Propiedades de Columnas
        // Constantes de columna.
        private const String COL_CODIGO = "Codigo";
        private const String COL_DESCRIPCION = "Descripcion";
        private const String COL_PORDEFECTO = "PorDefecto";
        #endregion

        #region Propiedades Públicas

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        /// <summary>
        /// Raised only after a successful save, with null sender and null args.
        /// </summary>
        public event EventHandler ConfirmDone;

        public Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto TipoPresupuestoSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                {
                    return (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto)GrdMgr.GetSelectedObject();
                }
                else
                {
                    return null;
                }
            }
        }

        public String TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                this.OnPropertyChanged("TextBoxSearchText");
            }
        }
        public BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto> ItemsPresupuestoCosto
        {
            get { return _ItemsPresupuestoCosto; }            
        }
        public BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto> ItemsPresupuestoCertificacion
        {
            get { return _ItemsPresupuestoCertificacion; }
        }
        public Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto SelectionPresupuestoCosto
        {
            get { return _SelectionPresupuestoCosto; }
            set { 
                _SelectionPresupuestoCosto = value;
                this.OnPropertyChanged("SelectionPresupuestoCosto");
            }
        }
        public Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto SelectionPresupuestoCertificacion
        {
            get { return _SelectionPresupuestoCertificacion; }
            set
            {
                _SelectionPresupuestoCertificacion = value;
                this.OnPropertyChanged("SelectionPresupuestoCertificacion");
            }
        }

        #endregion

        #region Contenedores

        /// <summary>
        /// The grid's source and the payload of Save. Both the load and save callbacks replace it
        /// with the container the service returns.
        /// </summary>
        public BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto> _container = new BusinessContainer<TipoPresupuesto>();

        #endregion


        public TipoPresupuestoViewModel()
        {
            this.IsBusy = false;
            this.TextBoxSearchText = String.Empty;
        }

        /// <summary>
        /// Sets the options and three columns, then starts the manager. Unlike the ObraTipo grid
        /// there is no pager and no SetSource here: the source is first bound when the load
        /// callback arrives.
        /// </summary>
        public void initGrid()
        {
            this.GrdMgr.ClearColumns();

            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = true;

            this.GrdMgr.addColumn(COL_CODIGO, String.Empty, String.Empty, Utility.Translator.Translate("Código"), true, false, 10, 150);
            this.GrdMgr.addColumn(COL_DESCRIPCION, String.Empty, String.Empty, Utility.Translator.Translate("Descripción"), false, false, 40, 200);
            // The header key contains a line break so the caption spans two lines.
            this.GrdMgr.addCheckColumn(COL_PORDEFECTO, String.Empty, String.Empty, Utility.Translator.Translate("Por\ndefecto"), false, 150);

            this.GrdMgr.Start();
        }

        #region Comunication

        // Cargar registros.
        public void load()
        {
            try
            {
                if (this.IsBusy == false)
                {
                    this.IsBusy = true;
                }
                // No arguments are passed, so TextBoxSearchText does not narrow this read.
                BrickControlService.Begin("ReadTiposPresupuesto", this.ReadTiposPresupuestoCallback, null);
            }
            catch (Exception ex)
            {
                // Only failures while starting the call reach this catch. The call's own errors
                // are handled in the callback.
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar los tipos de presupuesto");
            }
        }
        private void ReadTiposPresupuestoCallback(Object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            try
            {
                // The try covers only queuing the work. The lambda runs later on the UI thread,
                // outside this catch.
                this.UiThread.BeginInvoke(() =>
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this._container = clientEventArgs.LoadResult<BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto>>();

                        this.GrdMgr.SetSource(typeof(TipoPresupuesto), _container);
                        this.GrdMgr.Refresh();

                        // Must run after _container is replaced, because CargarCombos builds both
                        // lists from it.
                        CargarCombos();
                    }
                    else
                    {
                        this.MsgException = Utility.Translator.Translate("Error al cargar los tipos de presupuesto");
                    }
                });
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar los tipos de presupuesto");
            }
        }

        /// <summary>
        /// Both lists get every row, in container order. If two rows have ControlCosto set, the
        /// later one ends up selected. If no row is flagged, the earlier selection is kept, since
        /// nothing here clears it.
        /// </summary>
        public void CargarCombos()
        {
            this._ItemsPresupuestoCosto = new BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto>();
            this._ItemsPresupuestoCertificacion = new BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto>();

            foreach (TipoPresupuesto item in this._container)
            {
                this._ItemsPresupuestoCosto.Add(item);
                this._ItemsPresupuestoCertificacion.Add(item);
            }
            // The lists are announced before the selections are set, so bound selectors already
            // contain the item they are asked to select.
            OnPropertyChanged("ItemsPresupuestoCosto");
            OnPropertyChanged("ItemsPresupuestoCertificacion");
            foreach (TipoPresupuesto item in this._container)
            {
                if (item.ControlCosto)
                {
                    this.SelectionPresupuestoCosto = item;
                }
                if (item.Certificacion)
                {
                    this.SelectionPresupuestoCertificacion = item;
                }
            }
        }

        public void Save()
        {
            try
            {
                // Row selectors are cleared before the container is sent.
                GrdMgr.clearAllRowSelectors();
                if (this.IsBusy == false)
                {
                    this.IsBusy = true;
                }
                // For example, with no cost selection and a certification row chosen, prescosto is
                // "0" and prescert is that row's Codigo.
                string prescosto; 
                if (this.SelectionPresupuestoCosto == null)
                    prescosto = "0";
                else
                    prescosto = this.SelectionPresupuestoCosto.Codigo;
                string prescert;
                if (this.SelectionPresupuestoCertificacion == null)
                    prescert = "0";
                else
                    prescert = this.SelectionPresupuestoCertificacion.Codigo;
                // The whole container is sent, including rows marked New or Deleted, so the
                // service receives every pending change in one call.
                BrickControlService.Begin("SaveTiposPresupuesto", this.SaveTiposPresupuestoCallback, null, this._container, prescosto, prescert);
            }
            catch
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al grabar los tipos de presupuesto");
            }
        }
        private void SaveTiposPresupuestoCallback(Object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            try
            {
                this.UiThread.BeginInvoke(() =>
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The service returns the saved set, which becomes the new grid source and
                        // the basis for the lists.
                        this._container = clientEventArgs.LoadResult<BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto>>();

                        this.GrdMgr.SetSource(typeof(TipoPresupuesto), _container);
                        this.GrdMgr.Refresh();

                        CargarCombos();

                        // Checked for subscribers so a window that has not subscribed can still
                        // save.
                        if(ConfirmDone != null)
                            this.ConfirmDone(null, null);
                    }
                    else
                    {
                        this.MsgException = Utility.Translator.Translate("Error al grabar los tipos de presupuesto");
                    }
                });
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al grabar los tipos de presupuesto");
            }
        }



        #endregion


        /// <summary>
        /// Agrega el registro del nuevo combobox y el grid.
        /// </summary>
        /// <param name="cellData"></param>
        internal void AgregarRegistroCombo(object cellData)
        {
            TipoPresupuesto objeto = cellData as TipoPresupuesto;
            // The same object goes into both lists in place, so a row added in the grid can be
            // chosen in either selector before saving.
            this._ItemsPresupuestoCosto.Add(objeto);
            this._ItemsPresupuestoCertificacion.Add(objeto);
        }
        /// <summary>
        /// Refresca los combobox quitando los elementos con estado borrados.
        /// </summary>
        internal void ActualizarRegistroCombo()
        {
            // Rebuilds both lists without rows marked Deleted. For example, with three rows and
            // one deleted, each list holds two. If the deleted row was the only one flagged, the
            // matching selection is left as it was.
            this._ItemsPresupuestoCosto = new BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto>();
            this._ItemsPresupuestoCertificacion = new BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.TipoPresupuesto>();

            foreach (TipoPresupuesto item in this._container)
            {
                if (item.PersistenceState != PersistenceStateEnum.Deleted)
                {
                    this._ItemsPresupuestoCosto.Add(item);
                    this._ItemsPresupuestoCertificacion.Add(item);
                }
            }
            OnPropertyChanged("ItemsPresupuestoCosto");
            OnPropertyChanged("ItemsPresupuestoCertificacion");
            foreach (TipoPresupuesto item in this._container)
            {
                if (item.PersistenceState != PersistenceStateEnum.Deleted)
                {
                    if (item.ControlCosto)
                    {
                        this.SelectionPresupuestoCosto = item;
                    }
                    if (item.Certificacion)
                    {
                        this.SelectionPresupuestoCertificacion = item;
                    }
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
     }
}
