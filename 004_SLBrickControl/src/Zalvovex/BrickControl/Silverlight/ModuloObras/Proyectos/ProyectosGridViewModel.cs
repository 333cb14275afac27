/*
 * Backs a paged grid of ObraBCtl projects, with a text search, a status combo, tag filters, and
 * actions to open, delete and locally update a project. initGrid sets up the GridManager's
 * columns, options and pager, and binds it to _container. loadProyectos makes two chained service
 * calls: the count callback stores TotalCount and then requests the rows between the grid's
 * BeginCount and EndCount; the read callback replaces _container, translates each status and
 * rebinds the grid. loadTags fills the AND and/or OR tag lists, depending on LoadTags. The
 * constructor does not create a GridManager, so GrdMgr must be assigned before initGrid or any
 * other grid method runs.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections.ObjectModel;

using Utility;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;

using WCFBrickControlServices;
using Zalvovex.BrickControl.Presentation.Util;



namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public class ProyectosGridViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the handler passed to CargarProyecto so that readObraBCtlCallback can call it when
        /// the async read finishes; a later CargarProyecto call replaces it, so only the latest
        /// handler is called.
        /// </summary>
        private EventHandler ehCargarProyecto;
        private GridManager gridManager;

        /// <summary>
        /// Entity key sent to ReadTagTipo to ask for the tag type that belongs to projects.
        /// </summary>
        private const string ENTIDAD = "PROJECT";

        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Chooses which tag lists readTagTipoCallback rebuilds: 0 rebuilds both, 1 only AND, 2
        /// only OR; any other value leaves both unchanged.
        /// </summary>
        private int _loadTags;
        /// <summary>
        /// Sent unchanged to both the count call and the page read call, so the total and the page
        /// use the same tag filter.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();

        private string _textBoxSearchText;

        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;


        /// <summary>
        /// Grid data source; readObrasBCtlCallback replaces it with a new instance and rebinds the
        /// grid, while ActualizarListado edits it in place.
        /// </summary>
        public BusinessContainer<ObraBCtl> _container = new BusinessContainer<ObraBCtl>();

        /// <summary>
        /// Column keys are ObraBCtl property names bound by the grid; the status column binds
        /// AuxEstado, the translated text, rather than the raw Estado.
        /// </summary>
        public const string COL_PROYECTO = "DescripcionObra_CodigoObra";
        private const string COL_EMPRESA = "DescripcionEmpresa_CodigoEmpresa";
        private const string COL_CLIENTE = "NombreCliente_CodigoCliente";
        private const string COL_PAIS = "Pais_CodigoPais";
        private const string COL_ESTADO = "AuxEstado";


        /// <summary>
        /// Grid Manager
        /// </summary>
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }


        /// <summary>
        /// Objeto de negocio seleccionado
        /// </summary>
        public ObraBCtl ProyectoBCtlSelected
        {
            get
            {
                // Returns null when the grid has no selection; a selected object that is not an
                // ObraBCtl makes the cast throw.
                if (GrdMgr.GetSelectedObject() != null)
                    return (ObraBCtl)GrdMgr.GetSelectedObject();
                else return null;
            }
        }

        /// <summary>
        /// TextBox de búsqueda
        /// </summary>
        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        /// <summary>
        ///  ComboBoxSearch
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        /// <summary>
        /// Its Key, a string from "1" to "8", is the status filter sent to both the count and the
        /// read service calls.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
            
        }

        /// <summary>
        /// Campos Tag
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        public List<string> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        /// <summary>
        /// Only stores the value and raises the change; readTagTipoCallback reads the backing field
        /// when the response arrives, so set it before calling loadTags.
        /// </summary>
        public int LoadTags
        {
            get { return _loadTags; }
            set 
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }


        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public ProyectosGridViewModel()
        {
            // Runs once at construction; the status list built below stays fixed for the life of
            // the view model.
            IsBusy = false;

            //Filtro
            TextBoxSearchText = string.Empty;

            //ComboBoxSearch
            this._itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            // The keys are the codes sent to the service; only the display text is translated, so
            // reordering or renumbering these entries changes which filter the service gets.
            this._itemsCombo.Add(new KeyValuePair<string, string>("1", Translator.Translate("Todos")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("2", Translator.Translate("En estudio")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("3", Translator.Translate("Pendiente de adjudicación")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("4", Translator.Translate("Adjudicado pendiente de inicio")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("5", Translator.Translate("En ejecución")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("6", Translator.Translate("Finalizados")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("7", Translator.Translate("Finalizado y facturado totalmente")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("8", Translator.Translate("No adjudicados")));

            //Primer elemento por defecto
            SelectionCombo = ItemsCombo[0];
            
        }

        /// <summary>
        /// Inicializar la grid
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Limpiar todas las columnas
            GrdMgr.ClearColumns();

            // Parámetros generales
            GrdMgr.Autosave = true;
            // Grid options are set before the columns are added and before pagination starts, in
            // the same order as below.
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;


            // The pager and the page size, taken from the current user's settings, are assigned
            // before BeginPagination so paging uses them.
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // Columnas
            GrdMgr.addHyperLinkColumn(COL_PROYECTO, string.Empty, string.Empty, "Proyecto", "Entidad", false, true, 20, 200, true);
            // Same column settings for every plain column; only the project column is a hyperlink
            // column.
            GrdMgr.addColumn(COL_EMPRESA, string.Empty, string.Empty, "Empresa", false, true, 20, 200);
            GrdMgr.addColumn(COL_CLIENTE, string.Empty, string.Empty, "Cliente", false, true, 20, 200);
            GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, "País", false, true, 20, 200);
            GrdMgr.addColumn(COL_ESTADO, string.Empty, string.Empty, "Estado", false, true, 20, 200);



            // Paginación
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            // Fuente de datos
            this.GrdMgr.SetSource(typeof(ObraBCtl), this._container);

            // aca indico que la columna "Codigo y CodigoEmpresa" no sea editable
            this.GrdMgr.AvoidEditingKeys = true;

            // The first Refresh shows whatever _container holds at that point; server rows appear
            // only after loadProyectos finishes.
            GrdMgr.Refresh();
        }


        /// <summary>
        /// Cargamos los proyectos
        /// </summary>
        public void loadProyectos()
        {
            try
            {
                // IsBusy stays true through both chained calls and is cleared in
                // readObrasBCtlCallback, or in the count callback's catch on failure.
                this.IsBusy = true;

                // Accedemos al servicio y ejecutamos el método CountObrasBCtlByFiltroAndEstado
                BrickControlService.Begin(
                    "CountObrasBCtlByFiltroAndEstado",
                    countObrasBCtlCallback, null,
                    this.TextBoxSearchText,
                    this.SelectionCombo.Key,
                    this.ListaParametrosTags,
                    UserData.UserName);

            }
            catch (Exception exc)
            {
                // This catch only sees errors raised while starting the call; service failures
                // come back later as an Exception in the callback's ReturnValue.
                ChWinZalvovexMessageBox loginMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.DangerMessage, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                loginMessageBox.Show();
            }

        } //loadProyectos

        /// <summary>
        /// First step of the load: gets the filtered total, then starts the page read with the same
        /// filter values.
        /// </summary>
        private void countObrasBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The rest runs on the UI thread because it changes grid state and bound properties.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (this.GrdMgr != null)
                        {
                            // The total is stored before the page read starts; BeginCount and
                            // EndCount are read from the grid at that moment to pick the row
                            // range.
                            this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                            // Accedemos al servicio y ejecutamos el método ReadObrasBasicBCtlByFiltroEstadoAndExternalAttributesPagination
                            BrickControlService.Begin(
                              "ReadObrasBasicBCtlByFiltroEstadoAndExternalAttributesPagination",
                              readObrasBCtlCallback, null,
                              this.TextBoxSearchText,
                              this.SelectionCombo.Key,
                              this.ListaParametrosTags,
                              UserData.UserName,
                              false,
                              this.GrdMgr.BeginCount,
                              this.GrdMgr.EndCount);
                        }

                    }
                    else
                    {
                        // Rethrowing sends a service failure into the catch below, which clears
                        // IsBusy and shows the error through InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exc)
                {
                    this.IsBusy = false;
                    this.InformException = exc;
                }
            });
        }

        private void readObrasBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared before checking the result, so the busy state ends on success and on
                    // failure alike.
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The grid is rebound to the new container below; until then it still
                        // shows the old one.
                        this._container = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();
                        if (this._container != null)
                        {
                            foreach (ObraBCtl obra in this._container)
                            {
                                // Fills the column the grid shows; for example, a project whose
                                // Estado is "En ejecución" shows that text's translation.
                                obra.AuxEstado = Translator.Translate(obra.Estado);
                            }
                            this.GrdMgr.SetSource(typeof(ObraBCtl), this._container);
                            // Reapplied after SetSource, as in initGrid, so the key columns stay
                            // read-only after a rebind.
                            this.GrdMgr.AvoidEditingKeys = true;
                            this.GrdMgr.Refresh();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exc)
                {
                    this.InformException = exc;
                }
            });
        }

        /// <summary>
        /// Cargamos los campos TAG
        /// </summary>
        public void loadTags()
        {
            try
            {
                // Accedemos al servicio y ejecutamos el método ReadTagTipo
                BrickControlService.Begin(
                    "ReadTagTipo",
                    readTagTipoCallback, null,
                    ENTIDAD,
                    1);

            }
            catch (Exception exc)
            {
                this.InformException = exc;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo result = clientEventArgs.LoadResult<TagTipo>();

                        // A null result or one with no values leaves both existing tag lists and
                        // their bindings unchanged.
                        if (result != null && result.Valores.Count > 0)
                        {
                            // New collections are built in the fields and assigned through the
                            // properties only after they are filled, so the view receives one
                            // change notice per list instead of one per item.
                            if(this._loadTags == 0 || this._loadTags == 1)
                                this._itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            if (this._loadTags == 0 || this._loadTags == 2)
                                this._itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (TagTipoValor item in result.Valores)
                            {
                                if (this._loadTags == 0 || this._loadTags == 1)
                                    this._itemsTagsValoresAND.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                                if (this._loadTags == 0 || this._loadTags == 2)
                                    this._itemsTagsValoresOR.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                            }
                            // Assigning the field back through its own property sets the same
                            // reference but raises OnPropertyChanged so bound controls pick up the
                            // new list.
                            if (this._loadTags == 0 || this._loadTags == 1)
                                this.ItemsTagsValoresAND = this._itemsTagsValoresAND;
                            if (this._loadTags == 0 || this._loadTags == 2)
                                this.ItemsTagsValoresOR = this._itemsTagsValoresOR;
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exc)
                {
                    this.InformException = exc;
                }
            });
        }

        /// <summary>
        /// Reseteamos la paginación
        /// </summary>
        public void resetPagination()
        {
            try
            {
                // Restarts paging through the GridManager; unlike loadProyectos, errors here go to
                // InformException instead of a message box.
                GrdMgr.BeginPagination();
            }
            catch (Exception exc)
            {
                this.InformException = exc;
            } 
        }

        /// <summary>
        /// Cargamos el proyecto
        /// </summary>
        public void CargarProyecto(EventHandler ehCargarProyecto)
        {
            try
            {
                // With no selection nothing is requested and the stored handler stays as it was.
                ObraBCtl ProyectoBCtl = (ObraBCtl)GrdMgr.GetSelectedObject();

                if (ProyectoBCtl != null)
                {
                    // Stored only when a request is actually sent, just before the call that will
                    // use it.
                    this.ehCargarProyecto = ehCargarProyecto;

                    BrickControlService.Begin(
                                  "ReadObraBCtlConImagenPorDefecto",
                                  readObraBCtlCallback, null,
                                  ProyectoBCtl.Codigo);
                }

            }
            catch (Exception exc)
            {
                ChWinZalvovexMessageBox loginMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.DangerMessage, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                loginMessageBox.Show();
            }
        }

        private void readObraBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // This callback has no try/catch; a service failure is shown in a message box and
                // the handler is not called.
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    ObraBCtl result = clientEventArgs.LoadResult<ObraBCtl>();

                    // The loaded ObraBCtl is passed as the sender argument, with empty EventArgs,
                    // so the handler must cast sender to get the project.
                    if (this.ehCargarProyecto != null)
                        this.ehCargarProyecto(result, new System.EventArgs());
                }
                else
                {
                    Exception fx = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox loginMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), fx.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.DangerMessage, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                    loginMessageBox.Show();
                }
            });
        }

        /// <summary>
        /// Eliminamos un proyecto
        /// </summary>
        public void EliminarProyecto()
        {
            try
            {
                // Deletion is left to the GridManager; initGrid turns on AllowDelete.
                GrdMgr.Delete();
            }
            catch (Exception exc)
            {
                ChWinZalvovexMessageBox loginMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.DangerMessage, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                loginMessageBox.Show();
            }

        }

        /// <summary>
        /// Actualizamos el listado
        /// </summary>
        public void ActualizarListado(ObraBCtl objObraBCtl, string accion)
        {
            // Only the strings "Grabado" and "Eliminado" change the container; any other value
            // just refreshes the grid.
            if (accion == "Grabado")
            {
                //Actualizamos o añadimos
                bool encontrado = false;

                foreach (ObraBCtl item in _container)
                {
                    // ObraBCtl.Equals decides which row is the saved project; if it never matches,
                    // the save is added as a new row below.
                    if (item.Equals(objObraBCtl))
                    {
                        item.ObrCodM = objObraBCtl.ObrCodM;
                        item.DescripcionObra_CodigoObra = objObraBCtl.DescripcionObra_CodigoObra;
                        item.DescripcionEmpresa_CodigoEmpresa = objObraBCtl.DescripcionEmpresa_CodigoEmpresa;
                        item.NombreCliente_CodigoCliente = objObraBCtl.NombreCliente_CodigoCliente;
                        item.Pais_CodigoPais = objObraBCtl.Pais_CodigoPais;
                        item.Estado = objObraBCtl.Estado;
                        // AuxEstado is recomputed because the status column shows it, not Estado.
                        item.AuxEstado = Translator.Translate(objObraBCtl.Estado);
                        // Copy runs after the explicit assignments, and notifyChanges then raises
                        // the updates for the edited row.
                        item.Copy(objObraBCtl);
                        item.notifyChanges();
                        encontrado = true;
                        break;
                    }
                }

                if (!encontrado)
                {
                    // An unmatched saved project is added to the container as given, without
                    // setting its AuxEstado.
                    _container.Add(objObraBCtl);
                }
            }
            if (accion == "Eliminado")
            {
                // Eliminamos
                foreach (ObraBCtl item in _container)
                {
                    if (item.Equals(objObraBCtl))
                    {
                        _container.Remove(item);
                        // Leaving the loop right after Remove keeps the foreach from moving on
                        // over a collection that has just changed.
                        break;
                    }
                }
            }

            // Runs for every accion, so the grid shows the edited, added or removed row.
            GrdMgr.Refresh();
        }

        

        #region Destructor
        /// <summary>
        /// Adds nothing to disposal beyond what the base class does.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }
        #endregion

    }
}
