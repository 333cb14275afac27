/*
 * Backs a paged CRM activity list: property setters write each filter choice into fixed slots of a
 * string array and a date array, and loadActividades sends copies of both, the tag parameters and
 * the grid's page window to the ReadCRMActividadByFiltersPagination service call. Service replies
 * arrive in callbacks that marshal onto the UI thread through UiThread.BeginInvoke before touching
 * the grid or bound properties. IsBusy is set before a list request and cleared in its callback,
 * so a second load during a pending one is ignored. The class also fills the AND/OR tag pickers,
 * maps activity codes to icons, patches rows after edits, and fetches the related account or
 * opportunity for subscribers of two public handlers.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Cuentas;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Oportunidades;
using Utility;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public class CRMActividadesListViewModel : ViewModelBase
    {
        /// <summary>
        /// Positional filter values sent to the server: 0 search text, 1 list type, 2 detail range,
        /// 5 state, 6 activity type, 7 priority, 8 Pais1, 9 IdIdioma, 10 user code, 20 activity
        /// type id. Slots 3, 4, 11 to 19 and 21 are never written here and go out as null.
        /// </summary>
        private string[] filtros;
        /// <summary>
        /// Date filters: slot 0 is FechaDesde and slot 1 is FechaHasta; slots 2 and 3 are never
        /// written here and keep default(DateTime).
        /// </summary>
        private DateTime[] filtrosFecha;
        /// <summary>
        /// Sent unchanged as the third service parameter of every list request; this class only
        /// passes it through.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        /// <summary>
        /// Entity key handed to ReadTagTipo so the server returns the tag values that belong to
        /// activities.
        /// </summary>
        private const string ENTIDAD = "CRMACTIVITY";
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Selects which tag picker readTagTipoCallback rebuilds: 0 rebuilds both, 1 only AND, 2
        /// only OR; any other value rebuilds neither.
        /// </summary>
        private int _loadTags;
        private string searchText;
        private KeyValuePair<string, string> selectedTipoListado;
        private KeyValuePair<string, string> selectedListaDetalle;
        private DateTime _FechaDesde;
        private DateTime _FechaHasta;
        private KeyValuePair<string, string> selectedTipoEstado;
        private KeyValuePair<string, string> selectedTipoActividad;
        private KeyValuePair<string, string> selectedTipoPrioridad;
        private string codigoUsuario;
        private ObservableCollection<KeyValuePair<string, string>> tipoListado;
        private ObservableCollection<KeyValuePair<string, string>> listaDetalle;
        private ObservableCollection<KeyValuePair<string, string>> tiposActividades;
        private ObservableCollection<KeyValuePair<string, string>> tiposEstados;
        private ObservableCollection<KeyValuePair<object, object>> tiposActividades1;
        private ObservableCollection<KeyValuePair<object, object>> tiposEstados1;
        private ObservableCollection<KeyValuePair<string, string>> tiposPrioridades;
        /// <summary>
        /// Zero means no activity-type id filter; IdActividadTipo turns it into a null slot rather
        /// than the text "0".
        /// </summary>
        private long idActividadTipo = 0;
        /// <summary>
        /// Invoked on the UI thread by readCrmCuentaCallback with the loaded CrmCuentas as the
        /// sender argument, so subscribers must cast sender to get the account.
        /// </summary>
        public EventHandler ehCargarCuenta;
        /// <summary>
        /// Invoked on the UI thread by readCrmOportunidadCallback with the loaded CrmOportunidades
        /// as sender and an empty EventArgs.
        /// </summary>
        public EventHandler ehCargarOportunidad;
        /// <summary>
        /// Current page of activities bound to the grid; it is replaced by each successful load or
        /// by loadEmpty, and stays null until one of them runs, which makes actualizarListado do
        /// nothing.
        /// </summary>
        private BusinessContainer<CRMActividad> cRMActividadContainer;
        /// <summary>
        /// Grid column keys; the image and tooltip ones match the CRMActividad properties that
        /// getImageSource fills, so renaming either side breaks the binding.
        /// </summary>
        private const string COLUMN1 = "ImagenPrioridad";
        private const string COLUMN2a = "ImagenTipoActividad";
        /// <summary>
        /// Passed to the type image column as its tooltip source, paired with COLUMN2a; COLUMN5b
        /// pairs with COLUMN5a the same way.
        /// </summary>
        private const string COLUMN2b = "TooltipTipoActividad";
        public const string COLUMN3 = "Asunto";
        private const string COLUMN4 = "Vencimiento";
        private const string COLUMN5a = "ImagenEstado";
        private const string COLUMN5b = "TooltipEstado";
        public const string COLUMN6 = "AsuntoRelacion";
        private const string COLUMN7 = "Asignada";
        private const string COLUMN8 = "TipoActividadCompleto";

        /// <summary>
        /// Writes slot 0 of the filter array as well as the field, so the next load searches with
        /// the new text without any other call.
        /// </summary>
        public string SearchText
        {
            get { return this.searchText; }
            set
            {
                this.searchText = value;
                this.filtros[0] = value;
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// The key, not the translated text, goes into filter slot 1; for example choosing the
        /// second entry sends "Futuras".
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoListado
        {
            get { return this.selectedTipoListado; }

            set
            {
                this.selectedTipoListado = value;
                filtros[1] = value.Key;
                OnPropertyChanged("SelectedTipoListado");
            }

        }

        /// <summary>
        /// Stores the detail-range key in slot 2; only CargaListaDetalle cases 0 and 1 change it,
        /// so after cases 2 or 3 the last key chosen remains in the slot.
        /// </summary>
        public KeyValuePair<string, string> SelectedListaDetalle
        {
            get { return this.selectedListaDetalle; }

            set
            {
                this.selectedListaDetalle = value;
                filtros[2] = value.Key;
                OnPropertyChanged("SelectedListaDetalle");
            }

        }

        /// <summary>
        /// Writes date slot 0; unlike the other filter setters it raises no change notification.
        /// </summary>
        public DateTime FechaDesde
        {
            get { return this._FechaDesde; }

            set
            {
                _FechaDesde = value;
                filtrosFecha[0] = value;
            }

        }

        public DateTime FechaHasta
        {
            get { return this._FechaHasta; }

            set
            {
                _FechaHasta = value;
                filtrosFecha[1] = value;
            }

        }

        /// <summary>
        /// Keys here are the filter names from CargaListaDetalle such as "NoIniciada", not the raw
        /// state codes like "NOIN" that rows carry.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoEstado
        {
            get { return this.selectedTipoEstado; }

            set
            {
                this.selectedTipoEstado = value;
                filtros[5] = value.Key;
                OnPropertyChanged("SelectedTipoEstado");
            }

        }

        /// <summary>
        /// Slot 6 receives "Todas" or one of the codes TAR, LLA or EVE.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoActividad
        {
            get { return this.selectedTipoActividad; }

            set
            {
                this.selectedTipoActividad = value;
                filtros[6] = value.Key;
                OnPropertyChanged("SelectedTipoActividad");
            }

        }

        /// <summary>
        /// Slot 7 receives "Todas" or one of the codes "00", "30" or "60", the same codes
        /// getImageSource maps to high, medium and low icons.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoPrioridad
        {
            get { return this.selectedTipoPrioridad; }

            set
            {
                this.selectedTipoPrioridad = value;
                filtros[7] = value.Key;
                OnPropertyChanged("SelectedTipoPrioridad");
            }

        }

        /// <summary>
        /// Reading always yields an empty string; only assignment has an effect, writing the value
        /// into filter slot 8.
        /// </summary>
        public string Pais1
        {
            get { return ""; }

            set
            {
                filtros[8] = value;
            }

        }

        /// <summary>
        /// Same pattern as Pais1: the getter returns an empty string and the setter fills filter
        /// slot 9.
        /// </summary>
        public string IdIdioma
        {
            get { return ""; }

            set
            {
                filtros[9] = value;
            }

        }

        /// <summary>
        /// Kept in slot 10; the constructor fills it from the current user, so unless changed every
        /// load is tied to that user's code.
        /// </summary>
        public string CodigoUsuario
        {
            get { return this.codigoUsuario; }

            set
            {
                this.codigoUsuario = value;
                filtros[10] = value;
                OnPropertyChanged("CodigoUsuario");
            }

        }

        public ObservableCollection<KeyValuePair<string, string>> TipoListado
        {
            get { return this.tipoListado; }
            set
            {
                this.tipoListado = value;
                OnPropertyChanged("TipoListado");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ListaDetalle
        {
            get { return this.listaDetalle; }
            set
            {
                this.listaDetalle = value;
                OnPropertyChanged("ListaDetalle");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposActividades
        {
            get { return this.tiposActividades; }
            set
            {
                this.tiposActividades = value;
                OnPropertyChanged("TiposActividades");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposEstados
        {
            get { return this.tiposEstados; }
            set
            {
                this.tiposEstados = value;
                OnPropertyChanged("TiposEstados");
            }
        }

        /// <summary>
        /// Keys are boxed raw activity codes (TAR, LLA, EVE) matching CRMActividad.TipoActividad,
        /// unlike TiposActividades which also holds "Todas"; the class only builds and exposes it.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposActividades1
        {
            get { return this.tiposActividades1; }
            set
            {
                this.tiposActividades1 = value;
                OnPropertyChanged("TiposActividades1");
            }
        }

        /// <summary>
        /// Raw state codes NOIN, PROC, COMP and COMS, the same values getImageSource switches on
        /// for the state icon.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposEstados1
        {
            get { return this.tiposEstados1; }
            set
            {
                this.tiposEstados1 = value;
                OnPropertyChanged("TiposEstados1");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposPrioridades
        {
            get { return this.tiposPrioridades; }
            set
            {
                this.tiposPrioridades = value;
                OnPropertyChanged("TiposPrioridades");
            }
        }

        /// <summary>
        /// Pairs of tag value id and name; readTagTipoCallback assigns it through this setter so
        /// the bound picker is notified even when the same collection is reassigned.
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {

            get { return this._itemsTagsValoresAND; }
            set
            {
                this._itemsTagsValoresAND = value;
                base.OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {

            get { return this._itemsTagsValoresOR; }
            set
            {
                this._itemsTagsValoresOR = value;
                base.OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        /// <summary>
        /// Replacing the list changes what the next list request sends, since loadActividades reads
        /// this property at call time.
        /// </summary>
        public List<string> ListaParametrosTags
        {
            get { return this._listaParametrosTags; }
            set
            {
                this._listaParametrosTags = value;
                base.OnPropertyChanged("ListaParametrosTags");
            }
        }

        /// <summary>
        /// Example: setting 15 stores "15" in slot 20, while setting 0 stores null so the filter is
        /// left out.
        /// </summary>
        public long IdActividadTipo
        {
            get { return this.idActividadTipo; }
            set
            {
                this.idActividadTipo = value;
                filtros[20] = value != 0 ? value.ToString() : null;
                OnPropertyChanged("IdActividadTipo");
            }

        }

        /// <summary>
        /// Must be set before loadTags runs, because the callback reads it when the reply arrives,
        /// not when the request is made.
        /// </summary>
        public int LoadTags
        {
            get { return this._loadTags; }
            set
            {
                this._loadTags = value;
                base.OnPropertyChanged("LoadTags");
            }
        }

        /// <summary>
        /// Supplied by the view; initGrid, the load methods and SelectedObject all dereference it,
        /// so it has to be assigned before any of them run.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Delegates to the grid each time and returns whatever row is currently selected there.
        /// </summary>
        public BusinessObject SelectedObject
        {
            get { return this.GrdMgr.GetSelectedObject(); }
        }

        public CRMActividadesListViewModel()
        {
            // Initialisation order matters: the filter arrays must exist before the Selected…
            // setters below run, because each setter writes into them.
            IsBusy = false;

            if (this.filtros == null)
            {
                // 22 slots give room for index 20 written by IdActividadTipo; a shorter array
                // would make that setter throw IndexOutOfRangeException.
                this.filtros = new string[22];
            }

            if (this.filtrosFecha == null)
            {
                // Four dates so slots 0 and 1 can be set by FechaDesde and FechaHasta; the rest
                // stay at the default value.
                this.filtrosFecha = new DateTime[4];
            }

            this.tipoListado = new ObservableCollection<KeyValuePair<string, string>>();
            this.tipoListado.Add(new KeyValuePair<string, string>("Pendientes", Translator.Translate("Pendientes")));
            this.tipoListado.Add(new KeyValuePair<string, string>("Futuras", Translator.Translate("Futuras")));
            this.tipoListado.Add(new KeyValuePair<string, string>("Completadas", Translator.Translate("Completadas")));
            this.tipoListado.Add(new KeyValuePair<string, string>("Todas", Translator.Translate("Todas")));
            // Going through the property rather than the field also writes "Pendientes" into
            // filter slot 1.
            SelectedTipoListado = TipoListado[0];

            this.tiposActividades = new ObservableCollection<KeyValuePair<string, string>>();
            this.tiposActividades.Add(new KeyValuePair<string, string>("Todas", Translator.Translate("Todas")));
            this.tiposActividades.Add(new KeyValuePair<string, string>("TAR", Translator.Translate("Tarea")));
            this.tiposActividades.Add(new KeyValuePair<string, string>("LLA", Translator.Translate("Llamado")));
            this.tiposActividades.Add(new KeyValuePair<string, string>("EVE", Translator.Translate("Evento")));
            SelectedTipoActividad = this.TiposActividades[0];

            //Prioridades
            this.tiposPrioridades = new ObservableCollection<KeyValuePair<string, string>>();
            // Keys are the priority codes rows use; the first entry "Todas" becomes the default
            // selection below.
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("Todas", Translator.Translate("Todas")));
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("00", Translator.Translate("Prioridad Alta")));
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("30", Translator.Translate("Prioridad Media")));
            this.tiposPrioridades.Add(new KeyValuePair<string, string>("60", Translator.Translate("Prioridad Baja")));
            this.SelectedTipoPrioridad = this.TiposPrioridades[0];

            // Built once here and never rebuilt, unlike TiposEstados which CargaListaDetalle
            // replaces per list type.
            this.tiposActividades1 = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposActividades1.Add(new KeyValuePair<object, object>("TAR", Translator.Translate("Tarea")));
            this.tiposActividades1.Add(new KeyValuePair<object, object>("LLA", Translator.Translate("Llamado")));
            this.tiposActividades1.Add(new KeyValuePair<object, object>("EVE", Translator.Translate("Evento")));

            //Tipos Estado
            this.tiposEstados1 = new ObservableCollection<KeyValuePair<object, object>>();
            this.tiposEstados1.Add(new KeyValuePair<object, object>("NOIN", Translator.Translate("No iniciada")));
            this.tiposEstados1.Add(new KeyValuePair<object, object>("PROC", Translator.Translate("En proceso")));
            this.tiposEstados1.Add(new KeyValuePair<object, object>("COMP", Translator.Translate("Completada con éxito")));
            this.tiposEstados1.Add(new KeyValuePair<object, object>("COMS", Translator.Translate("Completada sin éxito")));

            // Set on the field, bypassing the setter, so filter slot 0 stays null rather than an
            // empty string until the user types.
            this.searchText = string.Empty;

            // The cast to Usuario throws InvalidCastException if the current user is some other
            // type; the property setter also copies the code into slot 10.
            this.CodigoUsuario = ((Usuario)UserInfo.CurrentUser).Codigo;
        }

        /// <summary>
        /// The index follows the order of TipoListado built in the constructor: 0 Pendientes, 1
        /// Futuras, 2 Completadas, 3 Todas. Each case replaces the state list and resets the state
        /// selection to its first entry; any other index only leaves an empty detail list.
        /// </summary>
        public void CargaListaDetalle(int indice)
        {
            this.listaDetalle = new ObservableCollection<KeyValuePair<string, string>>();

            switch (indice)
            {
                // Pending activities: past-facing ranges plus only the not-finished states; this
                // case does not start a load.
                case 0:
                    {
                        this.listaDetalle.Add(new KeyValuePair<string, string>("Todos", Translator.Translate("Todos")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("Hoy", Translator.Translate("Hoy")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("UltimaSemana", Translator.Translate("Última semana")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("UltimoMes", Translator.Translate("Último mes")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("UltimoSemestre", Translator.Translate("Último semestre")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("UltimoAño", Translator.Translate("Último año")));

                        this.tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                        this.tiposEstados.Add(new KeyValuePair<string, string>("Todos", Translator.Translate("Todos")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("NoIniciada", Translator.Translate("No iniciada")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("EnProceso", Translator.Translate("En proceso")));

                        OnPropertyChanged("ListaDetalle");
                        this.SelectedListaDetalle = this.ListaDetalle[0];

                        OnPropertyChanged("TiposEstados");
                        this.SelectedTipoEstado = this.TiposEstados[0];

                        break;
                    }

                // Future activities use forward-looking ranges with the same not-finished states,
                // and also leave loading to the caller.
                case 1:
                    {
                        this.listaDetalle.Add(new KeyValuePair<string, string>("Todos", Translator.Translate("Todos")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("ProximaSemana", Translator.Translate("Próxima semana")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("ProximoMes", Translator.Translate("Próximo mes")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("ProximoSemestre", Translator.Translate("Próximo semestre")));
                        this.listaDetalle.Add(new KeyValuePair<string, string>("ProximoAño", Translator.Translate("Próximo año")));

                        this.tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                        this.tiposEstados.Add(new KeyValuePair<string, string>("Todos", Translator.Translate("Todos")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("NoIniciada", Translator.Translate("No iniciada")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("EnProceso", Translator.Translate("En proceso")));

                        OnPropertyChanged("ListaDetalle");
                        this.SelectedListaDetalle = this.ListaDetalle[0];

                        OnPropertyChanged("TiposEstados");
                        this.SelectedTipoEstado = this.TiposEstados[0];

                        break;
                    }

                // Completed activities get no detail ranges; the state defaults to "Completadas"
                // and a fresh first page is loaded straight away.
                case 2:
                    {
                        this.tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                        this.tiposEstados.Add(new KeyValuePair<string, string>("Completadas", Translator.Translate("Completadas")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("CompletadasConExito", Translator.Translate("Completadas con éxito")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("CompletadasSinExito", Translator.Translate("Completadas sin éxito")));

                        OnPropertyChanged("TiposEstados");
                        this.SelectedTipoEstado = this.TiposEstados[0];

                        // Runs with slot 2 still holding the detail key chosen before, since this
                        // branch never assigns SelectedListaDetalle.
                        this.loadActividades(true);

                        break;
                    }

                case 3:
                    {
                        this.tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                        this.tiposEstados.Add(new KeyValuePair<string, string>("Todos", Translator.Translate("Todos")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("NoIniciada", Translator.Translate("No iniciada")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("EnProceso", Translator.Translate("En proceso")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("CompletadasConExito", Translator.Translate("Completadas con éxito")));
                        this.tiposEstados.Add(new KeyValuePair<string, string>("CompletadasSinExito", Translator.Translate("Completadas sin éxito")));

                        OnPropertyChanged("TiposEstados");
                        this.SelectedTipoEstado = this.TiposEstados[0];

                        this.loadActividades(true);

                        break;
                    }
            }
        }

        /// <summary>
        /// Requires GrdMgr to be set; configures read-only paging and grouping behaviour, declares
        /// the columns, and Start is called last so the grid begins with the full column set.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            // Page size comes from the current user's setting, which decides the BeginCount and
            // EndCount window sent with each load.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addImageColumn(COLUMN1, string.Empty, string.Empty, Translator.Translate("Prioridad"), 100,16,16);
            GrdMgr.addImageColumn(COLUMN2a, string.Empty, string.Empty, Translator.Translate("Tipo"), 75,COLUMN2b);
            // Subject is shown as a link; COLUMN3 and COLUMN6 are public so other code can
            // recognise which link column was clicked.
            GrdMgr.addHyperLinkColumn(COLUMN3, string.Empty, string.Empty, Translator.Translate(COLUMN3), "Entidad", false, true, 250, 250,true);
            GrdMgr.addColumn(COLUMN4, string.Empty, string.Empty, Translator.Translate(COLUMN4), false, true, 120, 120);
            GrdMgr.addColumn(COLUMN8, string.Empty, string.Empty, Translator.Translate("Tipo"), false, true, 350, 200);
            GrdMgr.addImageColumn(COLUMN5a, string.Empty, string.Empty, Translator.Translate("Estado"), 75,16,16,COLUMN5b);
            GrdMgr.addHyperLinkColumn(COLUMN6,string.Empty, string.Empty, Translator.Translate("Relacionada con"), "Entidad", false, true, 250, 250,true);
            GrdMgr.addColumn(COLUMN7, string.Empty, string.Empty, Translator.Translate("Asignada a"), false, true, 250, 250);
            GrdMgr.Start();
        }

        /// <summary>
        /// Always restarts from the first page; exceptions are reported through InformException
        /// instead of escaping to the caller.
        /// </summary>
        public void reloadActividades()
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.loadActividades(true);
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Copies the filter arrays into lists, optionally resets paging, then sends one
        /// asynchronous request; IsBusy stays true until readActividadesPaginationCallback clears
        /// it, and a call made while busy does nothing.
        /// </summary>
        public void loadActividades(bool reset)
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.IsBusy = true;
                    // The service receives lists, not the arrays themselves, so later filter
                    // changes cannot alter a request already sent.
                    List<string> filtrosTrans = new List<string>();
                    for (int i = 0; i < filtros.Length; i++)
                    {
                        filtrosTrans.Add(filtros[i]);
                    }

                    List<DateTime> filtrosFechaTrans = new List<DateTime>();
                    for (int i = 0; i < filtrosFecha.Length; i++)
                    {
                        filtrosFechaTrans.Add(filtrosFecha[i]);
                    }

                    // BeginPagination runs before BeginCount and EndCount are read, so a reset
                    // asks for the first window instead of the current page.
                    if (reset == true)
                    {
                        this.GrdMgr.BeginPagination();
                    }

                    // Parameter order must match the server operation: filters, dates, tag
                    // parameters, first record, last record.
                    object[] parametros = { filtrosTrans, filtrosFechaTrans, this.ListaParametrosTags, this.GrdMgr.BeginCount, this.GrdMgr.EndCount };
                    BrickControlService.Begin("ReadCRMActividadByFiltersPagination",
                                         this.readActividadesPaginationCallback,
                                         null,
                                         parametros);
                }
            }
            catch (Exception ex)
            {
                // Clearing IsBusy here matters, since the callback that normally clears it will
                // never arrive when Begin throws.
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Runs on a service thread; everything inside is sent to the UI thread because it changes
        /// the grid and bound properties.
        /// </summary>
        private void readActividadesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                // Cleared before the result is checked, so a failed or rejected load still lets
                // the next request go out.
                this.IsBusy = false;

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // On success the container is replaced whole, TotalCount gives the pager
                        // the server-side total, and Refresh redraws the page; on failure the
                        // server's messages go to MsgException and the old rows stay.
                        var result = clientEventArgs.LoadResult<BusinessReadResult<CRMActividad>>();

                        if (result.IsSuccess)
                        {
                            this.cRMActividadContainer = result.Objects;
                            GrdMgr.TotalCount = result.Total;
                            this.GrdMgr.SetSource(typeof(CRMActividad), this.cRMActividadContainer);
                            this.GrdMgr.Refresh();
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        // Rethrowing moves a transport exception into the catch below, so both
                        // failure kinds end in InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Requests the tag values for this entity; the argument 1 is passed straight to
        /// ReadTagTipo. No busy flag is involved, so it can run while a list load is pending.
        /// </summary>
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin("ReadTagTipo",
                    this.readTagTipoCallback,
                    null,
                    ENTIDAD, 1);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Rebuilds the picker lists chosen by _loadTags from the reply; a null reply or one with
        /// no values leaves both lists as they were.
        /// </summary>
        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo result = clientEventArgs.LoadResult<TagTipo>();

                        if (result != null && result.Valores.Count > 0)
                        {
                            // Each picker gets a new collection rather than being cleared, so
                            // views bound to the old one only see the change through the property
                            // notice below.
                            if (this._loadTags == 0 || this._loadTags == 1)
                            {
                                this._itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            if (this._loadTags == 0 || this._loadTags == 2)
                            {
                                this._itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                            }

                            // Both lists receive the same pairs of IdTagValor and Nombre in server
                            // order; for example with _loadTags 1 only the AND list is filled.
                            foreach (TagTipoValor tagTipoValor in result.Valores)
                            {
                                if (this._loadTags == 0 || this._loadTags == 1)
                                {
                                    this._itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                                }
                                if (this._loadTags == 0 || this._loadTags == 2)
                                {
                                    this._itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                                }
                            }

                            // Assigning through the properties raises PropertyChanged; the items
                            // were added to the backing fields, which raise nothing on their own.
                            if (this._loadTags == 0 || this._loadTags == 1)
                            {
                                this.ItemsTagsValoresAND = this._itemsTagsValoresAND;
                            }
                            if (this._loadTags == 0 || this._loadTags == 2)
                            {
                                this.ItemsTagsValoresOR = this._itemsTagsValoresOR;
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Fills the icon paths and tooltips of one row from its codes; an unknown code leaves that
        /// property unchanged, and a null row is ignored. In this class it is called only for rows
        /// updated by actualizarListado.
        /// </summary>
        public void getImageSource(CRMActividad cRMActividad)
        {
            if (cRMActividad != null)
            { 
                switch (cRMActividad.TipoActividad)
                {
                    case "TAR":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Task.png";
                        cRMActividad.TooltipTipoActividad = Translator.Translate("Tarea");
                        break;
                    case "LLA":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Call.png";
                        cRMActividad.TooltipTipoActividad = Translator.Translate("Llamado");
                        break;
                    case "EVE":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Event.png";
                        cRMActividad.TooltipTipoActividad = Translator.Translate("Evento");
                        break;
                }

                switch (cRMActividad.Estado)
                {
                    case "PROC":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/InProcess.png";
                        cRMActividad.TooltipEstado = Translator.Translate("En proceso");
                        break;
                    case "NOIN":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/NoStart.png";
                        cRMActividad.TooltipEstado = Translator.Translate("No Iniciada");
                        break;
                    case "COMP":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/CompletedWithSuccess.png";
                        cRMActividad.TooltipEstado = Translator.Translate("Completada con éxito");
                        break;
                    case "COMS":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/CompletedWithNoSuccess.png";
                        cRMActividad.TooltipEstado = Translator.Translate("Completada sin éxito");
                        break;
                }

                // Priority gets an icon but no tooltip, unlike type and state; "00" is high, "30"
                // medium, "60" low.
                switch (cRMActividad.Prioridad)
                {
                    case "00":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/High.png";
                        break;
                    case "30":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/Medium.png";
                        break;
                    case "60":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/Low.png";
                        break;
                }
            }
        }

        /// <summary>
        /// Binds the grid to a new empty container, which also makes actualizarListado work before
        /// any server load.
        /// </summary>
        public void loadEmpty()
        {
            this.cRMActividadContainer = new BusinessContainer<CRMActividad>();
            GrdMgr.SetSource(typeof(CRMActividad), this.cRMActividadContainer);
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// Merges an edited activity into the loaded page: the first row that Equals it gets the
        /// edited fields copied in, is marked Modified and has its icons refreshed; if none match,
        /// the activity is appended and the grid refreshed. Nothing happens when any of the
        /// activity, container or grid is null.
        /// </summary>
        public void actualizarListado(CRMActividad cRMActividad)
        {
            try
            {
                if (cRMActividad != null && this.cRMActividadContainer != null && this.GrdMgr != null)
                {
                    bool agregar = true;
                    // Updating the existing object in place keeps its position and any grid
                    // references to it; break stops after the first match, so only one row changes
                    // even if more would compare equal.
                    foreach (CRMActividad ac in this.cRMActividadContainer)
                    {
                        if (ac != null && ac.Equals(cRMActividad))
                        {
                            ac.Descripcion = cRMActividad.Descripcion;
                            ac.TipoRelacion = cRMActividad.TipoRelacion;
                            ac.IdCuenta = cRMActividad.IdCuenta;
                            ac.IdOportunidad = cRMActividad.IdOportunidad;
                            ac.TipoActividad = cRMActividad.TipoActividad;
                            ac.NombreRelacion = cRMActividad.NombreRelacion;
                            ac.FechaInicio = cRMActividad.FechaInicio;
                            ac.HoraInicio = cRMActividad.HoraInicio;
                            ac.MinutoInicio = cRMActividad.MinutoInicio;
                            ac.FechaFin = cRMActividad.FechaFin;
                            ac.HoraFin = cRMActividad.HoraFin;
                            ac.MinutoFin = cRMActividad.MinutoFin;
                            ac.Estado = cRMActividad.Estado;
                            ac.Prioridad = cRMActividad.Prioridad;
                            ac.Asignada = cRMActividad.Asignada;

                            // Marked Modified so a later grid save treats the row as changed
                            // rather than unchanged.
                            ac.PersistenceState = PersistenceStateEnum.Modified;

                            agregar = false;

                            this.getImageSource(ac);

                            break;
                        }
                    }

                    // The appended row is not passed through getImageSource here, so its icon
                    // fields are whatever the caller set.
                    if (agregar)
                    {
                        this.cRMActividadContainer.Add(cRMActividad);
                        this.GrdMgr.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Hands deletion to the grid manager; errors from it are reported through InformException.
        /// </summary>
        public void borrarActividades()
        {
            try
            {
                GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }


        /// <summary>
        /// Before Confirm, every row not already marked Deleted is set to Modified, so each row
        /// reaches Confirm as either Deleted or Modified. A null container throws inside the try
        /// and ends in InformException.
        /// </summary>
        public void confirmarBorradoActividades()
        {
            try
            {
                foreach (CRMActividad actividad in this.cRMActividadContainer)
                {
                    if (actividad.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        actividad.PersistenceState = PersistenceStateEnum.Modified;
                    }
                }

                GrdMgr.Confirm();
                // Set after Confirm returns; nothing in this class clears it except the load and
                // lookup callbacks, so loadActividades is ignored until one of them runs.
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Removes the given object from the loaded page and redraws; a null argument is ignored.
        /// </summary>
        public void borrarActividadDeListado(CRMActividad cRMActividad)
        {
            if (cRMActividad != null)
            {
                this.cRMActividadContainer.Remove(cRMActividad);
                this.GrdMgr.Refresh();
            }
        }

        /// <summary>
        /// Asks the server for the account of the selected row; with no row selected no request is
        /// sent. The cast throws when the selected object is not a CRMActividad, which ends in the
        /// generic error message below.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                if (((CRMActividad)this.GrdMgr.GetSelectedObject()) != null)
                {
                    // The selected object is read a second time for its IdCuenta; both reads
                    // return the grid's current selection.
                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto",
                        this.readCrmCuentaCallback,
                        null,
                        ((CRMActividad)this.GrdMgr.GetSelectedObject()).IdCuenta);
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Translator.Translate("Error al leer Cuenta");
            }
        }

        /// <summary>
        /// Hands the loaded account to ehCargarCuenta on the UI thread; with no subscriber the
        /// result is simply dropped.
        /// </summary>
        private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas result = clientEventArgs.LoadResult<CrmCuentas>();

                        if (this.ehCargarCuenta != null)
                        {
                            this.ehCargarCuenta(result, clientEventArgs);
                        }
                    }
                    else
                    {
                        // Whatever the error, the catch below replaces it with a translated
                        // message and clears IsBusy.
                        throw (clientEventArgs.ReturnValue as FaultException);
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("Error al leer Cuenta");
                }
            });

        }

        /// <summary>
        /// Same pattern as CargarCuenta, reading the selected row's IdOportunidad and calling the
        /// active-version opportunity read.
        /// </summary>
        public void CargarOportunidad()
        {
            try
            {
                if (((CRMActividad)this.GrdMgr.GetSelectedObject()) != null)
                {
                    BrickControlService.Begin("ReadCrmOportunidadesVersionActiva",
                        this.readCrmOportunidadCallback,
                        null,
                        ((CRMActividad)this.GrdMgr.GetSelectedObject()).IdOportunidad);
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Translator.Translate("Error al cargar Oportunidad");
            }
        }

        /// <summary>
        /// Passes the loaded opportunity to ehCargarOportunidad on the UI thread; any error,
        /// including one inside the handler, becomes a translated message and clears IsBusy.
        /// </summary>
        private void readCrmOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (this.ehCargarOportunidad != null)
                        {
                            this.ehCargarOportunidad(clientEventArgs.LoadResult<CrmOportunidades>(), new EventArgs());
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as FaultException);
                    }
                }
                catch
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("Error al cargar Oportunidad");
                }
            });
        }
    }
}
