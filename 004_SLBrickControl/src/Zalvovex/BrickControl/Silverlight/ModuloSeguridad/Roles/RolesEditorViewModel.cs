/*
 * Edits one security role: a code, a description and a tree of screen permissions built from the
 * current user's available screens. nuevoRol or editarRol set the mode and start a service read.
 * The callbacks move to the UI thread, rebuild the tree through load, check the role's granted
 * screens in editado mode, publish the tree and raise OnLoadFinish. guardar gathers the checked
 * leaves into Rol's permission list. A new role's code is first checked for existence on the
 * server, and only when it is free does RolBCtlSaved receive the role; an edited role goes to
 * RolBCtlSaved at once. The Codigo and Descripcion setters and existenDatosErroneos fill the
 * Error* properties, which raise change notifications.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ServiceModel;

using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;


using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Auxiliares;

using Zalvovex.Renrerix.Utils.WCF;

using Infragistics.Controls.Menus;



using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.Presentation.Mensajes;

using SlBrickControl.Imagenes;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles
{
    public class RolesEditorViewModel : ViewModelBase
    {
        #region Attributes

        /// <summary>
        /// Mode of the editor. nuevo lets the code be typed and makes guardar build a fresh
        /// RolBCtl. editado keeps the code read-only, pre-checks the role's permissions in the tree
        /// and marks the existing Rol as Modified.
        /// </summary>
        public enum TIPO_ROL
        {
            nuevo = 0,
            editado = 1,
        };

        /// <summary>
        /// Raised when the role is ready to be persisted: at once for an edited role, or after the
        /// server confirms that a new role's code is unused. Nothing in this class writes the role
        /// itself.
        /// </summary>
        public delegate void OnRolSaved(RolBCtl rol, TIPO_ACCION_POSTERIOR accion);
        public event OnRolSaved RolBCtlSaved;

        /// <summary>
        /// Raised after the permission tree has been published and also after a failed read, so
        /// listeners learn that the load ended either way.
        /// </summary>
        public event EventHandler OnLoadFinish;
        /// <summary>
        /// Follow-up action passed to guardar and handed back unchanged through RolBCtlSaved.
        /// </summary>
        TIPO_ACCION_POSTERIOR _accion;

        private TIPO_ROL _tipoRol;

        BusinessContainer<RolPermiso> _permisos;

        /// <summary>
        /// Collection exposed for binding; load and save both set it to the same elements
        /// collection.
        /// </summary>
        private ObservableCollection<XamTreeItem> _treeItemsSource;

        /// <summary>
        /// Working tree rebuilt by load; activarItemTree and activarNodo search only this
        /// collection.
        /// </summary>
        private ObservableCollection<XamTreeItem> elements;

        private string _codRol;
        private string _descRol;
        private bool _ronly;

        //Info error
        private string _errCodigo;
        private string _errTypeCodigo;
        private string _errDescripcion;
        private string _errTypeDescripcion;

        /// <summary>
        /// Role being edited. editarRol sets it, guardar replaces it with a new RolBCtl in nuevo
        /// mode, and the existence check and the save event read it.
        /// </summary>
        public RolBCtl Rol { get; set; }
    

        public TIPO_ROL TipoRol
        {
            get { return this._tipoRol; }
        }
       #endregion

        #region Propiedades USuario
 
        public string Codigo
        {
            get
            {
                return this._codRol;
            }

            // Each assignment first clears the code error, then flags a null or empty value with
            // message B098. Only a non-empty value sets HasDataChanged, so emptying the field
            // never counts as a change on its own. Whitespace-only values pass here;
            // existenDatosErroneos catches them.
            set
            {
                this.ErrorCodigo = string.Empty;
                this.ErrorTypeCodigo = string.Empty;

                if (String.IsNullOrEmpty(value))
                {
                    this.ErrorTypeCodigo = "Error";
                    this.ErrorCodigo = Mensajes.get("B098");                
                }
                else
                {
                    HasDataChanged = true;
                }

                this._codRol = value;
                OnPropertyChanged("Codigo");
            }
        }
 
        public string Descripcion
        {
            get
            {
                return this._descRol;
            }

            // Same rule as Codigo, applied to the description error properties.
            set
            {
                this.ErrorDescripcion = string.Empty;
                this.ErrorTypeDescripcion = string.Empty;

                if (String.IsNullOrEmpty(value))
                {
                    this.ErrorTypeDescripcion = "Error";
                    this.ErrorDescripcion = Mensajes.get("B098");
                }
                else
                {
                    HasDataChanged = true;                
                }

                this._descRol = value;
                OnPropertyChanged("Descripcion");
            }
        }
        /// <summary>
        /// True at construction and after editarRol, which keeps the code locked; nuevoRol clears
        /// it.
        /// </summary>
        public bool IsROnly
        {
            get
            {
                return this._ronly;
            }

            set
            {
                this._ronly = value;
                OnPropertyChanged("IsROnly");
            }
        }
        #endregion

        #region Propiedades de error

        /// <summary>
        /// Rechecks a code value without storing it. Unlike the setter, it leaves ErrorTypeCodigo
        /// as it was when the value is valid and never touches HasDataChanged.
        /// </summary>
        public void updateCodigo(string value)
        {
            this.ErrorCodigo = string.Empty;
            if (String.IsNullOrEmpty(value))
            {
                this.ErrorTypeCodigo = "Error";
                this.ErrorCodigo = Mensajes.get("B098");
            }
        }

        /// <summary>
        /// Description counterpart of updateCodigo, with the same behaviour.
        /// </summary>
        public void updateDescripcion(string value)
        {
            this.ErrorDescripcion = string.Empty;
            if (String.IsNullOrEmpty(value))
            {
                this.ErrorTypeDescripcion = "Error";
                this.ErrorDescripcion = Mensajes.get("B098");
            }
        }

        public string ErrorCodigo
        {
            get
            {
                return this._errCodigo;
            }

            set
            {
                this._errCodigo = value;
                OnPropertyChanged("ErrorCodigo");
            }
        }
        public string ErrorTypeCodigo
        {
            get
            {
                return this._errTypeCodigo;
            }

            set
            {
                this._errTypeCodigo = value;
                OnPropertyChanged("ErrorTypeCodigo");
            }
        }
        public string ErrorDescripcion
        {
            get
            {
                return this._errDescripcion;
            }

            set
            {
                this._errDescripcion = value;
                OnPropertyChanged("ErrorDescripcion");
            }
        }
        public string ErrorTypeDescripcion
        {
            get
            {
                return this._errTypeDescripcion;
            }

            set
            {
                this._errTypeDescripcion = value;
                OnPropertyChanged("ErrorTypeDescripcion");
            }
        }
        #endregion

        #region Propiedadesa Treeview
        public ObservableCollection<XamTreeItem> TreeItemsSource
        {
            get { return _treeItemsSource; }
            set
            {
                _treeItemsSource = value;
                OnPropertyChanged("TreeItemsSource");
            }
        }

        #endregion

        #region Propiedad HasDataChanged
        /// <summary>
        /// Set by the Codigo and Descripcion setters on non-empty input and reset after each
        /// programmatic load, so guardar only proceeds once a value was entered after the last
        /// load.
        /// </summary>
        public bool HasDataChanged { get; set; }
        #endregion
        #region Propiedad Hay Errores
        /// <summary>
        /// True when the last existence check found that the new code is already taken.
        /// </summary>
        public bool HayErrores { get; set; }
        #endregion
        #region Constructor RolesEditorViewModel


        /// <summary>
        /// Starts in nuevo mode with the code locked; nothing is loaded until nuevoRol, editarRol
        /// or readRol is called.
        /// </summary>
        public RolesEditorViewModel()
        {
            elements = new ObservableCollection<XamTreeItem>();
            HasDataChanged = false;
            IsROnly = true;
            _tipoRol = TIPO_ROL.nuevo;
            HayErrores = false;
        }
        #endregion

        #region Métodos Públicos
         #region clearErrors
        /// <summary>
        /// Resets the two message texts only; ErrorTypeCodigo and ErrorTypeDescripcion keep their
        /// last value.
        /// </summary>
        private void clearErrors()
        {
            this.ErrorCodigo = string.Empty;
            this.ErrorDescripcion = string.Empty;

        }
        #endregion
        #region nuevoRol

        public void nuevoRol()
        {
            try
            {

                IsBusy = true;
                IsROnly = false;
                _tipoRol = TIPO_ROL.nuevo;
                // Nulling the fields through the setters raises B098 errors, which clearErrors
                // then wipes from the messages.
                this.Codigo = null;
                this.Descripcion = null;
                clearErrors();
                // The returned permissions check nothing, because loadRolPermisos applies them
                // only in editado mode. HasDataChanged is reset so that an untouched form is not
                // saved.
                BrickControlService.Begin("ReadPermisosBCtlByDesc", readRolesPermisosCallback, null, new object[] { string.Empty, -1 });
                HasDataChanged = false;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region editarRol
        /// <summary>
        /// Copying the role's values through the setters sets HasDataChanged, so it is reset to
        /// false afterwards. The permission read then fills and checks the tree through
        /// readRolesPermisosCallback.
        /// </summary>
        public void editarRol(RolBCtl rol)
        {
            try
            {
                _tipoRol = TIPO_ROL.editado;
                IsBusy = true;
                IsROnly = true;
                Rol = rol;
                this.Codigo = Rol.Codigo;
                this.Descripcion = Rol.Denominacion;
                clearErrors();
                HasDataChanged = false;
                BrickControlService.Begin("ReadPermisosBCtlByRoleId", readRolesPermisosCallback, null, new object[] { Rol.Codigo });
             
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region readRol
        /// <summary>
        /// In editado mode it reloads the whole role from the server and rebuilds the tree from its
        /// RolPermisos. Otherwise it assigns empty strings through the setters, which sets the B098
        /// errors. It then rebuilds elements locally, without publishing it to TreeItemsSource and
        /// without raising OnLoadFinish.
        /// </summary>
        public void readRol()
        {
            try
            {
                if (_tipoRol == TIPO_ROL.editado)
                {
                    BrickControlService.Begin("ReadRolBCtl", readRolBCtlCallback, null, new object[] { Rol.Codigo });
                  
                    
                }
                else
                {                   
                    this.Descripcion = string.Empty;
                    this.Codigo = string.Empty;
                    load();
                    
                  
                }
             
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        
        }
        #endregion

        #region existsRol
        /// <summary>
        /// Asks the server whether a role with this code already exists; existsRolBCtlCallback
        /// decides whether the save goes ahead.
        /// </summary>
        private void existsRol()
        {
            try
            {
                BrickControlService.Begin("ExistsRolBCtl", existsRolBCtlCallback, null, new object[] {Rol.Codigo });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }

         }
        #endregion 

        #region writeRol
        /// <summary>
        /// A New role must pass the existence check first. A modified role is handed to
        /// RolBCtlSaved at once, and HasDataChanged is cleared so that a second guardar does
        /// nothing.
        /// </summary>
        private void writeRol()
        {
            try
            {
                if (this.Rol.PersistenceState == PersistenceStateEnum.New)
                {
                    existsRol();
                }
                else
                {
                    HasDataChanged = false;
                    if (RolBCtlSaved != null)
                        RolBCtlSaved(Rol, _accion);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        
        }
        #endregion


        /// <summary>
        /// Rebuilds elements from scratch out of the user's screens, keeping only available nodes.
        /// An unavailable node drops its whole subtree, because its children are never visited.
        /// </summary>
        private void load()
        {
            try
            {
                elements.Clear();
                foreach (NodoInfoBCtl nodo in UserInfo.Pantallas.Values)
                {
                    if (nodo.IsDisponible)
                    {
                        elements.Add(procesarNodosPreOrden(nodo));
                    }
                }
                
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Pre-order build: the parent item is created before its available children are appended
        /// recursively, so the item tree mirrors the node tree without the unavailable branches.
        /// </summary>
        private XamTreeItem procesarNodosPreOrden(NodoInfoBCtl nodo)
        {
            XamTreeItem uiNodo = createTreeItem(nodo);
            foreach (NodoInfoBCtl child in nodo.Hijos)
            {
                if (child.IsDisponible)
                {
                    uiNodo.Items.Add(procesarNodosPreOrden(child));
                }
            }

            return uiNodo;
        }

        /// <summary>
        /// Items start unchecked. Only a leaf with a non-empty Extra gets an icon, built from Extra
        /// at 20 by 20 for both the collapsed and the expanded state.
        /// </summary>
        private XamTreeItem createTreeItem(NodoInfoBCtl nodo)
        {
            XamTreeItem item = new XamTreeItem();
            item.Header = Utility.Translator.Translate(nodo.Descripcion);
            item.Tag = nodo.Tag;
            item.IsChecked = false;
            if (nodo.Hijos.Count == 0 && nodo.Extra.Length > 0)
            {
                item.CollapsedIcon = ImageManager.Instance.crearImagen(nodo.Extra, 20, 20);
                item.ExpandedIcon = ImageManager.Instance.crearImagen(nodo.Extra, 20, 20);
            }

            return item;
        }

        #region activarItemTree
        /// <summary>
        /// Takes the first top-level item whose Tag text occurs inside the permission code and
        /// searches only that branch. Example: for permission "SEG01" and top-level tags "VEN" then
        /// "SEG", the search enters "SEG". If no top-level tag occurs in the code, nothing is
        /// checked.
        /// </summary>
        private void activarItemTree(string codPermiso)
        {
            foreach (XamTreeItem nodo in elements)
            {
                if (codPermiso.Contains(nodo.Tag.ToString()))
                {
                    activarNodo(codPermiso, nodo);
                    return;
                }
            }
        }
        #endregion

        #region activarNodo
        /// <summary>
        /// Depth-first search that checks the item whose Tag equals the key exactly. The return
        /// value reports only whether this item itself matched. The sibling loop therefore stops
        /// when a direct child matches, but keeps going when the match sat deeper in that child's
        /// subtree.
        /// </summary>
        private bool activarNodo(string skey, XamTreeItem nodo)
        {
            if (nodo.Tag.ToString() == skey)
            {
                nodo.IsChecked = true;
            }
            else
            {

                for (int i = 0; i < nodo.Items.Count; i++)
                {
                    XamTreeItem item = nodo.Items[i] as XamTreeItem;
                    if (activarNodo(skey, item))
                        break;
                }

               
            }

            return nodo.Tag.ToString() == skey;
        }
        #endregion



        #endregion


        #region Métodos privados

        #region readRolBCtlCallback
        /// <summary>
        /// All work is queued on the UI thread. On success the description is refreshed and
        /// loadRolPermisos raises OnLoadFinish; on failure this method raises it, so it fires once
        /// on either path. HasDataChanged is reset after the Descripcion setter has set it.
        /// </summary>
        private void readRolBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            try
            {
                UiThread.BeginInvoke(() =>
                {
                    if (!(ea.ReturnValue is Exception))
                    {
                        RolBCtl rol = ea.LoadResult<RolBCtl>();
                        this.Descripcion = rol.Denominacion;
                        loadRolPermisos(rol.RolPermisos);
                    }
                    else
                    {
                        Exception detail = ea.ReturnValue as Exception;
                        InformException = detail;
                    }
                    HasDataChanged = false;
                    IsBusy = false;
                    if (ea.ReturnValue is Exception && OnLoadFinish != null)
                        OnLoadFinish(null, new EventArgs());
                }
                );
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region readRolesPermisosCallback
        /// <summary>
        /// Same UI-thread pattern for the permission list requested by nuevoRol and editarRol.
        /// OnLoadFinish comes from loadRolPermisos on success and from here on failure.
        /// </summary>
        private void readRolesPermisosCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs ea)
        {
            try
            {
                UiThread.BeginInvoke(() =>
                {
                    if (!(ea.ReturnValue is Exception))
                    {
                        loadRolPermisos(ea.LoadResult<BusinessContainer<RolPermiso>>());
                    }
                    else
                    {
                        Exception detail = ea.ReturnValue as Exception;
                        InformException = detail;
                    }

                    IsBusy = false;
                    if (ea.ReturnValue is Exception && OnLoadFinish != null)
                        OnLoadFinish(null, new EventArgs());
                }
                );
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        
        }
        #endregion

        #region loadRolPermisos
        /// <summary>
        /// Queued again on the UI thread. It rebuilds elements, checks each permission's CodVentana
        /// only in editado mode, publishes elements and raises OnLoadFinish. In nuevo mode the
        /// permissions passed in are never read.
        /// </summary>
        private void loadRolPermisos(BusinessContainer<RolPermiso> permisos)
        {
            try
            {
                UiThread.BeginInvoke(() =>
                {
                    load();
                    if (_tipoRol == TIPO_ROL.editado)
                    {
                        foreach (RolPermiso permiso in permisos)
                        {
                            activarItemTree(permiso.CodVentana);
                        }
                    }
                 
                    TreeItemsSource = elements;
                    IsBusy = false;
 
                    if (OnLoadFinish != null)
                        OnLoadFinish(null, new EventArgs());
                }
                );

            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region existsRolBCtlCallback
        /// <summary>
        /// The server returns a bool. false means the code is free, so the role goes to
        /// RolBCtlSaved. true sets HayErrores and puts message B0912 on the code. IsBusy is cleared
        /// on the taken and failure paths, but not when the save event is raised.
        /// </summary>
        private void existsRolBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {

            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    HayErrores = false;
                    if (!(bool)clientEventArgs.ReturnValue)
                    {
                        HasDataChanged = false;
                        if (RolBCtlSaved != null)
                            RolBCtlSaved(Rol, _accion);
                    }
                    else
                    {
                        HayErrores = true;
                        IsBusy = false;
                        this.ErrorCodigo = string.Empty;
                        this.ErrorTypeCodigo = string.Empty;
                        this.ErrorTypeCodigo = "Error";
                        this.ErrorCodigo = Mensajes.get("B0912");
                    }
                }
                else
                {
                    IsBusy = false;
                    Exception detail = clientEventArgs.ReturnValue as Exception;
                    InformException = detail;
                }
            }
            );
        }
        #endregion 

        #region existenDatosErroneos

        /// <summary>
        /// Validates the code, then the description, trimming each so that whitespace-only counts
        /// as empty. It stops at the first failure, so at most one field shows B098 per call.
        /// Returns true when something is wrong.
        /// </summary>
        public bool existenDatosErroneos()
        {
            clearErrors();
            if (Codigo == null || (Codigo != null && string.IsNullOrEmpty(Codigo.Trim())))
            {
                this.ErrorTypeCodigo = "Error";
                this.ErrorCodigo = Mensajes.get("B098");
                return true;
            }
            if (Descripcion == null || (Descripcion != null && string.IsNullOrEmpty(Descripcion.Trim())))
            {
                this.ErrorTypeDescripcion = "Error";
                this.ErrorDescripcion = Mensajes.get("B098");
                return true;
            }
            return false;
        }

        #endregion

        #region guardar
        /// <summary>
        /// Does nothing unless a field changed since the last load. It builds or updates Rol, then
        /// gathers the checked leaves of the bound tree into a new container that replaces
        /// Rol.RolPermisos. TreeItemsSource is then reassigned to elements, which raises its change
        /// notification after procesarNodo collapsed the items. Last, writeRol decides whether an
        /// existence check is needed.
        /// </summary>
        public void guardar(TIPO_ACCION_POSTERIOR accion)
        {
            try
            {

                if (!HasDataChanged) return;
                _accion = accion;
                if (_tipoRol == TIPO_ROL.nuevo)
                {
                    Rol = new RolBCtl();
                    Rol.PersistenceState = PersistenceStateEnum.New;
                    Rol.Codigo = Codigo;
                }
                else
                {
                    Rol.PersistenceState = PersistenceStateEnum.Modified;
                }
                Rol.Denominacion = Descripcion;
                IsBusy = true;
                BusinessContainer<RolPermiso> container = new BusinessContainer<RolPermiso>();
                foreach (XamTreeItem nodo in TreeItemsSource)
                {
                    procesarNodo(nodo, container);
                }
                //actualizamos el origen
                TreeItemsSource = elements;

                Rol.RolPermisos = container;

                this.writeRol();
             
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }
        #endregion

        #region procesarNodo

        /// <summary>
        /// IsChecked is three-state here: a leaf counts only when it is exactly true, and a child
        /// is entered when it is true or null. Example: a parent with checked leaf A and unchecked
        /// leaf B; A yields a RolPermiso with the role code and A's Tag, and B is skipped. Every
        /// child of a visited node is collapsed, whether it was checked or not.
        /// </summary>
        private void procesarNodo(XamTreeItem nodo, BusinessContainer<RolPermiso> container)
        {
            RolPermiso permiso = new RolPermiso();
            // si no hay hijos entonces mira si está cogido
            if (!nodo.HasChildren && nodo.IsChecked == true)
            {
                permiso = new RolPermiso(Rol.Codigo, nodo.Tag.ToString());
                container.Add(permiso);
            }
            else
            {
                foreach (XamTreeItem child in nodo.Items)
                {
                    if (child.IsChecked != false)
                    {
                        procesarNodo(child, container);
                    }

                    // quitamos la expansión del nodo
                    child.IsExpanded = false;
                }
            }
        }
        #endregion
        #endregion
    }

}
