using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    /// <summary>
    /// ViewModel de la pantalla de presupuestos (B050108): proyectos, sus presupuestos y el árbol de cada presupuesto
    /// (capítulos, unidades de obra, subdescompuestos y recursos) con sus mediciones, ajustes de precio, copia y pegado,
    /// importación y exportación.
    /// </summary>
    public class PresupuestosViewModel : ViewModelBase
    {
        #region Atributos

        private const string ENTIDAD = "PROJECT";

        public const string COL_PROYECTO_CODIGO = "ObrCodM";
        public const string COL_PROYECTO_DESCRIPCION = "Descripcion";
        public const string COL_PROYECTO_EMPRESA = "Empresa";
        public const string COL_PROYECTO_CONTROL_COSTO = "ControlCosto";
        public const string COL_PROYECTO_CERTIFICACION = "Certificacion";
        public const string COL_PROYECTO_MONEDA_CERTIFICACION = "MonedaCertificacion";
        public const string COL_PROYECTO_ESTADO = "AuxEstado";

        public const string COL_PRESUPUESTO = "TPreCod";
        public const string COL_PRESUPUESTO_COSTO = "ImgEsControlCostos";
        public const string COL_PRESUPUESTO_VENTA = "ImgEsCertificacion";
        public const string COL_MONEDA_EMPRESA = "EmMonCod";
        public const string COL_MONEDA = "ObrMonPC";
        public const string COL_DIGS_CANTIDAD = "ObrCanDec";
        public const string COL_DIGS_PCOSTO = "ObrPCosDe";
        public const string COL_DIGS_TCOSTO = "ObrCosDec";
        public const string COL_DIGS_PVENTA = "ObrPVenDe";
        public const string COL_DIGS_TVENTA = "ObrCerDec";

        public const string COL_IMAGEN = "Imagen";
        public const string COL_CODIGO = "Codigo";
        public const string COL_CODIGO_CONTRATO = "CodigoContrato";
        public const string COL_UNIDADES = "Unidades";
        public const string COL_UNIDAD_MEDIDA = "UnidadMedida";
        public const string COL_DESCRIPCION = "Descripcion";
        public const string COL_PRECIO_COSTO = "PrecioCosto";
        public const string COL_PRECIO_VENTA = "PrecioVenta";
        public const string COL_TOTAL_COSTO = "TotalCosto";
        public const string COL_TOTAL_VENTA = "TotalVenta";
        public const string COL_PRODUCCION_DIARIA = "ProdDiaria";
        public const string COL_ESTADO = "Estado";
        public const string COL_NRO_LINEA = "NumeroLinea";
        public const string COL_SUBCONTRATA = "Subcontrata";

        private const string IMG_OK = "/SolnoRen;component/Imagenes/General/ok.png";

        #endregion

        #region Propiedades

        public DatosLocales Datos { get; set; }

        /// <summary>
        /// Nodo de la fila activa del árbol del presupuesto (el que muestran los paneles auxiliares).
        /// </summary>
        public NodoPresupuesto NodoActivo { get; set; }

        /// <summary>
        /// Nodo recién creado en el árbol, a la espera de su código.
        /// </summary>
        public NodoPresupuesto NuevoNodo { get; set; }

        public NodoPresupuesto NodoEditPartida { get; set; }

        public ObservableCollection<string> ItemsUnidadesDeMedida { get; set; }

        public ObservableCollection<KeyValuePair<Object, Object>> ItemsTipoPresupuesto { get; set; }

        private ObservableCollection<KeyValuePair<Object, Object>> ItemsDecimales { get; set; }

        private ObservableCollection<KeyValuePair<string, string>> itemsEstadoProyecto;

        public ObservableCollection<KeyValuePair<string, string>> ItemsEstadoProyecto
        {
            get { return itemsEstadoProyecto; }
        }

        private KeyValuePair<string, string> selectionEstadoProyecto;

        public KeyValuePair<string, string> SelectionEstadoProyecto
        {
            get { return selectionEstadoProyecto; }
            set
            {
                selectionEstadoProyecto = value;
                OnPropertyChanged("SelectionEstadoProyecto");
            }
        }

        private ObservableCollection<KeyValuePair<long, string>> itemsTagsValoresAND;

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return itemsTagsValoresAND; }
            set
            {
                itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        private ObservableCollection<KeyValuePair<long, string>> itemsTagsValoresOR;

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return itemsTagsValoresOR; }
            set
            {
                itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        private List<string> listaParametrosTags = new List<string>();

        public List<string> ListaParametrosTags
        {
            get { return listaParametrosTags; }
            set
            {
                listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        /// <summary>
        /// Qué lista de etiquetas se carga: 0 las dos, 1 la de "todas" (AND), 2 la de "alguna" (OR).
        /// </summary>
        public int LoadTags { get; set; }

        private string filtroProyectos = string.Empty;

        public string FiltroProyectos
        {
            get { return filtroProyectos; }
            set
            {
                filtroProyectos = value;
                OnPropertyChanged("FiltroProyectos");
            }
        }

        private string filtroPresupuestos = string.Empty;

        public string FiltroPresupuestos
        {
            get { return filtroPresupuestos; }
            set
            {
                filtroPresupuestos = value;
                OnPropertyChanged("FiltroPresupuestos");
            }
        }

        /// <summary>
        /// Se han dado de alta proyectos en la lista que aún no se han guardado.
        /// </summary>
        public bool HayObrasNuevas { get; set; }

        /// <summary>
        /// El presupuesto tiene ajustes de precio de venta por fases de certificación (incompatibles con los otros ajustes).
        /// </summary>
        public bool existeAjustePrecioVentaPorFases { get; set; }

        /// <summary>
        /// Respuesta del servidor: la tarea seleccionada puede cambiarse por otra (no se usa en otros documentos).
        /// </summary>
        public bool sePuedeCambiarTarea { get; set; }

        public bool HayCapitulos
        {
            get
            {
                return Datos.ListaNodosPresupuesto.Aggregate(false, (current, nodo) => current || (nodo.Elemento is Capitulo));
            }
        }

        public bool HayUnidadesObra
        {
            get
            {
                return Datos.ListaNodosPresupuesto.Aggregate(false,
                    (current, nodo) => current || (nodo.Elemento is Descompuesto && ((Descompuesto)nodo.Elemento).Tipo == "1"));
            }
        }

        private bool useAuxPanes = false;

        public bool UseAuxPanes
        {
            get { return useAuxPanes; }
            set
            {
                useAuxPanes = value;
                OnPropertyChanged("UseAuxPanes");
            }
        }

        private string panelDocumentTitle = Translator.Translate("Proyectos");

        public string PanelDocumentTitle
        {
            get { return panelDocumentTitle; }
            set
            {
                panelDocumentTitle = value;
                OnPropertyChanged("PanelDocumentTitle");
            }
        }

        #endregion

        #region Eventos

        public event EventHandler EndNavegar;
        public event EventHandler EndRecalculoTotales;
        public event EventHandler EndPaste;
        public event EventHandler EndInsertManualLineasMedicion;
        public event EventHandler EndImportarBC3;
        public event EventHandler EndReadUnitario;
        public event EventHandler EndCrearCapitulo;
        public event EventHandler EndCambiarTarea;
        public event EventHandler EndSePuedeCambiarTarea;

        /// <summary>
        /// Pide el ajuste de todo el presupuesto; el emisor dice si el presupuesto se calcula con conceptos porcentuales.
        /// </summary>
        public event EventHandler AplicaConceptosPorcentuales;

        #endregion

        #region Constructor

        public PresupuestosViewModel()
        {
            Datos = new DatosLocales();
            ItemsUnidadesDeMedida = new ObservableCollection<string>();
            ItemsTipoPresupuesto = new ObservableCollection<KeyValuePair<Object, Object>>();

            ItemsDecimales = new ObservableCollection<KeyValuePair<Object, Object>>();
            for (int i = 0; i <= 6; i++)
            {
                ItemsDecimales.Add(new KeyValuePair<Object, Object>(i, i.ToString()));
            }

            itemsEstadoProyecto = new ObservableCollection<KeyValuePair<string, string>>();
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("1", Translator.Translate("Todos")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("2", Translator.Translate("En estudio")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("3", Translator.Translate("Pendiente de adjudicación")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("4", Translator.Translate("Adjudicado pendiente de inicio")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("5", Translator.Translate("En ejecución")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("6", Translator.Translate("Finalizados")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("7", Translator.Translate("Finalizado y facturado totalmente")));
            itemsEstadoProyecto.Add(new KeyValuePair<string, string>("8", Translator.Translate("No adjudicados")));
            SelectionEstadoProyecto = itemsEstadoProyecto[0];
        }

        #endregion

        #region Inicialización de la pantalla

        /// <summary>
        /// Recibe los gestores de los tres grids de la pantalla (proyectos, presupuestos, árbol) y los prepara.
        /// </summary>
        public void crearDatosPantalla(GridManager gridProyectos, GridManager gridPresupuestos, GridManager gridNodosPresupuesto)
        {
            Datos.GridManagerProyectos = gridProyectos;
            Datos.GridManagerPresupuestos = gridPresupuestos;
            Datos.GridManagerNodosPresupuesto = gridNodosPresupuesto;

            initGridPresupuestos();
            initGridNodosPresupuesto();
            loadItemsTipoPresupuestos();
        }

        public void inicializarColumnasGridProyectos()
        {
            try
            {
                var grid = Datos.GridManagerProyectos;
                grid.ClearColumns();
                grid.Autosave = false;
                grid.AllowRecordFilter = true;
                grid.AllowSumary = false;
                grid.AllowSorting = true;
                grid.AllowGroupBy = false;
                grid.AllowDelete = false;
                grid.AllowPagination = true;
                grid.UseAddRowFeature = true;
                grid.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                grid.addColumn(COL_PROYECTO_CODIGO, string.Empty, string.Empty, "Código", true, false, 20, 120);
                grid.addColumn(COL_PROYECTO_DESCRIPCION, string.Empty, string.Empty, "Descripción", false, false, 100, 250);
                grid.addTextSearchColumn(COL_PROYECTO_EMPRESA, string.Empty, string.Empty, "Empresa", "Empresa", false, false, 200);
                grid.addColumn(COL_PROYECTO_CONTROL_COSTO, string.Empty, string.Empty, "Control\nde Costos", false, false, 10, 150);
                grid.addColumn(COL_PROYECTO_CERTIFICACION, string.Empty, string.Empty, "Certificación", false, false, 10, 150);
                grid.addTextSearchColumn(COL_PROYECTO_MONEDA_CERTIFICACION, string.Empty, string.Empty, "Moneda\nCertificación", "Moneda", false, false, 130);
                grid.addColumn(COL_PROYECTO_ESTADO, string.Empty, string.Empty, "Estado", false, true, 30, 160);
                Datos.ListaProyectos.Clear();
                grid.SetSource(typeof(ObraBCtl), Datos.ListaProyectos);
                grid.Start();
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al definir columnas de Proyectos");
            }
        }

        private void initGridPresupuestos()
        {
            try
            {
                var grid = Datos.GridManagerPresupuestos;
                grid.ClearColumns();
                grid.Autosave = false;
                grid.AllowRecordFilter = true;
                grid.AllowSumary = false;
                grid.AllowSorting = true;
                grid.AllowGroupBy = false;
                grid.AllowDelete = true;
                grid.UseAddRowFeature = true;
                grid.addComboBoxAndButtonColumn(COL_PRESUPUESTO, string.Empty, string.Empty, "Presupuesto", true, false, ItemsTipoPresupuesto, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 150, "focus_combobox");
                grid.addImageColumn(COL_PRESUPUESTO_COSTO, string.Empty, string.Empty, "Control\nde Costos", 40);
                grid.addTextSearchColumn(COL_MONEDA_EMPRESA, string.Empty, string.Empty, "Moneda\nCosto", "Moneda", false, true, 110);
                grid.addImageColumn(COL_PRESUPUESTO_VENTA, string.Empty, string.Empty, "Certificación", 40);
                grid.addTextSearchColumn(COL_MONEDA, string.Empty, string.Empty, "Moneda\nCertificación", "Moneda", false, false, 110);
                grid.addComboBoxColumn(COL_DIGS_CANTIDAD, string.Empty, string.Empty, "Decimales\nCantidades", ItemsDecimales, 110, TextAlignment.Right);
                grid.addComboBoxColumn(COL_DIGS_PCOSTO, string.Empty, string.Empty, "Decimales\nPrecio Costo", ItemsDecimales, 110, TextAlignment.Right);
                grid.addComboBoxColumn(COL_DIGS_TCOSTO, string.Empty, string.Empty, "Decimales\nTotal Costo", ItemsDecimales, 110, TextAlignment.Right);
                grid.addComboBoxColumn(COL_DIGS_PVENTA, string.Empty, string.Empty, "Decimales\nPrecio Venta", ItemsDecimales, 110, TextAlignment.Right);
                grid.addComboBoxColumn(COL_DIGS_TVENTA, string.Empty, string.Empty, "Decimales\nTotal Venta", ItemsDecimales, 110, TextAlignment.Right);
                Datos.ListaPresupuestos.Clear();
                grid.SetSource(typeof(PresupuestoBCtl), Datos.ListaPresupuestos);
                grid.Start();
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al definir columnas de Presupuestos");
            }
        }

        private void initGridNodosPresupuesto()
        {
            try
            {
                var grid = Datos.GridManagerNodosPresupuesto;
                grid.ClearColumns();
                grid.AvoidEditingKeys = false;
                grid.Autosave = true;
                grid.AllowRecordFilter = false;
                grid.AllowSorting = true;
                grid.AllowGroupBy = false;
                grid.AllowPagination = false;
                grid.UseAddRowFeature = false;
                grid.AllowSumary = true;
                grid.SummaryLocation = GridSummaryLocation.Botton;
                grid.addImageColumn(COL_IMAGEN, string.Empty, string.Empty, " ", 24, string.Empty, false, true);
                grid.addColumn(COL_CODIGO, string.Empty, string.Empty, "Código", false, false, 12, 90);
                grid.addColumn(COL_UNIDAD_MEDIDA, string.Empty, string.Empty, "UM", false, false, 12, 70);
                grid.addDecimalColumn(COL_UNIDADES, string.Empty, string.Empty, "Ud", false, false, false, 9, Datos.DigitosCantidad, 90);
                grid.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, "Descripción", false, false, 200, 270);
                grid.addDecimalColumn(COL_PRECIO_COSTO, string.Empty, string.Empty, "Precio\nCosto", false, false, false, 9, Datos.DigitosPCosto, 90);
                grid.addDecimalColumn(COL_TOTAL_COSTO, string.Empty, string.Empty, "Total\nCosto", false, false, true, 12, Datos.DigitosCalculoCosto, 130);
                grid.addDecimalColumn(COL_PRECIO_VENTA, string.Empty, string.Empty, "Precio\nVenta", false, false, false, 9, Datos.DigitosPVenta, 90);
                grid.addDecimalColumn(COL_TOTAL_VENTA, string.Empty, string.Empty, "Total\nVenta", false, false, true, 12, Datos.DigitosCalculoVenta, 130);
                grid.addDecimalColumn(COL_PRODUCCION_DIARIA, string.Empty, string.Empty, "Prod.\nDiaria", false, false, false, 9, Datos.DigitosCantidad, 90);
                grid.addColumn(COL_CODIGO_CONTRATO, string.Empty, string.Empty, "Código\nContrato", true, false, 3, 90, HorizontalAlignment.Center);
                grid.addImageColumn(COL_SUBCONTRATA, string.Empty, string.Empty, "Subc.", 40);
                grid.addColumn(COL_ESTADO, string.Empty, string.Empty, COL_ESTADO, false, true, 30, 160, HorizontalAlignment.Left);
                grid.addColumn(COL_NRO_LINEA, string.Empty, string.Empty, "Nro.\nLinea", false, false, 3, 80, HorizontalAlignment.Center);
                Datos.ListaNodosPresupuesto.Clear();
                grid.SetSource(typeof(NodoPresupuesto), Datos.ListaNodosPresupuesto);
                grid.Start();
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al inicializar la grid");
            }
        }

        /// <summary>
        /// Vacía el grid que se deja al cambiar de vista.
        /// </summary>
        public void cleanRows()
        {
            NodoActivo = null;
            NuevoNodo = null;
            Datos.ListaNodosPresupuesto = new BusinessContainer<NodoPresupuesto>();
            Datos.GridManagerNodosPresupuesto.SetSource(typeof(NodoPresupuesto), Datos.ListaNodosPresupuesto);
            Datos.GridManagerNodosPresupuesto.Refresh();
        }

        #endregion

        #region Proyectos

        public void loadTags()
        {
            try
            {
                BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception exc)
            {
                InformException = exc;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo result = clientEventArgs.LoadResult<TagTipo>();
                        if (result != null && result.Valores != null)
                        {
                            var and = new ObservableCollection<KeyValuePair<long, string>>();
                            var or = new ObservableCollection<KeyValuePair<long, string>>();
                            foreach (TagTipoValor item in result.Valores)
                            {
                                and.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                                or.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                            }
                            if (LoadTags == 0 || LoadTags == 1)
                                ItemsTagsValoresAND = and;
                            if (LoadTags == 0 || LoadTags == 2)
                                ItemsTagsValoresOR = or;
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception exc)
                {
                    InformException = exc;
                }
            });
        }

        public void loadProyectos()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CountObrasBCtlByFiltroAndEstado", countProyectosCallback, null,
                    FiltroProyectos, SelectionEstadoProyecto.Key, ListaParametrosTags, UserData.UserName);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar lista de Proyectos");
            }
        }

        private void countProyectosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Datos.GridManagerProyectos.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadObrasBasicBCtlByFiltroEstadoAndExternalAttributesPagination", readProyectosCallback, null,
                            FiltroProyectos, SelectionEstadoProyecto.Key, ListaParametrosTags, UserData.UserName, false,
                            Datos.GridManagerProyectos.BeginCount, Datos.GridManagerProyectos.EndCount);
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar lista de Proyectos");
                }
            });
        }

        private void readProyectosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Datos.ListaProyectos = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>() ?? new BusinessContainer<ObraBCtl>();
                        foreach (ObraBCtl obra in Datos.ListaProyectos)
                        {
                            obra.AuxEstado = Translator.Translate(obra.Estado);
                            obra.createItemsPresupuestos();
                        }
                        Datos.GridManagerProyectos.SetSource(typeof(ObraBCtl), Datos.ListaProyectos);
                        Datos.GridManagerProyectos.Refresh();
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al cargar lista de Proyectos");
                }
            });
        }

        public void buscarProyectos()
        {
            if (!Datos.GridManagerProyectos.ActionGrid)
                loadProyectos();
        }

        public void guardarProyectos()
        {
            if (!Datos.GridManagerProyectos.ActionGrid)
                Datos.GridManagerProyectos.Confirm();
        }

        /// <summary>
        /// Un proyecto nuevo en la fila de alta: al guardarlo se vuelve a leer la lista (su empresa, y con ella su
        /// moneda, se elige en su columna).
        /// </summary>
        public void insertProyecto(ObraBCtl obra)
        {
            HayObrasNuevas = true;
            obra.createItemsPresupuestosNew();
        }

        /// <summary>
        /// Tras guardar proyectos nuevos se vuelve a leer la lista: el servidor les ha dado código.
        /// </summary>
        public void grdMgrConfirmDone(BusinessContainer<BusinessObject> guardados)
        {
            if (guardados != null && guardados.Count > 0)
            {
                loadProyectos();
            }
        }

        /// <summary>
        /// La empresa elegida para el proyecto fija su moneda de costo.
        /// </summary>
        public void setDatosEmpresa2Obra(EmpresaBCtl empresa)
        {
            var obra = Datos.GridManagerProyectos.GetSelectedObject() as ObraBCtl;
            if (obra != null && empresa != null)
            {
                obra.Empresa = empresa.CodEmpresa;
                obra.CodigoMonedaEmpresa = empresa.MonedaLegal;
                obra.DescripcionMonedaEmpresa = empresa.MonedaDesc;
                sustituirMonedaCertificacion();
            }
        }

        /// <summary>
        /// Si el presupuesto de certificación es el de control de costos, certifica en la moneda de costo.
        /// </summary>
        public void sustituirMonedaCertificacion()
        {
            var obra = Datos.GridManagerProyectos.GetSelectedObject() as ObraBCtl;
            if (obra != null && !string.IsNullOrEmpty(obra.Certificacion.Key) && obra.Certificacion.Key == obra.ControlCosto.Key)
            {
                obra.MonedaCertificacion = obra.CodigoMonedaEmpresa;
                obra.MonedaCertificacionDescr = obra.DescripcionMonedaEmpresa;
            }
        }

        public ObraBCtl navegarProyectoSeleccionado()
        {
            ObraBCtl obra = null;
            try
            {
                obra = Datos.GridManagerProyectos.GetSelectedObject() as ObraBCtl;
                if (obra != null)
                {
                    navegarProyecto(obra);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al navegar");
            }
            return obra;
        }

        public void navegarProyecto(ObraBCtl obra)
        {
            Datos.ProyectoSelected = obra;
            Datos.CodigoObra = obra.Codigo;
            Datos.CodigoBaseDatosPreciosEnProyecto = obra.CodigoBD;
            Datos.CodigoTipoProyecto = obra.IdTipo;
            PanelDocumentTitle = Translator.Translate("Presupuestos") + ": " + obra.Descripcion + " [" + obra.ObrCodM + "]";
            loadPresupuestos();
        }

        #endregion

        #region Presupuestos del proyecto

        public void loadItemsTipoPresupuestos()
        {
            try
            {
                BrickControlService.Begin("ReadTiposPresupuesto", readTiposPresupuestoCallback, null);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void readTiposPresupuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        ItemsTipoPresupuesto.Clear();
                        var tipos = clientEventArgs.LoadResult<BusinessContainer<TipoPresupuesto>>();
                        if (tipos != null)
                        {
                            foreach (TipoPresupuesto tipo in tipos)
                            {
                                ItemsTipoPresupuesto.Add(new KeyValuePair<Object, Object>(tipo.Codigo, tipo.Descripcion));
                            }
                        }
                        Datos.GridManagerPresupuestos.setItemsComboBox(COL_PRESUPUESTO, string.Empty, string.Empty, ItemsTipoPresupuesto);
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Lee el proyecto seleccionado con sus presupuestos y muestra los que responden al filtro.
        /// </summary>
        public void loadPresupuestos()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadObraBCtl", readPresupuestosCallback, null, Datos.ProyectoSelected.Codigo);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar lista de Presupuestos");
            }
        }

        private void readPresupuestosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        ObraBCtl obra = clientEventArgs.LoadResult<ObraBCtl>();
                        Datos.ListaPresupuestos = new BusinessContainer<PresupuestoBCtl>();
                        if (obra != null)
                        {
                            Datos.ProyectoSelected = obra;
                            if (obra.PresupuestosBCtl != null)
                            {
                                foreach (PresupuestoBCtl presupuesto in obra.PresupuestosBCtl)
                                {
                                    if (string.IsNullOrEmpty(FiltroPresupuestos) ||
                                        (presupuesto.TPreCod ?? string.Empty).IndexOf(FiltroPresupuestos, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                        (presupuesto.TPreDes ?? string.Empty).IndexOf(FiltroPresupuestos, StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        Datos.ListaPresupuestos.Add(presupuesto);
                                    }
                                }
                            }
                        }
                        Datos.GridManagerPresupuestos.SetSource(typeof(PresupuestoBCtl), Datos.ListaPresupuestos);
                        Datos.GridManagerPresupuestos.Refresh();
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al cargar lista de Presupuestos");
                }
            });
        }

        public void buscarPresupuestos()
        {
            if (!Datos.GridManagerPresupuestos.ActionGrid)
                loadPresupuestos();
        }

        public void guardarPresupuestos()
        {
            if (!Datos.GridManagerPresupuestos.ActionGrid)
                Datos.GridManagerPresupuestos.Confirm();
        }

        /// <summary>
        /// Presupuesto nuevo en la fila de alta: del proyecto abierto, con sus monedas y los decimales por defecto.
        /// </summary>
        public void addPresupuestoBCtl(PresupuestoBCtl presupuesto)
        {
            var obra = Datos.ProyectoSelected;
            if (presupuesto != null && obra != null)
            {
                presupuesto.ObrCod = obra.Codigo;
                presupuesto.Empresa = obra.Empresa;
                presupuesto.ObrTPreCer = false;
                presupuesto.ObrTPreCos = false;
                presupuesto.ObrCanDec = 3;
                presupuesto.ObrPCosDe = 2;
                presupuesto.ObrCosDec = 2;
                presupuesto.ObrPVenDe = 2;
                presupuesto.ObrCerDec = 2;
                presupuesto.EmMonCod = obra.CodigoMonedaEmpresa;
                presupuesto.ObrMonPC = obra.CodigoMonedaEmpresa;
            }
        }

        public void setImgControlCostos(Presupuesto presupuesto)
        {
            if (presupuesto != null && presupuesto.ObrTPreCos)
            {
                presupuesto.ImgEsControlCostos = IMG_OK;
            }
        }

        public void setImgCertificacion(Presupuesto presupuesto)
        {
            if (presupuesto != null && presupuesto.ObrTPreCer)
            {
                presupuesto.ImgEsCertificacion = IMG_OK;
            }
        }

        public Presupuesto navegarPresupuestoSeleccionado()
        {
            PresupuestoBCtl presupuesto = null;
            try
            {
                presupuesto = Datos.GridManagerPresupuestos.GetSelectedObject() as PresupuestoBCtl;
                if (presupuesto != null)
                {
                    navegarPresupuesto(presupuesto);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al navegar");
            }
            return presupuesto;
        }

        public void navegarPresupuesto(PresupuestoBCtl presupuesto)
        {
            Datos.PresupuestoSelected = presupuesto;
            Datos.CodigoObra = presupuesto.ObrCod;
            Datos.CodigoPresupuesto = presupuesto.TPreCod;
            Datos.DigitosCantidad = presupuesto.ObrCanDec;
            Datos.DigitosPCosto = presupuesto.ObrPCosDe;
            Datos.DigitosCalculoCosto = presupuesto.ObrCosDec;
            Datos.DigitosPVenta = presupuesto.ObrPVenDe;
            Datos.DigitosCalculoVenta = presupuesto.ObrCerDec;
            PanelDocumentTitle = presupuesto.TPreDes + " [" + presupuesto.TPreCod + "]";
            loadNodosPresupuesto();
        }

        #endregion

        #region Árbol del presupuesto

        /// <summary>
        /// Lee el nodo raíz del presupuesto, las unidades de medida y los nodos del primer nivel.
        /// </summary>
        public void loadNodosPresupuesto()
        {
            IsBusy = true;
            try
            {
                initGridNodosPresupuesto();
                BrickControlService.Begin("CreateNodoPresupuestoRaiz", createNodoPresupuestoRaizCallback, null, Datos.CodigoObra, Datos.CodigoPresupuesto, string.Empty, false);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar datos");
            }
        }

        private void createNodoPresupuestoRaizCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Datos.NodoRaiz = clientEventArgs.LoadResult<NodoPresupuesto>();
                        if (Datos.NodoRaiz == null)
                        {
                            Datos.NodoRaiz = new NodoPresupuesto(TipoNodoPres.Capitulo) { Elemento = new Capitulo { Obra = Datos.CodigoObra, Presupuesto = Datos.CodigoPresupuesto } };
                        }
                        Datos.NodoRaiz.Padre = null;
                        Datos.NodoRaiz.DigitosCantidad = Datos.DigitosCantidad;
                        Datos.NodoRaiz.DigitosPCosto = Datos.DigitosPCosto;
                        Datos.NodoRaiz.DigitosPVenta = Datos.DigitosPVenta;
                        Datos.NodoRaiz.DigitosTotalCosto = Datos.DigitosCalculoCosto;
                        Datos.NodoRaiz.DigitosTotalVenta = Datos.DigitosCalculoVenta;
                        Datos.NodoSelected = Datos.NodoRaiz;
                        BrickControlService.Begin("ReadUnidadesDeMedida", readUnidadesDeMedidaCallback, null, string.Empty, 0);
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar datos");
                }
            });
        }

        private void readUnidadesDeMedidaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var unidades = clientEventArgs.LoadResult<BusinessContainer<UnidadDeMedida>>();
                        ItemsUnidadesDeMedida = new ObservableCollection<string>();
                        if (unidades != null)
                        {
                            foreach (UnidadDeMedida unidad in unidades)
                            {
                                ItemsUnidadesDeMedida.Add(unidad.Codigo);
                            }
                        }
                        OnPropertyChanged("ItemsUnidadesDeMedida");
                        BrickControlService.Begin("ReadNodosPresupuestoRaiz", navegarCallback, null, Datos.CodigoObra, Datos.CodigoPresupuesto);
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar datos");
                }
            });
        }

        public NodoPresupuesto navegarNodoPresupuestoSeleccionado()
        {
            NodoPresupuesto nodo = null;
            try
            {
                nodo = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                if (nodo != null && !string.IsNullOrWhiteSpace(nodo.Codigo) && nodo.TipoNodo != TipoNodoPres.Unitario)
                {
                    navegarNodoPresupuesto(nodo);
                }
                else
                {
                    nodo = null;
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al navegar");
            }
            return nodo;
        }

        public void navegarNodoPresupuesto(NodoPresupuesto nodo)
        {
            try
            {
                if (nodo != null && nodo.TipoNodo != TipoNodoPres.Unitario)
                {
                    IsBusy = true;
                    Datos.NodoSelected = nodo;
                    Datos.UltimoUnidadObraNavegada = nodo;
                    BrickControlService.Begin("ReadNodosPresupuesto", navegarCallback, null, nodo);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al navegar");
            }
        }

        private void navegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Datos.ListaNodosPresupuesto = clientEventArgs.LoadResult<BusinessContainer<NodoPresupuesto>>() ?? new BusinessContainer<NodoPresupuesto>();
                        foreach (NodoPresupuesto nodo in Datos.ListaNodosPresupuesto)
                        {
                            nodo.Padre = Datos.NodoSelected;
                        }
                        Datos.GridManagerNodosPresupuesto.SetSource(typeof(NodoPresupuesto), Datos.ListaNodosPresupuesto);
                        Datos.GridManagerNodosPresupuesto.Refresh();
                        Datos.GridManagerNodosPresupuesto.AllowReordering = Datos.NodoSelected.TipoNodo == TipoNodoPres.Descompuesto && !Datos.NodoSelected.IsPartida && !Datos.NodoSelected.Disabled;
                        if (EndNavegar != null)
                        {
                            EndNavegar(this, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al navegar");
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        public void refrescar()
        {
            if (Datos.NodoSelected != null && Datos.NodoSelected != Datos.NodoRaiz)
            {
                navegarNodoPresupuesto(Datos.NodoSelected);
            }
            else if (Datos.PresupuestoSelected != null)
            {
                loadNodosPresupuesto();
            }
        }

        public void guardar()
        {
            Datos.GridManagerNodosPresupuesto.Confirm();
        }

        public void recalcularTotales()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("RecalcularTotalesPresupuesto", recalcularTotalesCallback, null, Datos.CodigoObra, Datos.CodigoPresupuesto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al recalcular totales");
            }
        }

        private void recalcularTotalesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (EndRecalculoTotales != null)
                        {
                            EndRecalculoTotales(this, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al recalcular totales");
                }
            });
        }

        public string getSourceImagenNodo(NodoPresupuesto objNodo)
        {
            var source = string.Empty;
            try
            {
                switch (objNodo.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        source = "/SolnoRen;component/Imagenes/Presupuestos/capitulo.png";
                        break;
                    case TipoNodoPres.Descompuesto:
                        source = ((Descompuesto)objNodo.Elemento).Tipo == "1" ? "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png" : "/SolnoRen;component/Imagenes/Presupuestos/descompuesto2.png";
                        break;
                    case TipoNodoPres.Unitario:
                        switch ((((Unitario)objNodo.Elemento).Naturaleza ?? string.Empty).Trim())
                        {
                            case "MAO":
                                source = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                                break;
                            case "MAQ":
                                source = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                                break;
                            case "MAT":
                                source = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                                break;
                            case "GGE":
                                source = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                                break;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al asignar imagenes a una linea");
            }
            return source;
        }

        #endregion

        #region Crear capítulos, unidades de obra y recursos

        private NodoPresupuesto nuevoNodoHijo(TipoNodoPres tipo, BusinessObject elemento)
        {
            return new NodoPresupuesto(tipo)
            {
                Padre = Datos.NodoSelected,
                Elemento = elemento,
                DigitosCantidad = Datos.DigitosCantidad,
                DigitosPCosto = Datos.DigitosPCosto,
                DigitosPVenta = Datos.DigitosPVenta,
                DigitosTotalCosto = Datos.DigitosCalculoCosto,
                DigitosTotalVenta = Datos.DigitosCalculoVenta
            };
        }

        /// <summary>
        /// Código del capítulo que contiene al nodo (el propio, si es un capítulo).
        /// </summary>
        private string codigoCapitulo(NodoPresupuesto nodo)
        {
            for (var actual = nodo; actual != null; actual = actual.Padre == actual ? null : actual.Padre)
            {
                if (actual.Elemento is Capitulo)
                    return ((Capitulo)actual.Elemento).Codigo;
                if (actual.Elemento is Descompuesto)
                    return ((Descompuesto)actual.Elemento).Capitulo;
            }
            return string.Empty;
        }

        public bool puedoAgregarCapitulo()
        {
            return Datos.NodoSelected != null && Datos.NodoSelected.Elemento is Capitulo && !HayUnidadesObra;
        }

        public void crearCapitulo()
        {
            try
            {
                var capitulo = new Capitulo { Obra = Datos.CodigoObra, Presupuesto = Datos.CodigoPresupuesto };
                NuevoNodo = nuevoNodoHijo(TipoNodoPres.Capitulo, capitulo);
                Datos.GridManagerNodosPresupuesto.Add(NuevoNodo);
                // el mayor código del nivel del nuevo lo da un capítulo de ese nivel junto a él; el nuevo, sin código, ninguno
                BrickControlService.Begin("GetCodigoCapituloNivelActualMaximo", codigoCapituloCallback, NuevoNodo,
                    (Capitulo)(Datos.ListaNodosPresupuesto.FirstOrDefault(n => n.Elemento is Capitulo && !string.IsNullOrEmpty(n.Codigo)) ?? NuevoNodo).Elemento);
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al crear un nuevo capítulo");
            }
        }

        private void codigoCapituloCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodo = (NodoPresupuesto)clientEventArgs.UserState;
                        nodo.Codigo = siguienteCodigoCapitulo(((Capitulo)Datos.NodoSelected.Elemento).Codigo, clientEventArgs.LoadResult<string>());
                        Datos.GridManagerNodosPresupuesto.Refresh();
                        if (EndCrearCapitulo != null)
                        {
                            EndCrearCapitulo(nodo, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al crear un nuevo capítulo");
                }
            });
        }

        /// <summary>
        /// Código de un capítulo nuevo: el siguiente al mayor del nivel (o al mayor de los que se ven en la lista),
        /// con la misma anchura; el primero del nivel es el del padre seguido de "01".
        /// </summary>
        public string siguienteCodigoCapitulo(string codigoPadre, string maximoNivel)
        {
            string maximo = maximoNivel ?? string.Empty;
            foreach (var nodo in Datos.ListaNodosPresupuesto.Where(n => n.Elemento is Capitulo && !string.IsNullOrEmpty(n.Codigo)))
            {
                if (string.CompareOrdinal(nodo.Codigo.PadLeft(maximo.Length, '0'), maximo.PadLeft(nodo.Codigo.Length, '0')) > 0)
                    maximo = nodo.Codigo;
            }
            if (maximo == string.Empty)
                return (codigoPadre ?? string.Empty) + "01";

            Match numero = Regex.Match(maximo, "([0-9]+)$");
            if (!numero.Success)
                return maximo + "01";
            string siguiente = (long.Parse(numero.Value) + 1).ToString().PadLeft(numero.Value.Length, '0');
            return maximo.Substring(0, numero.Index) + siguiente;
        }

        public bool puedoAgregarDescompuesto()
        {
            var padre = Datos.NodoSelected;
            return padre != null &&
                   ((padre.Elemento is Capitulo && padre.Padre != null && !HayCapitulos) ||
                    (padre.Elemento is Descompuesto && !padre.IsPartida && !padre.Disabled));
        }

        public void crearDescompuesto()
        {
            try
            {
                var padre = Datos.NodoSelected;
                var descompuesto = new Descompuesto
                {
                    Obra = Datos.CodigoObra,
                    Presupuesto = Datos.CodigoPresupuesto,
                    Capitulo = codigoCapitulo(padre),
                    Tipo = padre.TipoNodo == TipoNodoPres.Capitulo ? "1" : "2"
                };
                if (padre.Elemento is Descompuesto)
                {
                    descompuesto.CodigoPadreSubdescompuesto = ((Descompuesto)padre.Elemento).Codigo;
                    descompuesto.Contrato = ((Descompuesto)padre.Elemento).Contrato;
                }
                NuevoNodo = nuevoNodoHijo(TipoNodoPres.Descompuesto, descompuesto);
                Datos.GridManagerNodosPresupuesto.Add(NuevoNodo);
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al crear un nuevo descompuesto");
            }
        }

        public bool puedoAgregarUnitario()
        {
            var padre = Datos.NodoSelected;
            return padre != null && padre.TipoNodo == TipoNodoPres.Descompuesto && !padre.IsPartida && !padre.Disabled;
        }

        public void crearUnitario(string naturaleza)
        {
            try
            {
                var padre = Datos.NodoSelected;
                var unitario = new Unitario
                {
                    Obra = Datos.CodigoObra,
                    Presupuesto = Datos.CodigoPresupuesto,
                    DescompuestoPadre = ((Descompuesto)padre.Elemento).Codigo,
                    Naturaleza = naturaleza,
                    Orden = siguienteOrdenUnitario()
                };
                NuevoNodo = nuevoNodoHijo(TipoNodoPres.Unitario, unitario);
                Datos.GridManagerNodosPresupuesto.Add(NuevoNodo);
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al crear un unitario");
            }
        }

        private int siguienteOrdenUnitario()
        {
            var unitarios = Datos.ListaNodosPresupuesto.Where(n => n.Elemento is Unitario).ToList();
            return unitarios.Count > 0 ? unitarios.Max(n => ((Unitario)n.Elemento).Orden) + 1 : 1;
        }

        /// <summary>
        /// Al escribir el código de un nodo nuevo se buscan sus datos: el recurso en el presupuesto y, si no está,
        /// en la base de precios del proyecto; la unidad de obra en la base de precios.
        /// </summary>
        public void procesarCodigo(string codigo)
        {
            try
            {
                if (NuevoNodo == null)
                    return;
                switch (NuevoNodo.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        IsBusy = true;
                        NuevoNodo.ErrorCode = string.Empty;
                        BrickControlService.Begin("ReadDescompuestoPrecios", readDescompuestoCallback, null, Datos.CodigoBaseDatosPreciosEnProyecto, codigo);
                        break;
                    case TipoNodoPres.Unitario:
                        IsBusy = true;
                        NuevoNodo.ErrorCode = string.Empty;
                        BrickControlService.Begin("ReadParticularUnitario", readUnitarioCallback, codigo, Datos.CodigoObra, Datos.CodigoPresupuesto, codigo);
                        break;
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al procesar el nuevo código");
            }
        }

        private void readDescompuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var descompuesto = clientEventArgs.LoadResult<DescompuestoPrecios>();
                        if (descompuesto != null)
                            insertNuevoDescompuesto(descompuesto);
                        else
                            NuevoNodo.Origen = Origen.Manual;
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al cargar datos");
                }
                IsBusy = false;
            });
        }

        private void readUnitarioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var unitario = clientEventArgs.LoadResult<Unitario>();
                        if (unitario != null && !string.IsNullOrEmpty(unitario.Codigo))
                        {
                            IsBusy = false;
                            insertNuevoUnitario(unitario);
                        }
                        else
                        {
                            BrickControlService.Begin("ReadUnitarioPrecios", readUnitarioPreciosCallback, null, Datos.CodigoBaseDatosPreciosEnProyecto, (string)clientEventArgs.UserState);
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar datos");
                }
            });
        }

        private void readUnitarioPreciosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var unitario = clientEventArgs.LoadResult<UnitarioPrecios>();
                        if (unitario != null)
                            insertNuevoUnitario(unitario);
                        else
                            NuevoNodo.Origen = Origen.Manual;
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al cargar datos");
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Rellena la unidad de obra nueva con la elegida (de otro presupuesto o de la base de precios).
        /// </summary>
        public void insertNuevoDescompuesto(BusinessObject origen)
        {
            var nodo = NuevoNodo ?? Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
            if (nodo == null || !(nodo.Elemento is Descompuesto) || origen == null)
                return;
            var descompuesto = (Descompuesto)nodo.Elemento;
            if (origen is DescompuestoPrecios)
            {
                var precio = (DescompuestoPrecios)origen;
                descompuesto.Codigo = precio.Codigo;
                descompuesto.IdBaseDatos = precio.IdBaseDatos;
                descompuesto.DescripcionLarga = precio.DescripcionLarga;
                nodo.Codigo = precio.Codigo;
                nodo.Descripcion = precio.Descripcion;
                nodo.UnidadMedida = precio.UnidadMedida;
                nodo.PrecioCosto = precio.PrecioCompra;
                nodo.PrecioVenta = precio.PrecioVenta;
                nodo.ProdDiaria = precio.ProduccionDiaria;
                nodo.Origen = Origen.Maestro;
            }
            else if (origen is Descompuesto)
            {
                var otro = (Descompuesto)origen;
                descompuesto.Codigo = otro.Codigo;
                descompuesto.DescripcionLarga = otro.DescripcionLarga;
                nodo.Codigo = otro.Codigo;
                nodo.Descripcion = otro.Descripcion;
                nodo.PrecioCosto = otro.PrecioCostoPartida;
                nodo.PrecioVenta = otro.PrecioVenta;
                nodo.ProdDiaria = otro.ProduccionDiara;
                nodo.Origen = Origen.Particular;
            }
            Datos.GridManagerNodosPresupuesto.Refresh();
        }

        /// <summary>
        /// Rellena el recurso nuevo con el elegido (del presupuesto o de la base de precios).
        /// </summary>
        public void insertNuevoUnitario(BusinessObject origen)
        {
            var nodo = NuevoNodo ?? Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
            if (nodo == null || !(nodo.Elemento is Unitario) || origen == null)
                return;
            var unitario = (Unitario)nodo.Elemento;
            if (origen is UnitarioPrecios)
            {
                var precio = (UnitarioPrecios)origen;
                unitario.Codigo = precio.Codigo;
                unitario.Naturaleza = precio.Naturaleza;
                unitario.IdBaseDatos = precio.IdBaseDatos;
                unitario.DescripcionLarga = precio.DescripcionLarga;
                nodo.Codigo = precio.Codigo;
                nodo.Descripcion = precio.Descripcion;
                nodo.UnidadMedida = precio.UnidadMedida;
                nodo.PrecioCosto = precio.PrecioCompra;
                nodo.PrecioVenta = precio.PrecioVenta;
                nodo.Origen = Origen.Maestro;
            }
            else if (origen is Unitario)
            {
                var otro = (Unitario)origen;
                unitario.Codigo = otro.Codigo;
                unitario.Naturaleza = otro.Naturaleza;
                unitario.DescripcionLarga = otro.DescripcionLarga;
                nodo.Codigo = otro.Codigo;
                nodo.Descripcion = otro.Descripcion;
                nodo.UnidadMedida = otro.UnidadMedida;
                nodo.PrecioCosto = otro.PrecioCompra;
                nodo.PrecioVenta = otro.PrecioVenta;
                nodo.Origen = Origen.Particular;
            }
            nodo.Imagen = getSourceImagenNodo(nodo);
            if (unitario.IsPorcentual)
            {
                calcularRendimiento(nodo, false);
            }
            Datos.GridManagerNodosPresupuesto.Refresh();
            if (EndReadUnitario != null)
            {
                EndReadUnitario(nodo, null);
            }
        }

        /// <summary>
        /// Añade el recurso porcentual creado en su ventana y calcula su rendimiento.
        /// </summary>
        public void insertarRecursoPorcentual(Unitario unitario)
        {
            var nodo = nuevoNodoHijo(TipoNodoPres.Unitario, unitario);
            nodo.PersistenceState = PersistenceStateEnum.Modified;
            NuevoNodo = nodo;
            Datos.GridManagerNodosPresupuesto.Add(nodo);
            calcularRendimiento(nodo);
        }

        #endregion

        #region Conceptos porcentuales (rendimientos de los recursos en %)

        /// <summary>
        /// Recalcula el rendimiento de los recursos porcentuales de la unidad de obra abierta.
        /// </summary>
        public void actualizarRendimientos(bool confirm = true)
        {
            Datos.ListaNodosPresupuesto
                .Where(n => n.Elemento is Unitario && ((Unitario)n.Elemento).IsPorcentual).ToList()
                .ForEach(n => calcularRendimiento(n, confirm));
        }

        /// <summary>
        /// Un recurso porcentual rinde el tanto por ciento de la suma del costo de los recursos anteriores (por orden)
        /// que responden a su fórmula: "[naturaleza#]código%" suma los que empiezan por el código y son de esa
        /// naturaleza; sin código, los de la naturaleza; sin nada, todos.
        /// </summary>
        private void calcularRendimiento(NodoPresupuesto nodo, bool confirm = true)
        {
            if (nodo.Padre == null || nodo.Padre.TipoNodo != TipoNodoPres.Descompuesto)
                return;

            var porcentual = (Unitario)nodo.Elemento;
            string formula = porcentual.Codigo ?? string.Empty;
            var naturaleza = formula.Contains('#') ? formula.Split('#')[0] : null;
            var codigo = formula.Contains('#') ? formula.Split('#')[1].Split('%')[0] : formula.Split('%')[0];
            decimal total = 0;

            Datos.ListaNodosPresupuesto
                .Where(n => n.Elemento is Unitario && ((Unitario)n.Elemento).Orden < porcentual.Orden).ToList()
                .ForEach(n =>
                {
                    var recurso = (Unitario)n.Elemento;
                    var cod = recurso.IsPorcentual && (recurso.Codigo ?? string.Empty).Contains("#") ? Regex.Replace(recurso.Codigo, ".*#", string.Empty) : recurso.Codigo ?? string.Empty;
                    bool sumaCodigo = string.IsNullOrWhiteSpace(codigo) || cod.StartsWith(codigo);
                    bool sumaNaturaleza = string.IsNullOrWhiteSpace(naturaleza) || recurso.isNaturalezaEq(naturaleza);
                    if (recurso.IsPorcentual && !string.IsNullOrWhiteSpace(codigo))
                        sumaNaturaleza = true;
                    if (sumaCodigo && sumaNaturaleza)
                        total += n.TotalCosto;
                });

            nodo.Rendimiento = MathExt.Round(total / 100, nodo.DigitosCantidad, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
            if (confirm)
            {
                Datos.GridManagerNodosPresupuesto.RefreshSummaries();
                Datos.GridManagerNodosPresupuesto.Confirm();
            }
        }

        /// <summary>
        /// Antes de ajustar todo el presupuesto se mira si sus precios de venta salen de conceptos porcentuales.
        /// </summary>
        public void checkAplicaConceptosPorcentuales()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadConceptoPorcentualByFilter", checkAplicaConceptosPorcentualesCallback, null, Datos.CodigoObra, Datos.CodigoPresupuesto, 1, 1);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void checkAplicaConceptosPorcentualesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var conceptos = clientEventArgs.LoadResult<BusinessReadResult<ConceptoPorcentual>>();
                        bool aplica = conceptos != null && conceptos.Count > 0;
                        if (AplicaConceptosPorcentuales != null)
                        {
                            AplicaConceptosPorcentuales(aplica, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        #endregion

        #region Naturaleza, orden y partidas

        public bool puedoCambiarNaturalezaUnitario()
        {
            var padre = Datos.NodoSelected;
            var nodo = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
            return nodo != null && padre != null && nodo.TipoNodo == TipoNodoPres.Unitario && !padre.IsPartida && !padre.Disabled;
        }

        public void cambiarNaturalezaUnitario(string naturaleza)
        {
            try
            {
                var nodo = (NodoPresupuesto)Datos.GridManagerNodosPresupuesto.GetSelectedObject();
                var unitario = (Unitario)nodo.Elemento;
                if (unitario.Naturaleza != naturaleza)
                {
                    unitario.Naturaleza = naturaleza;
                    nodo.Imagen = getSourceImagenNodo(nodo);
                    nodo.setModified();
                    actualizarRendimientos(false);
                    Datos.GridManagerNodosPresupuesto.RefreshSummaries();
                    Datos.GridManagerNodosPresupuesto.Confirm();
                }
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al cambiar la naturaleza de un unitario");
            }
        }

        /// <summary>
        /// Tras mover o borrar recursos: renumera las líneas y recalcula los porcentuales.
        /// </summary>
        public void actualizarOrden()
        {
            if (Datos.ListaNodosPresupuesto != null)
            {
                int orden = 0;
                Datos.ListaNodosPresupuesto.ToList().ForEach(nodo =>
                {
                    if (nodo.Elemento is Unitario)
                    {
                        nodo.NumeroLinea = ++orden;
                        ((Unitario)nodo.Elemento).Orden = orden;
                    }
                });
                actualizarRendimientos(false);
                Datos.GridManagerNodosPresupuesto.RefreshSummaries();
                Datos.GridManagerNodosPresupuesto.Confirm();
            }
        }

        public bool puedoQuitarPartida()
        {
            var nodo = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
            return nodo != null && (nodo.TipoNodo == TipoNodoPres.Descompuesto || nodo.TipoNodo == TipoNodoPres.Capitulo) && nodo.IsPartida;
        }

        /// <summary>
        /// Un precio de costo escrito a mano en un capítulo o unidad de obra lo convierte en partida alzada.
        /// </summary>
        public void setPartida(NodoPresupuesto nodo)
        {
            if (nodo.TipoNodo == TipoNodoPres.Capitulo || nodo.TipoNodo == TipoNodoPres.Descompuesto)
            {
                nodo.SetPartida();
                nodo.HayCambioPrecio = true;
            }
        }

        public void quitarPartida()
        {
            try
            {
                NodoEditPartida = null;
                if (!IsBusy)
                {
                    NodoEditPartida = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                    if (NodoEditPartida != null)
                    {
                        IsBusy = true;
                        NodoEditPartida.QuitarPartida();
                        NodoEditPartida.HayCambioPrecio = true;
                        BrickControlService.Begin("GetPrecioCosto", quitarPartidaCallback, null, NodoEditPartida);
                    }
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al quitar partida");
            }
        }

        private void quitarPartidaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        NodoEditPartida.PrecioCosto = clientEventArgs.LoadResult<decimal>();
                        NodoEditPartida.PersistenceState = PersistenceStateEnum.Modified;
                        Datos.GridManagerNodosPresupuesto.Refresh();
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al quitar partida");
                }
                IsBusy = false;
            });
        }

        #endregion

        #region Cambiar tarea

        public bool puedoCambiarTarea()
        {
            var nodo = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
            return nodo != null && nodo.Elemento is Descompuesto && ((Descompuesto)nodo.Elemento).Tipo == "1" &&
                   nodo.PersistenceState != PersistenceStateEnum.New;
        }

        /// <summary>
        /// Pregunta si la tarea seleccionada puede cambiarse (no está en avances, certificaciones ni pedidos).
        /// </summary>
        public void sePuedeCambiarTareaPresupuesto()
        {
            try
            {
                var nodo = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                IsBusy = true;
                BrickControlService.Begin("SePuedeCambiarTarea", sePuedeCambiarTareaCallback, null, nodo);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void sePuedeCambiarTareaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        sePuedeCambiarTarea = clientEventArgs.LoadResult<bool>();
                        if (EndSePuedeCambiarTarea != null)
                        {
                            EndSePuedeCambiarTarea(this, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Sustituye la tarea seleccionada por la elegida en la búsqueda.
        /// </summary>
        public void cambiarTarea(BusinessObject nuevaTarea)
        {
            try
            {
                var nodo = Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto;
                IsBusy = true;
                BrickControlService.Begin("CambiarTarea", cambiarTareaCallback, null, nodo, nuevaTarea);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void cambiarTareaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        sePuedeCambiarTarea = clientEventArgs.LoadResult<bool>();
                        if (EndCambiarTarea != null)
                        {
                            EndCambiarTarea(this, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        #endregion

        #region Mediciones y descripción larga

        /// <summary>
        /// La cantidad escrita en el grid para una unidad de obra sustituye sus líneas de medición por una sola línea.
        /// </summary>
        public void sustituirLineasMedicion(NodoPresupuesto nodo, decimal cantidad)
        {
            try
            {
                var descompuesto = (Descompuesto)nodo.Elemento;
                var linea = new Unidad
                {
                    ObrCod = descompuesto.Obra,
                    TPreCod = descompuesto.Presupuesto,
                    CapCod = descompuesto.Capitulo,
                    ParDesCod = descompuesto.Codigo,
                    ParDesCon = descompuesto.Contrato,
                    MedLNum = 1,
                    MedUni = cantidad
                };
                linea.setNew();
                var lineas = new BusinessContainer<Unidad>();
                lineas.Add(linea);
                IsBusy = true;
                BrickControlService.Begin("ReemplazarLineasDeMedicion", sustituirLineasMedicionCallback, nodo, lineas, Datos.DigitosCantidad);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al sustituir las líneas de medición");
            }
        }

        private void sustituirLineasMedicionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var nodo = (NodoPresupuesto)clientEventArgs.UserState;
                        Datos.GridManagerNodosPresupuesto.RefreshSummaries();
                        Datos.GridManagerNodosPresupuesto.Confirm();
                        if (EndInsertManualLineasMedicion != null)
                        {
                            EndInsertManualLineasMedicion(nodo, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al sustituir las líneas de medición");
                }
            });
        }

        /// <summary>
        /// Las líneas de medición aceptadas dan la cantidad de la unidad de obra activa.
        /// </summary>
        public void confirmarLineasDeMedicion(decimal sumaParciales)
        {
            if (NodoActivo != null && NodoActivo.Elemento is Descompuesto)
            {
                NodoActivo.Unidades = sumaParciales;
                Datos.GridManagerNodosPresupuesto.RefreshSummaries();
                Datos.GridManagerNodosPresupuesto.Confirm();
            }
        }

        public void confirmarDescripcionLarga()
        {
            Datos.GridManagerNodosPresupuesto.Confirm();
        }

        #endregion

        #region Copiar y pegar

        public bool habilitarPegarSinDescomposicion()
        {
            return Datos.NodoSelected != null && ObrasMediator.Instance.habilitarPegarSinDescomposicion(Datos.NodoSelected);
        }

        public bool puedoPegarCapituloConParametros()
        {
            return ObrasMediator.Instance.puedoPegarCapituloConParametros(Datos.GridManagerNodosPresupuesto.GetSelectedObject() as NodoPresupuesto);
        }

        public void pegar(List<NodoPresupuesto> nodos, bool lineasMedicion)
        {
            pegarComo(nodos, string.Empty, lineasMedicion);
        }

        public void pegarComo(List<NodoPresupuesto> nodos, string newCodigo, bool lineasMedicion)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CopiarNodosPresupuesto", pegarCallback, null, Datos.NodoSelected, nodos, Datos.DigitosCantidad, Datos.DigitosPCosto, Datos.DigitosPVenta, newCodigo, lineasMedicion);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al pegar datos");
            }
        }

        /// <summary>
        /// Pega unidades de obra de otro presupuesto sin su descomposición, con sus precios o sin ellos.
        /// </summary>
        public void pegarSinDescomp(List<NodoPresupuesto> nodos, bool conPrecios, bool lineasMedicion)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CopiarNodosPresupuestoSinDescomposicion", pegarCallback, null, Datos.NodoSelected, nodos, Datos.DigitosCantidad, Datos.DigitosPCosto, Datos.DigitosPVenta, conPrecios, lineasMedicion);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al pegar datos");
            }
        }

        private void pegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.ReturnValue as ResultadoCopia;
                        if (result != null && result.Error == string.Empty)
                        {
                            refrescar();
                        }
                        if (EndPaste != null)
                        {
                            EndPaste(result, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al pegar datos");
                }
            });
        }

        #endregion

        #region Importar y exportar

        private void abrirFichero(string path)
        {
            if (Application.Current.IsRunningOutOfBrowser)
            {
                new MyHyperlinkButton { NavigateUri = new Uri(path), TargetName = "_blank" }.ClickMe();
            }
            else
            {
                HtmlPage.Window.Navigate(new Uri(path), "_blank");
            }
        }

        private void ficheroCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        abrirFichero(clientEventArgs.LoadResult<string>());
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate((string)clientEventArgs.UserState);
                }
            });
        }

        public void exportarBC3()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ExportarPresupuestoBC3", ficheroCallback, "Error al exportar a BC3", Datos.CodigoObra, Datos.CodigoPresupuesto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al exportar a BC3");
            }
        }

        public void exportarExcelPresupuesto(TipoArchivo tipo, string projectId, string estimateId,
            string tipoInforme, bool capitulos, bool unidadesObra, bool subdescompuestos, bool unitarios,
            bool descripcionesLargasUnidadesObra, bool descripcionesLargasSubdescompuestos, bool descripcionesLargasUnitarios,
            bool lineasMedicion, string costoOVenta, bool formulasExcel, bool datosExternos)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ExportarExcelPresupuesto", ficheroCallback, "Error al exportar a Excel",
                    tipo.ToString(), projectId, estimateId, tipoInforme,
                    capitulos, unidadesObra, subdescompuestos, unitarios, descripcionesLargasUnidadesObra,
                    descripcionesLargasSubdescompuestos, descripcionesLargasUnitarios, lineasMedicion,
                    costoOVenta, formulasExcel, datosExternos);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al exportar a Excel");
            }
        }

        public void exportToDataTable_Excel()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ExportarPresupuestoDatatableExcel", ficheroCallback, "Error al exportar a Excel", Datos.CodigoObra, Datos.CodigoPresupuesto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al exportar a Excel");
            }
        }

        /// <summary>
        /// Vista previa en Excel de un BC3: el servidor lo convierte sin importarlo.
        /// </summary>
        public void excelPreview(string path, int digitosCantidad, int digitosImporte, bool aCosto, bool isNewFormat, bool addToCurrent)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("WriteIntermidiateToExcel", ficheroCallback, "Error en la vista previa a excel",
                    path, Datos.CodigoObra, Datos.CodigoPresupuesto, aCosto, digitosCantidad, digitosImporte);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en la vista previa a excel");
            }
        }

        public void importarBC3(string path, int digitosCantidad, int digitosImporte, bool isCosto, bool isBC3New, bool mantenerDescompuestos)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ImportarPresupuestoBC3", importarBC3Callback, null,
                    path, Datos.CodigoObra, Datos.CodigoPresupuesto, codigoCapitulo(Datos.NodoSelected), UserInfo.CurrentUser.Codigo,
                    digitosCantidad, digitosImporte, isCosto, isBC3New, mantenerDescompuestos);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al importar fichero");
            }
        }

        /// <summary>
        /// Pega en el capítulo abierto el texto FIEBDC (BC3) que hay en el portapapeles.
        /// </summary>
        public void importBC3FromClipboard(string path, int digitosCantidad, int digitosImporte, bool isCosto, bool isBC3New, bool mantenerDescompuestos)
        {
            try
            {
                string texto = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
                if (string.IsNullOrWhiteSpace(texto))
                {
                    MsgException = Translator.Translate("El portapapeles no contiene datos FIEBDC");
                    return;
                }
                IsBusy = true;
                BrickControlService.Begin("ImportarPresupuestoBC3Texto", importarBC3Callback, null,
                    texto, Datos.CodigoObra, Datos.CodigoPresupuesto, codigoCapitulo(Datos.NodoSelected), UserInfo.CurrentUser.Codigo,
                    digitosCantidad, digitosImporte, isCosto, isBC3New, mantenerDescompuestos);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al importar desde BC3");
            }
        }

        private void importarBC3Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        refrescar();
                        if (EndImportarBC3 != null)
                        {
                            EndImportarBC3(mensajeImportarBC3((EstadoImportarBC3)clientEventArgs.ReturnValue), null);
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al importar desde BC3");
                }
            });
        }

        /// <summary>
        /// El aviso que merece cada resultado de la importación de un BC3.
        /// </summary>
        public static string mensajeImportarBC3(EstadoImportarBC3 estado)
        {
            switch (estado)
            {
                case EstadoImportarBC3.HayCapitulosNoVacios_CantCero:
                    return "El archivo BC3 contiene capitulos con cantidades en cero y Orathor no maneja cantidades a nivel de Capítulos, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
                case EstadoImportarBC3.HayCapitulosNoVacios_CantMayorUno:
                    return "El archivo BC3 contiene capitulos con cantidades mayores a uno y Orathor no maneja cantidades a nivel de Capítulos, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
                case EstadoImportarBC3.HayUnitarioPorcentual_SinPrecedentes:
                    return "El archivo BC3 contiene descompuestos con unitarios porcentuales sin unitarios que los precedan, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
                case EstadoImportarBC3.HayUnidadesConFormula:
                    return "El archivo BC3 contiene descompuestos con unidades de medición que incluyen fórmulas, por lo que es posible existan diferencias de totales con respecto a la aplicación de origen.";
                case EstadoImportarBC3.ErrorDeLectura:
                    return "Error de lectura del archivo BC3";
                case EstadoImportarBC3.RegistroDuplicado:
                    return "El archivo contiene definciones duplicadas.";
                case EstadoImportarBC3.RaizDuplicada:
                    return "La raiz del BC3 esta definida mas de una vez.";
                case EstadoImportarBC3.DemasiadosNiveles:
                    return "Demasiados niveles de Capítulos";
                default:
                    return "Importación finalizada.";
            }
        }

        public void importarExcel(string path, int digitosCantidad, int digitosImporte, bool isCosto)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ImportarExcelPresupuesto", importarExcelCallback, null,
                    path, Datos.CodigoObra, Datos.CodigoPresupuesto, UserInfo.CurrentUser.Codigo, digitosCantidad, digitosImporte, isCosto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al importar desde Excel");
            }
        }

        public void importFromDataTable_Excel(string path, int digitosCantidad, int digitosImporte, bool isCosto)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ImportarPresupuestoDatatableExcel", importarExcelCallback, null,
                    path, Datos.CodigoObra, Datos.CodigoPresupuesto, UserInfo.CurrentUser.Codigo, digitosCantidad, digitosImporte, isCosto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al importar desde Excel");
            }
        }

        private void importarExcelCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string mensaje = "Importación finalizada.";
                        switch ((EstadoImportarExcel)clientEventArgs.ReturnValue)
                        {
                            case EstadoImportarExcel.ErrorDeLectura:
                                mensaje = "Error de lectura del archivo Excel";
                                break;
                            case EstadoImportarExcel.RegistroDuplicado:
                                mensaje = "El archivo contiene definciones duplicadas.";
                                break;
                            case EstadoImportarExcel.RaizDuplicada:
                                mensaje = "La raiz del Excel esta definida mas de una vez.";
                                break;
                            case EstadoImportarExcel.DemasiadosNiveles:
                                mensaje = "Demasiados niveles de Capítulos";
                                break;
                        }
                        refrescar();
                        if (EndImportarBC3 != null)
                        {
                            EndImportarBC3(mensaje, null);
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al importar desde Excel");
                }
            });
        }

        #endregion
    }
}
