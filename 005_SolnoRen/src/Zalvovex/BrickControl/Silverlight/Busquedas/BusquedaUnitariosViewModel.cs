/*
 * Drives the search of AcopiodeNecesidades rows, limited by SelectedObra, PresuCod, CapituloCod,
 * DescompuestoCod and ContratoCod as set by the owner. init builds the grid through GrdMgr, so the
 * owner must assign GrdMgr first. firstLoad sends independent requests: one reads the most
 * specific parent entity so its name can be shown in EntidadRelacionada, and, when
 * UserData.AutoLoadGrid is on, a count call followed by a paged read fills the grid. The semaforo
 * counter tracks how many of those replies are still pending, so IsBusy drops only after the last
 * one. getSourceImagenUnitario picks each row's icon from its AnTipUni code, and aceptar hands the
 * selected row to the caller.
 */
using System;
using System.ServiceModel;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Windows.Utils;
using System.Resources;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	/// <summary>
	/// Búsqueda de los unitarios de una obra, capítulo o descompuesto.
	/// </summary>
    public class BusquedaUnitariosViewModel : ViewModelBase
    {
        /// <summary>
        /// Grid column keys; COL_IMAGEN matches the Imagen property that getSourceImagenUnitario
        /// writes on each row.
        /// </summary>
        private const string COL_NOMBRECOMPUESTO = "NombreCompuesto";
        private const string COL_IMAGEN = "Imagen";

        #region PROPIEDADES
            /// <summary>
            /// Assigned by the owning window before init; initGridUnitarios and the load methods
            /// use it with no null check.
            /// </summary>
            ZalvovexXamWebGridManager _grdMgr;
            public ZalvovexXamWebGridManager GrdMgr
            {
                get { return _grdMgr; }
                set {  _grdMgr = value; }
            }

            string _filtro;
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
            /// The string codes below go to both the count request and the page request. They also
            /// decide which parent entity firstLoad reads, checked from DescompuestoCod down to
            /// SelectedObra.
            /// </summary>
            string _selectedObra;
            public string SelectedObra
            {
                get { return _selectedObra; }
                set
                {
                    _selectedObra = value;
                    OnPropertyChanged("SelectedObra");
                }
            }

            string _presucod;
            public string PresuCod
            {
                get { return _presucod; }
                set
                {
                    _presucod = value;
                    OnPropertyChanged("PresuCod");
                }
            }

            string _capituloCod;
            public string CapituloCod
            {
                get { return _capituloCod; }
                set
                {
                    _capituloCod = value;
                    OnPropertyChanged("CapituloCod");

                }
            }

            string _descompuestoCod;
            public string DescompuestoCod
            {
                get { return _descompuestoCod; }
                set
                {
                    _descompuestoCod = value;
                    OnPropertyChanged("DescompuestoCod");
                }
            }

            /// <summary>
            /// Sent only with the grid requests; it plays no part in choosing the parent entity.
            /// </summary>
            int _codContrato;
            public int ContratoCod
            {
                get { return _codContrato; }
                set
                {
                    _codContrato = value;
                    OnPropertyChanged("ContratoCod");
                }
            }

            /// <summary>
            /// Filled by readObjectCallback with the display name of the parent entity that was
            /// read.
            /// </summary>
            private String entidadRelacionada;
            /// <summary>
            /// Entidad relacionada, puede ser Obra, capitulo o partida
            /// </summary>
            public String EntidadRelacionada
            {
                get
                {
                    return entidadRelacionada;
                }
                set
                {
                    entidadRelacionada = value;
                    OnPropertyChanged("EntidadRelacionada");
                }
            }


            /// <summary>
            /// Starts empty so the grid has a source from initGridUnitarios on; each page load
            /// replaces it.
            /// </summary>
            private BusinessContainer<AcopiodeNecesidades> _containerUnitarios = new BusinessContainer<AcopiodeNecesidades>();

            /// <summary>
            /// Number of replies firstLoad still waits for before IsBusy may turn false. It is 2
            /// when AutoLoadGrid is on and a parent code is set, 1 when only one of those holds,
            /// and 0 when neither does. Once it reaches 0, later page reads clear IsBusy directly.
            /// </summary>
            private int semaforo;
        #endregion PROPIEDADES


        /// <summary>
        /// Constructor vacío, carga los valores por defecto
        /// </summary>
        public BusquedaUnitariosViewModel():base()
        {
            // Sets the field directly, so no Filtro change notification is raised here; Filtro
            // starts empty rather than null for the service calls.
            _filtro = String.Empty;
        }

        /// <summary>
        /// Inicializaicón de variables
        /// </summary>
        /// <param name="uiThread">UI Thread de la aplicacion</param>
        public override void init(Dispatcher uiThread)
        {
            // The base setup runs before the grid is built; building the grid needs GrdMgr, which
            // the owner must already have assigned.
            base.init(uiThread);
            initGridUnitarios();
        }

        /// <summary>
        /// Obtiene la imagen del tipo de elemento
        /// </summary>
        public String getSourceImagen(String tipo)
        {
            // Unknown codes give an empty string. The code is trimmed first, so "MAT " still
            // matches and gives materiales.png. A null tipo makes Trim throw, and the catch turns
            // that into a translated MsgException and an empty result.
            String retorno = String.Empty;
            try
            {
                switch (tipo.Trim())
                {
                    case "MAO":
                        // Paths use the Silverlight resource form /Assembly;component/Path and
                        // point at images packaged in the SolnoRen assembly.
                        retorno = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                        break;
                    case "MAQ":
                        retorno = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                        break;
                    case "MAT":
                        retorno = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                        break;
                    case "GGE":
                        retorno = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                        break;
                    case "PAR":
                        retorno = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        break;
                    case "SUB":
                        retorno = "/SolnoRen;component/Imagenes/Presupuestos/subcontratas.png";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MsgException = Utility.Translator.Translate("Error al asignar imagenes a una linea");
            }
            return retorno;         
        }

        /// <summary>
        /// Asigna la imagen en función de AnTipUni
        /// </summary>
        public String getSourceImagenUnitario(Object objNodo)
        {
            // Anything that is not an AcopiodeNecesidades, null included, gets an empty string and
            // is left untouched.
            String retorno = String.Empty;
            try
            {
                if (objNodo is AcopiodeNecesidades)
                {
                    AcopiodeNecesidades objUnitario = (AcopiodeNecesidades)objNodo;

                    // Same code-to-image table as getSourceImagen, applied to the row's trimmed
                    // AnTipUni.
                    switch (objUnitario.AnTipUni.Trim())
                    {
                        case "MAO":
                                 retorno = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                            break;
                        case "MAQ":
                                 retorno = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                            break;
                        case "MAT":
                                 retorno = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                            break;
                        case "GGE":
                                 retorno = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                            break;
                        case "PAR":
                                 retorno = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                            break;
                        case "SUB":
                                 retorno = "/SolnoRen;component/Imagenes/Presupuestos/subcontratas.png";
                            break;
                        default:
                            break;
                    }

                    // Besides being returned, the path is stored on the row under Imagen, the same
                    // key the image column uses.
                    objUnitario.Imagen = retorno;
                }
              
            }
            catch (Exception ex)
            {
                // A failure such as a null AnTipUni becomes a translated MsgException, and the row
                // keeps its previous Imagen.
                MsgException = Utility.Translator.Translate("Error al asignar imagenes a los Unitarios");
            }
            return retorno;
        }

        /// <summary>
        /// Inicializa el grid de Unitarios
        /// </summary>
        private void initGridUnitarios()
        {
            try
            {
                _grdMgr.Autosave = false;
                _grdMgr.AllowRecordFilter = false;
                _grdMgr.AllowSorting = false;
                _grdMgr.AllowGroupBy = false;
                _grdMgr.AllowPagination = false;
                _grdMgr.UseAddRowFeature = false;
                // This later assignment overrides the earlier false, so record filtering ends up
                // enabled.
                _grdMgr.AllowRecordFilter = true;
               	_grdMgr.ClearColumns();

                // Name column: 400 wide, at least 70, read-only.
                ZalvovexXamWebGridManager.StructColumnInfo columnInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                columnInfo.LayoutName = "";
                columnInfo.ColumnName = COL_NOMBRECOMPUESTO;
                columnInfo.ColumnCaption = Utility.Translator.Translate("Unitario");
                columnInfo.Width = 400;
                columnInfo.MinWidth = 70;
                columnInfo.MaxLength = 110;
                columnInfo.ReadOnly = true;
                _grdMgr.AddVisibleColumn(columnInfo);

                // A new instance starts from default settings, so nothing from the name column
                // carries into the image column.
                columnInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                columnInfo.LayoutName = "";
                columnInfo.ColumnName = COL_IMAGEN;
                columnInfo.ColumnCaption = string.Empty;
                columnInfo.IsColumnExtern = true;
                columnInfo.ReadOnly = true;
                columnInfo.IsImage = true;
                columnInfo.Width = 30;
                _grdMgr.AddVisibleColumn(columnInfo);

                // The grid is bound to an empty container before Start, so it has a source until
                // the first page arrives.
                _containerUnitarios = new BusinessContainer<AcopiodeNecesidades>();
                _grdMgr.SetSource(_containerUnitarios);
                _grdMgr.Start();
            }
            catch (Exception ex)
            {
                this.InformException = ex;                
            }
           
        }

        /// <summary>
        /// Query que buscar los datos dela Obra, capitulo o descompuesto que es a la que pertencen los unitarios
        /// </summary>
        public void firstLoad()
        {
            // One reply is expected from the parent read and, with AutoLoadGrid on, one more from
            // the grid read. If no code is set, the parent read is skipped and the count drops by
            // one.
            semaforo = Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid?2:1;
            // The most specific code wins: a descompuesto is read first, then a capítulo, then the
            // obra. readObjectCallback checks the codes in the same order to know which type came
            // back.
            if (!String.IsNullOrEmpty(DescompuestoCod))
                BrickControlService.Begin("ReadDescompuestoByCapitulo", readObjectCallback, null, SelectedObra, PresuCod, CapituloCod, DescompuestoCod);
            else if (!String.IsNullOrEmpty(CapituloCod))
                BrickControlService.Begin("ReadCapitulo", readObjectCallback, null, SelectedObra, PresuCod, CapituloCod);
            else if (!String.IsNullOrEmpty(SelectedObra))
                BrickControlService.Begin("ReadObraBCtlByUsuario", readObjectCallback, null, SelectedObra,String.Empty );
            else
                semaforo--;
          
            if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
            {
                // Restarts paging before the count-and-read chain, as the window's search handlers
                // do.
                _grdMgr.BeginPagination();
                loadDatosGridUnitarios();
            }
        }


        /// <summary>
        /// Recoge la información de la obra, capitulo o descompuesto del que cuelgan los unitarios
        /// </summary>
        private void readObjectCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Each parent reply lowers semaforo, and the reply that brings it to 0 clears
                    // IsBusy. For example, with AutoLoadGrid on and a CapituloCod, this reply
                    // takes it from 2 to 1 if it answers first, or from 1 to 0 if the grid read
                    // already did.
                    lock (this)
                    {
                        this.semaforo--;
                        if (this.semaforo == 0)
                        {
                            this.IsBusy = false;
                        }
                    }

                    // Server errors arrive as the ReturnValue and are rethrown into the catch,
                    // which clears IsBusy and reports them.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (Exception)clientEventArgs.ReturnValue;
                    else
                    {
                        // When the codes come from the window's constructor, blank values are
                        // already empty strings, so these whitespace tests pick the same branch as
                        // the empty-string tests in firstLoad.
                        if (!String.IsNullOrWhiteSpace(DescompuestoCod))
                        {
                            Descompuesto objDescompuesto = clientEventArgs.LoadResult<Descompuesto>();
                            // A null result leaves EntidadRelacionada unchanged.
                            if(objDescompuesto != null)
                                EntidadRelacionada = objDescompuesto.DescripcionDescompuesto_CodigoDescompuesto;
                        }
                        else if (!String.IsNullOrWhiteSpace(CapituloCod))
                        {
                            Capitulo objCapitulo = clientEventArgs.LoadResult<Capitulo>();
                            if(objCapitulo != null)
                                EntidadRelacionada = objCapitulo.NombreCompuesto;
                        }
                        else if (!String.IsNullOrWhiteSpace(SelectedObra))
                        {
                            ObraBCtl objObraBCtl = clientEventArgs.LoadResult<ObraBCtl>();
                            if (objObraBCtl != null)
                                EntidadRelacionada = objObraBCtl.DescripcionObra_CodigoObra;
                        }

                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Carga los datos de los Unitarios BCTL del grid
        /// </summary>
        public void loadDatosGridUnitarios()
        {
            // Stays true until readUnitariosBCtlCallback runs or something in the chain fails.
            this.IsBusy = true;
            try
            {
                // First step of the chain: count the rows matching the six criteria;
                // countUnitariosBCtlCallback then asks for the page.
                BrickControlService.Begin("countAcopiodeNecesidades", countUnitariosBCtlCallback, null, SelectedObra,PresuCod,CapituloCod,DescompuestoCod,ContratoCod,Filtro);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.InformException = ex;
            }
        }





        /// <summary>
        /// Respuesta al servidor del método countAcopiodeNecesidades
        /// </summary>
        private void countUnitariosBCtlCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // A server error comes back as the ReturnValue and is rethrown so the catch
                    // clears IsBusy and reports it.
                    if (clientEventArgs.ReturnValue is Exception) throw (FaultException)clientEventArgs.ReturnValue;
                    else
                    {
                        // The total is stored before BeginCount and EndCount are read, and the
                        // page request repeats the same six criteria as the count.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("readAcopNecePagination", readUnitariosBCtlCallback, null, SelectedObra, PresuCod, CapituloCod, DescompuestoCod, ContratoCod,Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Respuesta al servidor del método readAcopNecePagination
        /// </summary>
        private void readUnitariosBCtlCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // During firstLoad this reply lowers semaforo and clears IsBusy only if the
                    // parent read has already answered. Once semaforo is 0, as on every later
                    // search or page change, IsBusy is cleared straight away.
                    lock(this)
                    {
                        if(this.semaforo>0)
                        {
                            this.semaforo--;
                            if(this.semaforo==0)
                            {
                                this.IsBusy = false;
                            }
                        }
                        else
                            this.IsBusy = false;
                    }
                    // IsBusy is already settled above, so the catch only reports the error.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;
                    else
                    {
                        // The returned page replaces the container and is rebound to the grid;
                        // rows get their icons as the window initializes them.
                        _containerUnitarios = clientEventArgs.LoadResult<BusinessContainer<AcopiodeNecesidades>>();
                        this._grdMgr.SetSource(_containerUnitarios);
                        this._grdMgr.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Devuelve el unitario seleccionado
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            // Nothing is raised without a selected row or a handler. The CodeDescription holds
            // AnUniCod as Code, DescripcionUnitario as Description and the row itself, and it is
            // passed as sender.
            AcopiodeNecesidades acopiodeNecesidades = (AcopiodeNecesidades)GrdMgr.GetSelectedObject();
            if (acopiodeNecesidades != null && OnSelected!=null)
            {
                CodeDescription cd = new CodeDescription() { Code = acopiodeNecesidades.AnUniCod, Description = acopiodeNecesidades.DescripcionUnitario, SelectedObject = acopiodeNecesidades };
                OnSelected(cd, new EventArgs());
            }
        }

    }
}
