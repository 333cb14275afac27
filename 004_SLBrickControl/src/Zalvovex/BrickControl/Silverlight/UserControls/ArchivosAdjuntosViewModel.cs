/*
 * Binds a grid to the image or file attachments of one owner object, such as a client, supplier,
 * company, worker, project, purchase invoice, CRM record, warehouse article or purchase order,
 * chosen at run time by the Entidad string. The host assigns GrdMgr, Entidad and TipoAdjunto,
 * calls initGrid to build the columns and request the file-type list, then calls LoadGrid (or
 * setToObject) to remember the owner and bind its collection. ReLoadGrid, GrabarArchivos,
 * VerArchivo, CrearDirectorio and loadImagenes start asynchronous service calls keyed by that
 * remembered owner. Each reply is handled on the UI thread, where it updates the owner, the
 * matching container and the grid, and signals the host through the public EventHandler fields.
 * HasDataError and HasDataChanged let the host check the grid before it saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Almacenes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Browser;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    /// <summary>
    /// Keeps one container field and one owner field per supported entity, but only the pair that
    /// matches Entidad is read or written at a time. Each switch on Entidad.ToUpper() runs no case
    /// for an unrecognised value, so an unexpected Entidad leaves the containers and service calls
    /// untouched.
    /// </summary>
    public class ArchivosAdjuntosViewModel : ViewModelBase
    {
        #region Public Constructors
        /// <summary>
        /// Starts idle and points ImageUri at an image packed in the SolnoRen assembly, using the
        /// relative ";component/" resource path form. Renaming the assembly or moving the image
        /// breaks the icon with no compile error.
        /// </summary>
        public ArchivosAdjuntosViewModel()
        {
            IsBusy = false;
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// TipoAdjunto is compared only with TIPO_ADJUNTO_IMAGEN. The exact string "Imagen" selects
        /// an owner's image collection; any other value, null included, selects its file or
        /// document collection.
        /// </summary>
        public const string TIPO_ADJUNTO_IMAGEN = "Imagen";
        public const string TIPO_ADJUNTO_OTROS = "Otros";
        private Uri imageUri;
        private string header;
        /// <summary>
        /// Backing store for Imagenes. The field is public, so writing it directly skips the change
        /// notification that the Imagenes setter raises.
        /// </summary>
        public IEnumerable imagenes;
        #endregion

        #region Public Properties
        /// <summary>
        /// Passed to every reload and save request, so the server's choice between images and files
        /// follows this value as well as the local choice of collection.
        /// </summary>
        public string TipoAdjunto { get; set; }
        
        /// <summary>
        /// Indica el origen del menu (El objeto (Cliente, Proveedor, Empresa, Trabajador, etc.)
        /// </summary>
        public string Entidad { get; set; }

        /// <summary>
        /// The COL_ properties return the names of properties on the row objects, and these names
        /// serve as grid column keys. Purchase order rows (PedidoDeCompraArchivo) expose
        /// NomArchivo, SizeKB and DescrArchivo, so name, size and description switch when Entidad
        /// is exactly "PEDIDODECOMPRA". The comparison is ordinal and case-sensitive, and Entidad
        /// must be set before any of these is read.
        /// </summary>
        public string COL_NOMBRE
        {
            get
            {
                if (!Entidad.Equals("PEDIDODECOMPRA"))
                {
                    return "Nombre";
                }
                else return "NomArchivo";
            }
        }
        public string COL_SIZE_KB
        {
            get
            {
                if (!Entidad.Equals("PEDIDODECOMPRA"))
                {
                    return "Size_KB";
                }
                else return "SizeKB";
            }
        }
        public string COL_DESCRIPCION
        {
            get
            {
                if (!Entidad.Equals("PEDIDODECOMPRA"))
                    return "Descripcion";
                else return "DescrArchivo"; 
            }
        }
        /// <summary>
        /// The same key for every entity. The type combo column and the per-row change
        /// notifications in ReloadTiposArchivoCallback both rely on this one name.
        /// </summary>
        public string COL_IDTIPOARCHIVO
        {
            get
            {
                return "IdTipoArchivo";
            }
        }
        /// <summary>
        /// Used only when initGrid adds the date column, which it omits for the CRM entities and
        /// ALMARTICULO.
        /// </summary>
        public string COL_VENCIMIENTO
        {
            get
            {
                return "FechaVencimiento";
            }
        }
        /// <summary>
        /// Flags the row chosen as the default image. HasDataError allows at most one flagged row
        /// among the rows it checks.
        /// </summary>
        public string COL_PORDEFECTO
        {
            get
            {
                return "PorDefecto";
            }
        }

        public Uri ImageUri
        {
            get
            {
                return imageUri;
            }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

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

        /// <summary>
        /// Filled by LoadImagenesCallback with a List&lt;string&gt; from the server. Assigning
        /// through this setter raises the Imagenes notification.
        /// </summary>
        public IEnumerable Imagenes
        {
            get
            {
                return imagenes;
            }
            set
            {
                imagenes = value;
                OnPropertyChanged("Imagenes");
            }
        }
        #endregion

        #region  Private Properties

        /// <summary>
        /// Grid helper supplied by the host through GrdMgr. initGrid, ResetGrid, LoadGrid,
        /// HasDataError and the reload callbacks all dereference it, so it must be assigned before
        /// initGrid is called.
        /// </summary>
        private Presentation.GridManager.GridManager gridManager;
        /// <summary>
        /// Pairs that map a file-type id to its description for the type combo column. initGrid
        /// hands this instance to the column, and ReadTiposArchivoCallback clears and refills it
        /// rather than replacing it, so the column keeps referring to the filled list.
        /// </summary>
        public ObservableCollection<KeyValuePair<Object, Object>> ItemsCombo = new ObservableCollection<KeyValuePair<Object, Object>>();
        /// <summary>
        /// One container per entity. LoadGrid and the reload callbacks point the field that matches
        /// Entidad at the collection read from the owner object and bind it to the grid. Until then
        /// the empty containers created here are what ResetGrid clears and binds. Clients and
        /// suppliers both hold ArchivoTercero rows but keep separate containers.
        /// </summary>
        public BusinessContainer<ArchivoTercero> _containerCliente = new BusinessContainer<ArchivoTercero>();
        public BusinessContainer<ArchivoTercero> _containerProveedor = new BusinessContainer<ArchivoTercero>();
        public BusinessContainer<ArchivoObra> _containerProyecto = new BusinessContainer<ArchivoObra>();
        public BusinessContainer<ArchivoTrabajador> _containerTrabajador = new BusinessContainer<ArchivoTrabajador>();
        public BusinessContainer<ArchivoEmpresa> _containerEmpresa = new BusinessContainer<ArchivoEmpresa>();
        public BusinessContainer<ArchivoFacturas> _containerFactura = new BusinessContainer<ArchivoFacturas>();
        public BusinessContainer<CrmContactosArchivos> _containerCrmContacto = new BusinessContainer<CrmContactosArchivos>();
        public BusinessContainer<CrmCuentasArchivos> _containerCrmCuenta = new BusinessContainer<CrmCuentasArchivos>();
        public BusinessContainer<CrmOportunidadesArchivos> _containerCrmOportunidad = new BusinessContainer<CrmOportunidadesArchivos>();
        public BusinessContainer<CRMActividadArchivo> cRMActividadArchivoContainer = new BusinessContainer<CRMActividadArchivo>();
        public BusinessContainer<AlmArticuloArchivo> almArticuloArchivoContainer = new BusinessContainer<AlmArticuloArchivo>();
        public BusinessContainer<PedidoDeCompraArchivo> pedidoDeCompraArchivoContainer = new BusinessContainer<PedidoDeCompraArchivo>();
        
        /// <summary>
        /// Owner objects remembered by LoadGrid, and by setToObject for invoices and purchase
        /// orders. ReLoadGrid, GrabarArchivos, VerArchivo and loadImagenes read their keys, so
        /// those calls must follow LoadGrid or setToObject for the current Entidad.
        /// </summary>
        ClienteTercerosBCtl objClienteTercerosBCtl;
        ProveedorBCtl objProveedorBCtl;
        ObraBCtl objObraBCtl;
        TrabajadorBCtl objTrabajadorBCtl;
        EmpresaBCtl objEmpresaBCtl;
        FacturaDeCompra objFacturaDeCompra;
        CrmContacto objCrmContacto;
        CrmCuentas objCrmCuenta;
        CrmOportunidades objCrmOportunidad;
        CRMActividad objCRMActividad;
        AlmArticulo objAlmArticulo;
        PedidoDeCompra objPedidoDeCompra;

        public Presentation.GridManager.GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Rebuilds the whole column set for the current Entidad, so Entidad must be set first.
        /// ClearColumns runs before any add call, which lets initGrid run again on the same
        /// GridManager when Entidad changes. Autosave and the add-row feature are off while
        /// deletion, filtering, sorting and grouping are on, so the grid edits existing attachment
        /// rows and reports pending work through HasDataChanged and HasDataError.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.addColumn(COL_NOMBRE, string.Empty, string.Empty, Utility.Translator.Translate("Nombre"), false, true, 20, 150);
            GrdMgr.addNumericColumn(COL_SIZE_KB, string.Empty, string.Empty, Utility.Translator.Translate("Tamaño (KB)"), false, true, 20, 150);
            // CRM contacts, accounts, opportunities and activities and warehouse articles get a
            // wider large-text description column and no due-date column. Every other entity gets
            // a plain description column and the date column.
            if (!Entidad.Equals("CRMCONTACTO") && !Entidad.Equals("CRMCUENTA") && !Entidad.Equals("CRMOPORTUNIDADES") && !Entidad.Equals("CRMACTIVIDAD")
                && !Entidad.Equals("ALMARTICULO"))
            {
                GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripcion"), false, false, 20, 50);
                
            }
            else
            {
                GrdMgr.addLargeTextColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripcion"), false, false, 100, 300);
            }
            // The type column shows entries from ItemsCombo, keyed by IdTipoArchivo, next to a
            // button with an edit icon. The list is still empty at this point and is filled when
            // ReadTiposArchivoCallback runs.
            GrdMgr.addComboBoxAndButtonColumn(COL_IDTIPOARCHIVO, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, false, ItemsCombo, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 150, "focus_combobox");
            
            if (!Entidad.Equals("CRMCONTACTO") && !Entidad.Equals("CRMCUENTA") && !Entidad.Equals("CRMOPORTUNIDADES") && !Entidad.Equals("CRMACTIVIDAD")
                && !Entidad.Equals("ALMARTICULO"))
                GrdMgr.addDateColumn(COL_VENCIMIENTO, string.Empty, string.Empty, Utility.Translator.Translate("Vencimiento"), false, false, 180);
            GrdMgr.addCheckColumn(COL_PORDEFECTO, string.Empty, string.Empty, Utility.Translator.Translate("Por Defecto"), false, 130);
            // Start follows all the add calls, and the automatic column width is then set on the
            // Grid instance that GrdMgr exposes.
            GrdMgr.Start();
            GrdMgr.Grid.ColumnWidth = ColumnWidth.Auto;
            // Requested last, so the combo column already exists when the list arrives.
            CargarListaTiposArchivo();
        }

        /// <summary>
        /// Starts the asynchronous read of all file types. IsBusy goes up here and comes down in
        /// the callback. The catch sees only failures thrown while the call is being started;
        /// failures on the server come back through ReturnValue.
        /// </summary>
        public void CargarListaTiposArchivo()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadAllTipoArchivo", ReadTiposArchivoCallback, null, 0);
            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }

        private void ReadTiposArchivoCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service replies may arrive off the UI thread, so the work is queued through
            // UiThread.BeginInvoke before IsBusy or ItemsCombo, which a view may bind to, is
            // changed.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    // A returned exception is rethrown inside the try, so it and any failure while
                    // reading the list reach the same NotifyException call.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // A new list is created only if ItemsCombo was set to null from outside.
                        // Otherwise the existing instance is cleared, which keeps the reference
                        // held by the combo column valid.
                        if (ItemsCombo == null)
                        {
                            ItemsCombo = new ObservableCollection<KeyValuePair<object, object>>();
                        }
                        else
                        {
                            ItemsCombo.Clear();
                        }
                        BusinessContainer<TipoArchivo> lista = clientEventArgs.LoadResult<BusinessContainer<TipoArchivo>>();
                        // A null result leaves ItemsCombo empty instead of failing.
                        if (lista != null)
                        {
                            foreach (TipoArchivo item in lista)
                            {
                                // Each entry pairs IdTipoArchivo with Descripcion. For example, a
                                // type with id 3 and description "Planos" becomes Key 3 and Value
                                // "Planos", and rows whose IdTipoArchivo is 3 then display
                                // "Planos".
                                ItemsCombo.Add(new KeyValuePair<object, object>(item.IdTipoArchivo, item.Descripcion));                                
                            }
                        }
                    }
                    else
                        throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception err)
                {
                    NotifyErrorsHelper.NotifyException(err, false);
                }
            });
        }

        /// <summary>
        /// Performs the same read as CargarListaTiposArchivo, but its callback also pushes the
        /// refilled list into the existing combo column and notifies each row. It builds no
        /// columns, so initGrid must have run first.
        /// </summary>
        public void ReCargarListaTiposArchivo()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadAllTipoArchivo", ReloadTiposArchivoCallback, null, 0);
            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }

        private void ReloadTiposArchivoCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The list is cleared and refilled in place and then handed to the combo
                    // column again through setItemsComboBox, so the column's item source matches
                    // the new entries.
                    BusinessContainer<TipoArchivo> lista = clientEventArgs.LoadResult<BusinessContainer<TipoArchivo>>();
                    ItemsCombo.Clear();
                    foreach (TipoArchivo item in lista)
                    {
                        ItemsCombo.Add(new KeyValuePair<object, object>(item.IdTipoArchivo, item.Descripcion));
                    }
                    GrdMgr.setItemsComboBox(COL_IDTIPOARCHIVO, string.Empty, string.Empty, ItemsCombo);
                    // Raising the IdTipoArchivo change on each row makes bound cells look up the
                    // key again in the refreshed list. Only the eight entities listed below raise
                    // it.
                    switch (Entidad.ToUpper()) //Refrescar la grid para que cambie la descripción
                    {
                        case "CLIENTE":
                            foreach (ArchivoTercero archivoTercero in _containerCliente)
                            {
                                ((BusinessObject)archivoTercero).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "PROVEEDOR":
                            foreach (ArchivoTercero archivoTercero in _containerProveedor)
                            {
                                ((BusinessObject)archivoTercero).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "TRABAJADOR": //TRABAJADORES
                            foreach (ArchivoTrabajador archivoTrabajador in _containerTrabajador)
                            {
                                ((BusinessObject)archivoTrabajador).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "PROYECTO":
                            foreach (ArchivoObra archivoTercero in _containerProyecto)
                            {
                                ((BusinessObject)archivoTercero).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "EMPRESA":
                            foreach (ArchivoEmpresa archivoEmpresa in _containerEmpresa)
                            {
                                ((BusinessObject)archivoEmpresa).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "FACTURACOMPRA":
                            foreach (ArchivoFacturas archivoEmpresa in _containerFactura)
                            {
                                ((BusinessObject)archivoEmpresa).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "CRMCONTACTO":
                            foreach (CrmContactosArchivos archivoCrmContacto in _containerCrmContacto)
                            {
                                ((BusinessObject)archivoCrmContacto).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                        case "CRMCUENTA":
                            foreach (CrmCuentasArchivos archivoCrmCuenta in _containerCrmCuenta)
                            {
                                ((BusinessObject)archivoCrmCuenta).OnPropertyChanged(COL_IDTIPOARCHIVO);
                            }
                            break;
                    }
                }
                else
                {
                    NotifyErrorsHelper.NotifyException(clientEventArgs.ReturnValue as Exception);
                }
            });
        }

        /// <summary>
        /// Empties the container for the current Entidad in place and binds the grid to it with the
        /// row type the columns expect, so the grid shows no rows and keeps its columns. Because
        /// the container is cleared rather than replaced, any other holder of the same instance
        /// also sees it empty. AvoidEditingKeys and Refresh run after the switch for every Entidad.
        /// </summary>
        public void ResetGrid(Zalvovex.Renrerix.Core.BusinessObject objBusinessObject)
        {
            switch (Entidad.ToUpper())
            {
                case "CLIENTE":
                    _containerCliente.Clear();
                    // Clients and suppliers both bind as ArchivoTercero rows, but each uses its
                    // own container.
                    GrdMgr.SetSource(typeof(ArchivoTercero), _containerCliente);
                    break;
                case "PROVEEDOR":
                    _containerProveedor.Clear();
                    GrdMgr.SetSource(typeof(ArchivoTercero), _containerProveedor);
                    break;
                case "EMPRESA":
                    _containerEmpresa.Clear();
                    GrdMgr.SetSource(typeof(ArchivoEmpresa), _containerEmpresa);
                    break;
                case "TRABAJADOR":
                    _containerTrabajador.Clear();
                    GrdMgr.SetSource(typeof(ArchivoTrabajador), _containerTrabajador);
                    break;
                case "PROYECTO":
                    _containerProyecto.Clear();
                    GrdMgr.SetSource(typeof(ArchivoObra), _containerProyecto);
                    break;
                case "FACTURACOMPRA":
                    _containerFactura.Clear();
                    GrdMgr.SetSource(typeof(ArchivoFacturas), _containerFactura);
                    break;
                case "CRMCONTACTO":
                    _containerCrmContacto.Clear();
                    GrdMgr.SetSource(typeof(CrmContactosArchivos), _containerCrmContacto);
                    break;
                case "CRMCUENTA":
                    _containerCrmCuenta.Clear();
                    GrdMgr.SetSource(typeof(CrmCuentasArchivos), _containerCrmCuenta);
                    break;
                case "CRMOPORTUNIDADES":
                    _containerCrmOportunidad.Clear();
                    GrdMgr.SetSource(typeof(CrmOportunidadesArchivos), _containerCrmOportunidad);
                    break;
                case "CRMACTIVIDAD":
                    cRMActividadArchivoContainer.Clear();
                    GrdMgr.SetSource(typeof(CRMActividadArchivo), cRMActividadArchivoContainer);
                    break;
                case "ALMARTICULO":
                    almArticuloArchivoContainer.Clear();
                    GrdMgr.SetSource(typeof(AlmArticuloArchivo), almArticuloArchivoContainer);
                    break;
                case "PEDIDODECOMPRA":
                    pedidoDeCompraArchivoContainer.Clear();
                    GrdMgr.SetSource(typeof(PedidoDeCompraArchivo), pedidoDeCompraArchivoContainer);
                    break;
            }
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Checks the grid before a save. It first clears the rule, external and internal errors on
        /// every bound row. It then applies the default-image checks to rows whose state is neither
        /// New nor Deleted, and otherwise returns GrdMgr.HasDataError.
        /// </summary>
        public bool HasDataError()
        {
            BusinessContainer<BusinessObject> _containerParaEliminar = new BusinessContainer<BusinessObject>();
            if (GrdMgr.DataSource != null)
            {
                foreach (BusinessObject bc in GrdMgr.DataSource)
                {
                    // Errors are cleared on every row, new and deleted ones included, so a problem
                    // corrected since the last check no longer blocks the save.
                    bc.CleanBrokenrules();
                    bc.CleanExternalErrors();
                    bc.CleanInternalError();
                    // Only rows whose PersistenceState is neither New nor Deleted are collected
                    // for the checks below. With a null DataSource the list stays empty and the
                    // result comes from GrdMgr.HasDataError alone.
                    if (bc.PersistenceState != PersistenceStateEnum.New && bc.PersistenceState != PersistenceStateEnum.Deleted)
                        _containerParaEliminar.Add(bc);
                }

            }
            // Counts the rows flagged PorDefecto. Trace with flags true, false, true and names
            // a.jpg, b.pdf, c.png: index 0 makes the count 1 and .JPG passes; index 2 makes it 2,
            // .PNG passes the extension test, and the count check then marks that row and returns
            // true. Because the extension test comes first, a second default named x.gif reports
            // the extension message instead.
            int PORDEFECTO = 0;
            // Every case runs the same checks and differs only in the row type of the cast. That
            // cast must match the type LoadGrid bound for this Entidad, otherwise it throws
            // InvalidCastException, which nothing here catches.
            switch (Entidad.ToUpper())
            {
                case "CLIENTE":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((ArchivoTercero)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((ArchivoTercero)_containerParaEliminar[i]).Nombre))
                            {
                                // The first failing row ends the whole check and returns true at
                                // once, so later rows get no error mark in this pass.
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                // Supplier rows share the ArchivoTercero type with client rows, so the cast and
                // the Nombre field are the same as in the client case.
                case "PROVEEDOR":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((ArchivoTercero)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((ArchivoTercero)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "EMPRESA":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((ArchivoEmpresa)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((ArchivoEmpresa)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                // Worker rows are ArchivoTrabajador; only the cast differs from the cases above.
                case "TRABAJADOR": //TRABAJADORES
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((ArchivoTrabajador)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((ArchivoTrabajador)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "PROYECTO":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((ArchivoObra)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((ArchivoObra)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                // Invoice rows are ArchivoFacturas and are checked the same way.
                case "FACTURACOMPRA":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((ArchivoFacturas)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((ArchivoFacturas)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "CRMCONTACTO":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((CrmContactosArchivos)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((CrmContactosArchivos)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "CRMCUENTA":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((CrmCuentasArchivos)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((CrmCuentasArchivos)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "CRMOPORTUNIDADES":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((CrmOportunidadesArchivos)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((CrmOportunidadesArchivos)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "CRMACTIVIDAD":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((CRMActividadArchivo)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((CRMActividadArchivo)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                // Warehouse article rows are checked like the others even though initGrid gives
                // them no date column.
                case "ALMARTICULO":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((AlmArticuloArchivo)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            if (!ExtensionPorDefectoCorrecta(((AlmArticuloArchivo)_containerParaEliminar[i]).Nombre))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
                case "PEDIDODECOMPRA":
                    for (int i = 0; i < _containerParaEliminar.Count; i++)
                    {
                        if (((PedidoDeCompraArchivo)_containerParaEliminar[i]).PorDefecto)
                        {
                            PORDEFECTO++;
                            // Purchase order rows keep the file name in NomArchivo, which matches
                            // what COL_NOMBRE returns for this entity.
                            if (!ExtensionPorDefectoCorrecta(((PedidoDeCompraArchivo)_containerParaEliminar[i]).NomArchivo))
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo las imagenes con extension .JPG y .PNG pueden ser marcadas como por defecto"));
                                return true;
                            }
                            if (PORDEFECTO > 1)
                            {
                                GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo una imagen puede ser marcada como por defecto"));
                                return true;
                            }
                        }
                    }
                    break;
            }
            // When no default-image problem is found, the result is what GridManager reports for
            // its own cell validation.
            return GrdMgr.HasDataError;
        }

        /// <summary>
        /// Rejects a fixed set of extensions instead of accepting a fixed set. .BMP, .ICO, .TIF,
        /// .GIF and .DIB return false. Any other extension, such as .JPG or .PNG, and a name with
        /// no extension, for which GetExtension gives an empty string, return true. The extension
        /// is upper-cased first, so "foto.Gif" is rejected just like "foto.GIF".
        /// </summary>
        public bool ExtensionPorDefectoCorrecta(string nombrearchivo)
        {
            string ext = System.IO.Path.GetExtension(nombrearchivo).ToUpper();
            if (ext == ".BMP" || ext == ".ICO" || ext == ".TIF" || ext == ".GIF" || ext == ".DIB")
                return false;
            else return true;
        }

        /// <summary>
        /// Delegates to GridManager's change tracking; this view model keeps no dirty flag of its
        /// own.
        /// </summary>
        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Remembers the owner of invoice or purchase order attachments without binding anything,
        /// so GrabarArchivos, VerArchivo or ReLoadGrid can run for those two entities before
        /// LoadGrid does. For any other Entidad it does nothing.
        /// </summary>
        public void setToObject(Zalvovex.Renrerix.Core.BusinessObject objBusinessObject)
        {
            switch (Entidad.ToUpper())
            {
                case "FACTURACOMPRA":
                    objFacturaDeCompra = (FacturaDeCompra)objBusinessObject;
                    break;
                case "PEDIDODECOMPRA":
                    objPedidoDeCompra = (PedidoDeCompra)objBusinessObject;
                    break;
            }
        }

        /// <summary>
        /// Casts the owner to the type Entidad implies, stores it for later service calls and binds
        /// the grid to either its image collection or its file collection according to TipoAdjunto.
        /// If the owner has the wrong type, the cast throws inside the try before the owner field
        /// is assigned, the message appears in a message box and the earlier owner and binding stay
        /// in place.
        /// </summary>
        public void LoadGrid(Zalvovex.Renrerix.Core.BusinessObject objBusinessObject)
        {
            try
            {
                switch (Entidad.ToUpper())
                {
                    case "CLIENTE":
                        objClienteTercerosBCtl = (ClienteTercerosBCtl)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerCliente = ((ClienteTerceros)(ClienteTercerosBCtl)objBusinessObject).ClienteImagenes;
                        }
                        else
                        {
                            _containerCliente = ((ClienteTerceros)(ClienteTercerosBCtl)objBusinessObject).ClienteArchivos;
                        }
                        GrdMgr.SetSource(typeof(ArchivoTercero), _containerCliente);
                        break;
                    case "PROVEEDOR":
                        objProveedorBCtl = (ProveedorBCtl)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerProveedor = ((Proveedor)(ProveedorBCtl)objBusinessObject).ProveedorImagenes;
                        }
                        else
                        {
                            _containerProveedor = ((Proveedor)(ProveedorBCtl)objBusinessObject).ProveedorArchivos;
                        }
                        GrdMgr.SetSource(typeof(ArchivoTercero), _containerProveedor);
                        break;
                    case "EMPRESA":
                        objEmpresaBCtl = (EmpresaBCtl)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerEmpresa = ((Empresa)(EmpresaBCtl)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerEmpresa = ((Empresa)(EmpresaBCtl)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(ArchivoEmpresa), _containerEmpresa);
                        break;
                    case "TRABAJADOR": //TRABAJADORES
                        objTrabajadorBCtl = (TrabajadorBCtl)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerTrabajador = ((Trabajador)(TrabajadorBCtl)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerTrabajador = ((Trabajador)(TrabajadorBCtl)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(ArchivoTrabajador), _containerTrabajador);
                        break;
                    case "PROYECTO":
                        objObraBCtl = (ObraBCtl)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerProyecto = ((Obra)(ObraBCtl)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerProyecto = ((Obra)(ObraBCtl)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(ArchivoObra), _containerProyecto);
                        break;
                    // Assigning the invoice here replaces any invoice that setToObject stored
                    // earlier.
                    case "FACTURACOMPRA":
                        objFacturaDeCompra = (FacturaDeCompra)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerFactura = ((FacturaDeCompra)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerFactura = ((FacturaDeCompra)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(ArchivoFacturas), _containerFactura);
                        break;
                    case "CRMCONTACTO":
                        objCrmContacto = (CrmContacto)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerCrmContacto = ((CrmContacto)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerCrmContacto = ((CrmContacto)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(CrmContactosArchivos), _containerCrmContacto);
                        break;
                    case "CRMCUENTA":
                        objCrmCuenta = (CrmCuentas)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerCrmCuenta = ((CrmCuentas)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerCrmCuenta = ((CrmCuentas)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(CrmCuentasArchivos), _containerCrmCuenta);
                        break;
                    case "CRMOPORTUNIDADES":
                        objCrmOportunidad = (CrmOportunidades)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            _containerCrmOportunidad = ((CrmOportunidades)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            _containerCrmOportunidad = ((CrmOportunidades)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(CrmOportunidadesArchivos), _containerCrmOportunidad);
                        break;
                    case "CRMACTIVIDAD":
                        objCRMActividad = (CRMActividad)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            cRMActividadArchivoContainer = ((CRMActividad)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            cRMActividadArchivoContainer = ((CRMActividad)objBusinessObject).Archivos;
                        }
                        GrdMgr.SetSource(typeof(CRMActividadArchivo), cRMActividadArchivoContainer);
                        break;
                    // Warehouse articles keep their non-image attachments in Documentos, not
                    // Archivos.
                    case "ALMARTICULO":
                        objAlmArticulo = (AlmArticulo)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            almArticuloArchivoContainer = ((AlmArticulo)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            almArticuloArchivoContainer = ((AlmArticulo)objBusinessObject).Documentos;
                        }
                        GrdMgr.SetSource(typeof(AlmArticuloArchivo), almArticuloArchivoContainer);
                        break;
                    // Purchase orders also use Documentos for non-image attachments, and their row
                    // type has the differently named properties that the COL_ getters choose.
                    case "PEDIDODECOMPRA":
                        objPedidoDeCompra = (PedidoDeCompra)objBusinessObject;
                        if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                        {
                            pedidoDeCompraArchivoContainer = ((PedidoDeCompra)objBusinessObject).Imagenes;
                        }
                        else
                        {
                            pedidoDeCompraArchivoContainer = ((PedidoDeCompra)objBusinessObject).Documentos;
                        }
                        GrdMgr.SetSource(typeof(PedidoDeCompraArchivo), pedidoDeCompraArchivoContainer);
                        break;
                }
                // Refresh runs for every Entidad, including one that matched no case.
                GrdMgr.Refresh();
            }
            catch (Exception err)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), err.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Reads the current owner's attachments again from the server, sending the key fields each
        /// entity needs together with TipoAdjunto. This method does not change the grid; the
        /// matching callback rebinds it and raises EndReloadGrid. The owner field for the current
        /// Entidad must already be set by LoadGrid or setToObject.
        /// </summary>
        public void ReLoadGrid()
        {
            try
            {
                switch (Entidad.ToUpper())
                {
                    case "CLIENTE":
                        // Clients are keyed by Codigo, read after casting the stored owner to
                        // ClienteTerceros.
                        BrickControlService.Begin("ReadClienteArchivoByCodigoAndTipo", ClienteReLoadCallback, null, ((ClienteTerceros)objClienteTercerosBCtl).Codigo, TipoAdjunto);
                        break;
                    case "PROVEEDOR":
                        BrickControlService.Begin("ReadProveedorArchivoByCodigoAndTipo", ProveedorReLoadCallback, null, ((Proveedor)objProveedorBCtl).Codigo, TipoAdjunto);
                        break;
                    case "EMPRESA":
                        // Companies are keyed by CodEmpresa, the same value GrabarArchivos and
                        // VerArchivo send as the owner code.
                        BrickControlService.Begin("ReadEmpresaArchivoByCodigoAndTipo", EmpresaReLoadCallback, null, ((Empresa)objEmpresaBCtl).CodEmpresa, TipoAdjunto);
                        break;
                    case "TRABAJADOR":
                        // Workers are keyed by Orden, which GrabarArchivos and VerArchivo also
                        // send as the owner code.
                        BrickControlService.Begin("ReadTrabajadorArchivoByCodigoAndTipo", TrabajadorReLoadCallback, null, ((Trabajador)objTrabajadorBCtl).Orden, TipoAdjunto);
                        break;
                    case "PROYECTO":
                        BrickControlService.Begin("ReadProyectoArchivoByCodigoAndTipo", ProyectoReLoadCallback, null, ((Obra)objObraBCtl).Codigo, TipoAdjunto);
                        break;
                    case "FACTURACOMPRA":
                        // The invoice is identified by five separate values: company, document
                        // type, supplier code, invoice number and invoice date. They must stay in
                        // the order the server operation expects.
                        BrickControlService.Begin("ReadFacturaCompraArchivoByCodigoAndTipo", FacturaCompraReLoadCallback, null, objFacturaDeCompra.Empresa, objFacturaDeCompra.TipoDocumento, objFacturaDeCompra.CodProveedor, objFacturaDeCompra.NroFactura, objFacturaDeCompra.FechaFactura, TipoAdjunto);
                        break;
                    case "CRMCONTACTO":
                        BrickControlService.Begin("ReadCrmContactoArchivoByCodigoAndTipo", CrmContactoReLoadCallback, null, objCrmContacto.Codigo, TipoAdjunto);
                        break;
                    case "CRMCUENTA":
                        BrickControlService.Begin("ReadCrmCuentaArchivoByCodigoAndTipo", CrmCuentaReLoadCallback, null, objCrmCuenta.Codigo, TipoAdjunto);
                        break;
                    case "CRMOPORTUNIDADES":
                        // Opportunities need both IdOportunidad and IdOportunidadVersion to find
                        // their files.
                        BrickControlService.Begin("ReadCrmOportunidadesArchivoByCodigoAndTipo", CrmOportunidadReLoadCallback, null, objCrmOportunidad.IdOportunidad, objCrmOportunidad.IdOportunidadVersion, TipoAdjunto);
                        break;
                    case "CRMACTIVIDAD":
                        // CRM activities, warehouse articles and purchase orders use operations
                        // with their own names, and each reply goes to its own callback.
                        BrickControlService.Begin("ReadCRMActividadArchivoByActividad", readCRMActividadArchivoByActividadCallback, null, objCRMActividad.IdActividad, TipoAdjunto);
                        break;
                    case "ALMARTICULO":
                        BrickControlService.Begin("ReadAlmArticuloArchivoByArticulo", readAlmArticuloArchivoByArticuloCallback, null, objAlmArticulo.IdArticulo, TipoAdjunto);
                        break;
                    case "PEDIDODECOMPRA":
                        // Purchase orders are keyed by CodEmpresa, TipoDocumento and
                        // NroCorrelativo, the same three values used when saving and viewing.
                        BrickControlService.Begin("ReadPedidoDeCompraArchivo", readPedidoDeCompraArchivoCallback, null, objPedidoDeCompra.CodEmpresa, objPedidoDeCompra.TipoDocumento, objPedidoDeCompra.NroCorrelativo, TipoAdjunto);
                        break;
                }
            }
            catch (Exception err)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), err.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// On success, writes the fresh list into the client's image or file property, reads it
        /// back into _containerCliente, rebinds and refreshes the grid, and then raises
        /// EndReloadGrid with the service sender. On failure it lowers IsBusy and shows the error.
        /// EndReloadGrid is not raised in that case, so a host waiting for it must also handle the
        /// error path.
        /// </summary>
        private void ClienteReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        ((ClienteTerceros)objClienteTercerosBCtl).ClienteImagenes = clientEventArgs.LoadResult<BusinessContainer<ArchivoTercero>>();
                        // Reading the property back after assigning it means the grid is bound to
                        // whatever the client's getter returns, so the owner and the grid refer to
                        // the same collection.
                        _containerCliente = ((ClienteTerceros)objClienteTercerosBCtl).ClienteImagenes;
                    }
                    else
                    {
                        ((ClienteTerceros)objClienteTercerosBCtl).ClienteArchivos = clientEventArgs.LoadResult<BusinessContainer<ArchivoTercero>>();
                        _containerCliente = ((ClienteTerceros)objClienteTercerosBCtl).ClienteArchivos;
                    }
                    GrdMgr.SetSource(typeof(ArchivoTercero), _containerCliente);
                    GrdMgr.Refresh();
                    // EndReloadGrid is invoked directly, so the host must assign it before the
                    // reply arrives. It receives null event args.
                    EndReloadGrid(sender, null);
                }
                else
                {
                   
                        IsBusy = false;
                        // ReturnValue is an Exception on this branch, so the as-cast yields it and
                        // its Message is shown.
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    
                }
            });
        }

        /// <summary>
        /// Follows the same steps as ClienteReLoadCallback for a supplier, using ProveedorImagenes
        /// or ProveedorArchivos and _containerProveedor, with ArchivoTercero rows as for clients.
        /// </summary>
        private void ProveedorReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        ((Proveedor)objProveedorBCtl).ProveedorImagenes = clientEventArgs.LoadResult<BusinessContainer<ArchivoTercero>>();
                        _containerProveedor = ((Proveedor)objProveedorBCtl).ProveedorImagenes;
                    }
                    else
                    {
                        ((Proveedor)objProveedorBCtl).ProveedorArchivos = clientEventArgs.LoadResult<BusinessContainer<ArchivoTercero>>();
                        _containerProveedor = ((Proveedor)objProveedorBCtl).ProveedorArchivos;
                    }
                    GrdMgr.SetSource(typeof(ArchivoTercero), _containerProveedor);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                   
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a company owner, whose collections are named Imagenes and
        /// Archivos and whose rows are ArchivoEmpresa.
        /// </summary>
        private void EmpresaReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        ((Empresa)objEmpresaBCtl).Imagenes = clientEventArgs.LoadResult<BusinessContainer<ArchivoEmpresa>>();
                        _containerEmpresa = ((Empresa)objEmpresaBCtl).Imagenes;
                    }
                    else
                    {
                        ((Empresa)objEmpresaBCtl).Archivos = clientEventArgs.LoadResult<BusinessContainer<ArchivoEmpresa>>();
                        _containerEmpresa = ((Empresa)objEmpresaBCtl).Archivos;
                    }
                    GrdMgr.SetSource(typeof(ArchivoEmpresa), _containerEmpresa);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                    
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                   
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a worker owner, who was looked up by Orden. The rows are
        /// ArchivoTrabajador in Imagenes or Archivos.
        /// </summary>
        private void TrabajadorReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        ((Trabajador)objTrabajadorBCtl).Imagenes = clientEventArgs.LoadResult<BusinessContainer<ArchivoTrabajador>>();
                        _containerTrabajador = ((Trabajador)objTrabajadorBCtl).Imagenes;
                    }
                    else
                    {
                        ((Trabajador)objTrabajadorBCtl).Archivos = clientEventArgs.LoadResult<BusinessContainer<ArchivoTrabajador>>();
                        _containerTrabajador = ((Trabajador)objTrabajadorBCtl).Archivos;
                    }
                    GrdMgr.SetSource(typeof(ArchivoTrabajador), _containerTrabajador);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                    
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a project owner, an Obra, whose ArchivoObra rows are in
        /// Imagenes or Archivos.
        /// </summary>
        private void ProyectoReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        ((Obra)objObraBCtl).Imagenes = clientEventArgs.LoadResult<BusinessContainer<ArchivoObra>>();
                        _containerProyecto = ((Obra)objObraBCtl).Imagenes;
                    }
                    else
                    {
                        ((Obra)objObraBCtl).Archivos = clientEventArgs.LoadResult<BusinessContainer<ArchivoObra>>();
                        _containerProyecto = ((Obra)objObraBCtl).Archivos;
                    }
                    GrdMgr.SetSource(typeof(ArchivoObra), _containerProyecto);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {

                    IsBusy = false;
                    Exception f = clientEventArgs.ReturnValue as Exception;

                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();

                }
            });
        }

        /// <summary>
        /// Follows the same steps for an invoice. objFacturaDeCompra already has the
        /// FacturaDeCompra type, so no cast is needed, and it may have been set by setToObject
        /// rather than LoadGrid.
        /// </summary>
        private void FacturaCompraReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objFacturaDeCompra.Imagenes = clientEventArgs.LoadResult<BusinessContainer<ArchivoFacturas>>();
                        _containerFactura = objFacturaDeCompra.Imagenes;
                    }
                    else
                    {
                        objFacturaDeCompra.Archivos = clientEventArgs.LoadResult<BusinessContainer<ArchivoFacturas>>();
                        _containerFactura = objFacturaDeCompra.Archivos;
                    }
                    GrdMgr.SetSource(typeof(ArchivoFacturas), _containerFactura);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {

                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();

                }
            });
        }

        /// <summary>
        /// Follows the same steps for a CRM contact, whose CrmContactosArchivos rows are in
        /// Imagenes or Archivos.
        /// </summary>
        private void CrmContactoReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objCrmContacto.Imagenes = clientEventArgs.LoadResult<BusinessContainer<CrmContactosArchivos>>();
                        _containerCrmContacto = objCrmContacto.Imagenes;
                    }
                    else
                    {
                        objCrmContacto.Archivos = clientEventArgs.LoadResult<BusinessContainer<CrmContactosArchivos>>();
                        _containerCrmContacto = objCrmContacto.Archivos;
                    }
                    GrdMgr.SetSource(typeof(CrmContactosArchivos), _containerCrmContacto);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                   
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a CRM account, whose CrmCuentasArchivos rows are in Imagenes
        /// or Archivos.
        /// </summary>
        private void CrmCuentaReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objCrmCuenta.Imagenes = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasArchivos>>();
                        _containerCrmCuenta = objCrmCuenta.Imagenes;
                    }
                    else
                    {
                        objCrmCuenta.Archivos = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasArchivos>>();
                        _containerCrmCuenta = objCrmCuenta.Archivos;
                    }
                    GrdMgr.SetSource(typeof(CrmCuentasArchivos), _containerCrmCuenta);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                   
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                   
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a CRM opportunity, which was looked up by id and version.
        /// </summary>
        private void CrmOportunidadReLoadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objCrmOportunidad.Imagenes = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesArchivos>>();
                        _containerCrmOportunidad = objCrmOportunidad.Imagenes;
                    }
                    else
                    {
                        objCrmOportunidad.Archivos = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesArchivos>>();
                        _containerCrmOportunidad = objCrmOportunidad.Archivos;
                    }
                    GrdMgr.SetSource(typeof(CrmOportunidadesArchivos), _containerCrmOportunidad);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                    
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                   
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a CRM activity, storing the result in
        /// cRMActividadArchivoContainer.
        /// </summary>
        private void readCRMActividadArchivoByActividadCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objCRMActividad.Imagenes = clientEventArgs.LoadResult<BusinessContainer<CRMActividadArchivo>>();
                        cRMActividadArchivoContainer = objCRMActividad.Imagenes;
                    }
                    else
                    {
                        objCRMActividad.Archivos = clientEventArgs.LoadResult<BusinessContainer<CRMActividadArchivo>>();
                        cRMActividadArchivoContainer = objCRMActividad.Archivos;
                    }
                    GrdMgr.SetSource(typeof(CRMActividadArchivo), cRMActividadArchivoContainer);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {
                    
                        IsBusy = false;
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                   
                }
            });
        }

        /// <summary>
        /// Follows the same steps for a warehouse article. Non-image results go to Documentos,
        /// matching the collection LoadGrid chose.
        /// </summary>
        private void readAlmArticuloArchivoByArticuloCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objAlmArticulo.Imagenes = clientEventArgs.LoadResult<BusinessContainer<AlmArticuloArchivo>>();
                        almArticuloArchivoContainer = objAlmArticulo.Imagenes;
                    }
                    else
                    {
                        objAlmArticulo.Documentos = clientEventArgs.LoadResult<BusinessContainer<AlmArticuloArchivo>>();
                        almArticuloArchivoContainer = objAlmArticulo.Documentos;
                    }
                    GrdMgr.SetSource(typeof(AlmArticuloArchivo), almArticuloArchivoContainer);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {

                    IsBusy = false;
                    Exception f = clientEventArgs.ReturnValue as Exception;

                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();

                }
            });
        }

        /// <summary>
        /// Follows the same steps for a purchase order. Non-image results go to Documentos, and the
        /// grid is bound as PedidoDeCompraArchivo rows so the purchase-order column names apply.
        /// </summary>
        private void readPedidoDeCompraArchivoCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (TipoAdjunto == TIPO_ADJUNTO_IMAGEN)
                    {
                        objPedidoDeCompra.Imagenes = clientEventArgs.LoadResult<BusinessContainer<PedidoDeCompraArchivo>>();
                        pedidoDeCompraArchivoContainer = objPedidoDeCompra.Imagenes;
                    }
                    else
                    {
                        objPedidoDeCompra.Documentos = clientEventArgs.LoadResult<BusinessContainer<PedidoDeCompraArchivo>>();
                        pedidoDeCompraArchivoContainer = objPedidoDeCompra.Documentos;
                    }
                    GrdMgr.SetSource(typeof(PedidoDeCompraArchivo), pedidoDeCompraArchivoContainer);
                    GrdMgr.Refresh();
                    EndReloadGrid(sender, null);
                }
                else
                {

                    IsBusy = false;
                    Exception f = clientEventArgs.ReturnValue as Exception;

                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();

                }
            });
        }

        /// <summary>
        /// Adds nothing to the base disposal; the containers, owner references and event fields are
        /// left as they are.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// The last name passed to CrearDirectorio, kept so the callback can hand it to
        /// CarpetaCreada. A second call made before the first reply arrives changes the name that
        /// reply reports.
        /// </summary>
        string directoryName;
        /// <summary>
        /// Asks the server to create a directory with the given name. The callback sets IsBusy to
        /// false when the reply arrives.
        /// </summary>
        internal void CrearDirectorio(string directoryName)
        {
            this.directoryName = directoryName;
            BrickControlService.Begin("CreateServerDirectory", CreateServerDirectoryBCtlCallback, null, directoryName);
        }

        private void CreateServerDirectoryBCtlCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // CarpetaCreada receives the directory name as its sender argument and null
                    // event args, so handlers read the name from sender.
                    CarpetaCreada(directoryName, null);
                }
                else
                {
                    
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    
                    // TerminarAnimacionEspera is raised here only on failure, after the message
                    // box is shown.
                    TerminarAnimacionEspera(null, null);
                }
            });
        }

        /// <summary>
        /// Asks the server to store the files found under ruta as attachments of the current owner.
        /// Each SaveDirectoryFiles call sends eleven positional values: the path, the owner code as
        /// text, TipoAdjunto, Entidad, an empty string, a sixth string that is empty or carries a
        /// user value, and five trailing slots that only invoices fill completely. Reordering any
        /// argument changes what the server receives.
        /// </summary>
        internal void GrabarArchivos(string ruta)
        {

            switch (Entidad.ToUpper())
            {
                case "CLIENTE":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, ((ClienteTerceros)objClienteTercerosBCtl).Codigo.ToString(), TipoAdjunto, Entidad, string.Empty, string.Empty, null, null, null, null, null);
                    break;
                case "PROVEEDOR":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, ((Proveedor)objProveedorBCtl).Codigo.ToString(), TipoAdjunto, Entidad, string.Empty, string.Empty, null, null, null, null, null);
                    break;
                case "EMPRESA":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, ((Empresa)objEmpresaBCtl).CodEmpresa.ToString(), TipoAdjunto, Entidad, string.Empty, string.Empty, null, null, null, null, null);
                    break;
                case "TRABAJADOR": //TRABAJADORES
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, ((Trabajador)objTrabajadorBCtl).Orden.ToString(), TipoAdjunto, Entidad, string.Empty, string.Empty, null, null, null, null, null);
                    break;
                case "PROYECTO":
                    // Projects put a value from UserInfo in the sixth slot, where the client,
                    // supplier, company and worker cases send an empty string and the CRM and
                    // warehouse cases send the owner's Usuario.
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, ((Obra)objObraBCtl).Codigo.ToString(), TipoAdjunto, Entidad, string.Empty, UserInfo.AdminGoogleMail, null, null, null, null, null);
                    break;
                case "FACTURACOMPRA":
                    // The owner-code slot is empty for invoices, which are identified by the five
                    // trailing values: company, invoice date, number, supplier code as text and
                    // document type.
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, string.Empty, TipoAdjunto, Entidad, string.Empty, string.Empty, objFacturaDeCompra.Empresa, objFacturaDeCompra.FechaFactura, objFacturaDeCompra.NroFactura, objFacturaDeCompra.CodProveedor.ToString(), objFacturaDeCompra.TipoDocumento);
                    break;
                case "CRMCONTACTO":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, objCrmContacto.Codigo.ToString(), TipoAdjunto, Entidad, string.Empty, objCrmContacto.Usuario, string.Empty, null, null, null, null);
                    break;
                case "CRMCUENTA":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, objCrmCuenta.Codigo.ToString(), TipoAdjunto, Entidad, string.Empty, objCrmCuenta.Usuario, string.Empty, null, null, null, null);
                    break;
                case "CRMOPORTUNIDADES":
                    // The opportunity version goes in the tenth slot, the one invoices use for the
                    // supplier code.
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, objCrmOportunidad.IdOportunidad.ToString(), TipoAdjunto, Entidad, string.Empty, objCrmOportunidad.Usuario, string.Empty, null, null, objCrmOportunidad.IdOportunidadVersion.ToString(), null);
                    break;
                case "CRMACTIVIDAD":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, objCRMActividad.IdActividad.ToString(), TipoAdjunto, Entidad, string.Empty, objCRMActividad.Usuario, null, null, null, null, null);
                    break;
                case "ALMARTICULO":
                    BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, ruta, objAlmArticulo.IdArticulo.ToString(), TipoAdjunto, Entidad, string.Empty, objAlmArticulo.Usuario, null, null, null, null, null);
                    break;
                case "PEDIDODECOMPRA":
                    // Purchase orders send only the path, their three key values and TipoAdjunto
                    // to SavePedidoDeCompraArchivos, but the reply still goes to
                    // SaveDirectoryFilesBCtlCallback.
                    BrickControlService.Begin("SavePedidoDeCompraArchivos", SaveDirectoryFilesBCtlCallback, null, ruta, objPedidoDeCompra.CodEmpresa, objPedidoDeCompra.TipoDocumento, objPedidoDeCompra.NroCorrelativo, TipoAdjunto);
                    break;
            }
        }

        /// <summary>
        /// On success it raises ArchivosGrabados before calling ReLoadGrid, so the host learns of
        /// the save first and the grid then picks up the stored files through the reload callbacks.
        /// On failure it shows the error and raises TerminarAnimacionEspera instead.
        /// </summary>
        private void SaveDirectoryFilesBCtlCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    ArchivosGrabados(null, null);
                    ReLoadGrid();
                }
                else
                {
                  
                        Exception f = clientEventArgs.ReturnValue as Exception;

                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                   
                    TerminarAnimacionEspera(null, null);
                }
            });
        }

        /// <summary>
        /// Asks the server for a download address for one row's file. The row is cast to the type
        /// Entidad implies, and its identifier comes from IdArchivo, except CodArchivo for workers
        /// and Codigo for invoices. ViewFile also receives the user, the owner code (null for
        /// invoices) and Entidad, plus the opportunity version as the last value for CRM
        /// opportunities only. Purchase orders use ViewPedidoDeCompraArchivo with the order keys
        /// and the row's NroArchivo.
        /// </summary>
        internal void VerArchivo(Zalvovex.Renrerix.Core.BusinessObject bo, string usuario)
        {
            // Set in each case only so it can be sent as text. It stays empty for purchase orders,
            // which send NroArchivo directly.
            string idArchivo = string.Empty;
            switch (Entidad.ToUpper())
            {
                case "CLIENTE":
                    idArchivo = ((ArchivoTercero)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario,((ClienteTerceros)objClienteTercerosBCtl).Codigo.ToString(), idArchivo, Entidad,null);
                    break;
                case "PROVEEDOR":
                    idArchivo = ((ArchivoTercero)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario,((Proveedor)objProveedorBCtl).Codigo.ToString(), idArchivo, Entidad,null);
                    break;

                case "EMPRESA":
                    idArchivo = ((ArchivoEmpresa)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, ((Empresa)objEmpresaBCtl).CodEmpresa.ToString(), idArchivo, Entidad, null);
                    break;
                case "TRABAJADOR": //TRABAJADORES
                    // Worker rows carry CodArchivo instead of IdArchivo.
                    idArchivo = ((ArchivoTrabajador)bo).CodArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario,((Trabajador)objTrabajadorBCtl).Orden.ToString(), idArchivo, Entidad,null);
                    break;
                case "PROYECTO":
                    idArchivo = ((ArchivoObra)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario,((Obra)objObraBCtl).Codigo.ToString(), idArchivo, Entidad,null);
                    break;
                case "FACTURACOMPRA":
                    // Invoice rows are identified by Codigo, and the owner code is sent as null.
                    idArchivo = ((ArchivoFacturas)bo).Codigo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, null, idArchivo, Entidad,null);
                    break;
                case "CRMCONTACTO":
                    idArchivo = ((CrmContactosArchivos)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, objCrmContacto.Codigo.ToString(), idArchivo, Entidad, null);
                    break;
                case "CRMCUENTA":
                    idArchivo = ((CrmCuentasArchivos)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, objCrmCuenta.Codigo.ToString(), idArchivo, Entidad, null);
                    break;
                case "CRMOPORTUNIDADES":
                    idArchivo = ((CrmOportunidadesArchivos)bo).IdArchivo.ToString();
                    // The opportunity version fills the last argument, which every other ViewFile
                    // call leaves null.
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, objCrmOportunidad.IdOportunidad.ToString(), idArchivo, Entidad, objCrmOportunidad.IdOportunidadVersion.ToString());
                    break;
                case "CRMACTIVIDAD":
                    idArchivo = ((CRMActividadArchivo)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, objCRMActividad.IdActividad.ToString(), idArchivo, Entidad, null);
                    break;
                case "ALMARTICULO":
                    idArchivo = ((AlmArticuloArchivo)bo).IdArchivo.ToString();
                    BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, usuario, objAlmArticulo.IdArticulo.ToString(), idArchivo, Entidad, null);
                    break;
                case "PEDIDODECOMPRA":
                    BrickControlService.Begin("ViewPedidoDeCompraArchivo", VerArchivoBCtlCallback, null, objPedidoDeCompra.CodEmpresa, objPedidoDeCompra.TipoDocumento, objPedidoDeCompra.NroCorrelativo, ((PedidoDeCompraArchivo)bo).NroArchivo, usuario);
                    break;
            }
        }

        /// <summary>
        /// Ends the waiting animation first, whatever the outcome, and then either opens the
        /// returned address or shows an error.
        /// </summary>
        private void VerArchivoBCtlCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                TerminarAnimacionEspera(null, null);
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    string urlArchivo = clientEventArgs.LoadResult<string>();
                    // An empty address is treated as a failed download, and the user is asked to
                    // try later instead of being sent to it.
                    if (urlArchivo == string.Empty )
                    {
                        new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("El fichero no se puede descargar. Por favor intentelo mas tarde"), Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                    }
                    else
                    {
                        // HtmlPage's browser bridge is only available inside the browser. Out of
                        // browser, a MyHyperlinkButton is given the address with target _blank and
                        // ClickMe is called on it; inside the browser, the page window navigates
                        // to the address.
                        if (Application.Current.IsRunningOutOfBrowser)
                        {
                            MyHyperlinkButton link = new MyHyperlinkButton();
                            link.NavigateUri = new Uri(urlArchivo);
                            link.TargetName = "_blank";
                            link.ClickMe();
                        }
                        else
                        {
                            HtmlPage.Window.Navigate(new Uri(urlArchivo), "blank");
                        }
                    }
                }
                else
                {
                    Exception f = clientEventArgs.ReturnValue as Exception;

                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), f.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                }
            });
                
        }

        internal void ClearRowSelector()
        {
            GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Works only for project owners because it casts objObraBCtl, so LoadGrid must have run
        /// with Entidad PROYECTO first. It sets IsBusy, and the reply fills Imagenes.
        /// </summary>
        public void loadImagenes()
        {
            IsBusy = true;
            BrickControlService.Begin("GetImagenesByObra", LoadImagenesCallback, null, ((Obra)objObraBCtl).Codigo, false);
        }

        private void LoadImagenesCallback(Object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The result is read as a List<string> and assigned through the Imagenes
                    // setter, so bound views receive the change.
                    Imagenes = clientEventArgs.LoadResult<List<string>>();
                }
                else
                {

                    Exception ex = clientEventArgs.ReturnValue as Exception;

                    // No message box is shown here. The exception is assigned to InformException,
                    // which is inherited from ViewModelBase.
                    InformException = ex;
                }
            });
                
            
        }
        #endregion



        /// <summary>
        /// Host callbacks raised by this view model: CarpetaCreada after a directory is created,
        /// ArchivosGrabados after files are saved, TerminarAnimacionEspera after a directory or
        /// save failure and after every view reply, and EndReloadGrid after a successful reload.
        /// They are plain delegate fields invoked directly, so the host must assign each one that
        /// the calls it makes can trigger.
        /// </summary>
        public EventHandler CarpetaCreada;
        public EventHandler ArchivosGrabados;
        public EventHandler TerminarAnimacionEspera;
        public EventHandler EndReloadGrid;
   
    }
}
