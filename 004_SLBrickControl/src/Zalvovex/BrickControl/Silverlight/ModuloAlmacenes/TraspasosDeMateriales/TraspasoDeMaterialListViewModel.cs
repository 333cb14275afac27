/*
 * Drives a filterable, paged list of material transfers. The constructor sets the default date
 * range and the entity-type choices, and initGrid configures the grid. The set* and clearFiltro
 * methods store the origin and destination filters as a type key plus an array of codes, together
 * with a display text. loadTraspasosDeMateriales calls the count service. Its callback records the
 * total and calls the paged read, and the read callback fills the grid; users with special
 * permission 5 see only project-bound transfers that have no detailed imputation. IsBusy blocks
 * overlapping loads, and actualizarListado and eliminarDeListado patch the loaded rows, so a load
 * must have run first.
 */
#region Namespaces

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Utility;

#endregion Namespaces

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public class TraspasoDeMaterialListViewModel : ViewModelBase
    {
        #region Constantes y Variables

        /// <summary>
        /// Grid column keys. Each names the TraspasoDeMaterial property its column shows, and only
        /// the transfer-number key is public.
        /// </summary>
        public const string TM_IDTRASPASO = "IdTraspaso";
        const string TM_FECHA = "Fecha";
        const string TM_DESCARTICULO = "NombreArticulo";
        const string TM_UMCODARTICULO = "UmCodArticulo";
        const string TM_CANTIDAD = "Cantidad";
        const string TM_IMAGENTIPOTRASPASOORI = "ImagenTipoTraspasoOri";
        const string TM_ORIGENDESC = "OrigenDesc";
        const string TM_IMAGENTIPOTRASPASODEST = "ImagenTipoTraspasoDest";
        const string TM_DESTINODESC = "DestinoDesc";
        /// <summary>
        /// Special-permission id compared against RolPermisoEspecial.IdPermiso in the read
        /// callback. When the user holds it, the loaded page is narrowed before display.
        /// </summary>
        const int PERMISO_CONSULTAR_SIN_STOCK = 5;

        /// <summary>
        /// Query date range. The constructor sets it to the 30 days up to today, and both service
        /// calls receive it as UTC-kinded copies.
        /// </summary>
        DateTime fechaDesde;
        DateTime fechaHasta;

        /// <summary>
        /// Article, family and subfamily ids are held as text. An empty value is sent as 0, and a
        /// non-empty value must parse as a long, or the load ends in the catch and is reported
        /// through InformException.
        /// </summary>
        string idArticulo;
        string idArticuloFamilia;
        string idArticuloFamiliaSub;
        ObservableCollection<KeyValuePair<string, string>> tiposEntidades;
        KeyValuePair<string, string> selectedTipoEntidadOri;
        KeyValuePair<string, string> selectedTipoEntidadDest;
        /// <summary>
        /// Display texts for the chosen origin and destination, written together with filtroOrigen
        /// and filtroDestino.
        /// </summary>
        string origenDescr;
        string destinoDescr;
        /// <summary>
        /// Passed as argument 9 to both the count call and the read call.
        /// </summary>
        bool validarNivelImputacion;

        #endregion Constantes y Variables

        #region Propiedades

        public DateTime FechaDesde
        {
            get { return fechaDesde; }
            set { fechaDesde = value; OnPropertyChanged("FechaDesde"); }
        }

        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set { fechaHasta = value; OnPropertyChanged("FechaHasta"); }
        }

        public string IdArticulo
        {
            get { return idArticulo; }
            set { idArticulo = value; OnPropertyChanged("IdArticulo"); }
        }

        public string IdArticuloFamilia
        {
            get { return idArticuloFamilia; }
            // A family change clears the subfamily, so no subfamily chosen under the previous
            // family is kept. Setting the same family again changes nothing and raises no
            // notification.
            set { if (!value.Equals(idArticuloFamilia)) { idArticuloFamilia = value; IdArticuloFamiliaSub = string.Empty; base.OnPropertyChanged("IdArticuloFamilia"); } }
        }

        public string IdArticuloFamiliaSub
        {
            get { return idArticuloFamiliaSub; }
            set { idArticuloFamiliaSub = value; base.OnPropertyChanged("IdArticuloFamiliaSub"); }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposEntidades
        {
            get { return tiposEntidades; }
            set { tiposEntidades = value; OnPropertyChanged("TiposEntidades"); }
        }

        public KeyValuePair<string, string> SelectedTipoEntidadOri
        {
            get { return selectedTipoEntidadOri; }
            set { selectedTipoEntidadOri = value; OnPropertyChanged("SelectedTipoEntidadOri"); }
        }

        public KeyValuePair<string, string> SelectedTipoEntidadDest
        {
            get { return selectedTipoEntidadDest; }
            set { selectedTipoEntidadDest = value; OnPropertyChanged("SelectedTipoEntidadDest"); }
        }

        public string OrigenDescr
        {
            get { return origenDescr; }
            set { origenDescr = value; OnPropertyChanged("OrigenDescr"); }
        }

        public string DestinoDescr
        {
            get { return destinoDescr; }
            set { destinoDescr = value; OnPropertyChanged("DestinoDescr"); }
        }

        public bool ValidarNivelImputacion
        {
            get { return validarNivelImputacion; }
            set { validarNivelImputacion = value; OnPropertyChanged("ValidarNivelImputacion"); }
        }

        #endregion Propiedades

        #region Constructores

        public TraspasoDeMaterialListViewModel()
            : base()
        {
            // Display texts go through Translator, while the keys stay fixed because they travel
            // to the service and are compared in setImgTipoTraspaso.
            this.tiposEntidades = new ObservableCollection<KeyValuePair<string, string>>();
            this.tiposEntidades.Add(new KeyValuePair<string, string>("todos", Utility.Translator.Translate("Todos")));
            this.tiposEntidades.Add(new KeyValuePair<string, string>("almacen_de_empresa", Utility.Translator.Translate("Almacén de Empresa")));
            this.tiposEntidades.Add(new KeyValuePair<string, string>("almacen_de_delegacion", Utility.Translator.Translate("Almacén de Delegación")));
            this.tiposEntidades.Add(new KeyValuePair<string, string>("almacen_de_proyecto", Utility.Translator.Translate("Almacén de Proyecto")));
            this.tiposEntidades.Add(new KeyValuePair<string, string>("proyecto", Utility.Translator.Translate("Proyecto")));
            this.tiposEntidades.Add(new KeyValuePair<string, string>("personal", Utility.Translator.Translate("Personal")));

            // Starts not busy so that the first loadTraspasosDeMateriales call is accepted.
            this.IsBusy = false;

            // The defaults are written to the fields directly, so no change notifications are
            // raised during construction.
            this.fechaDesde = DateTime.Today.AddDays(-30);
            this.fechaHasta = DateTime.Today;
            this.idArticulo = string.Empty;
            this.idArticuloFamilia = string.Empty;
            this.idArticuloFamiliaSub = string.Empty;
            this.selectedTipoEntidadOri = this.tiposEntidades[0];
            this.selectedTipoEntidadDest = this.tiposEntidades[0];
        }
        #endregion Constructores

        #region Rejilla

        /// <summary>
        /// Must be assigned before initGrid or any load or action method runs, since each one
        /// dereferences it.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Sets the grid options, then adds the columns in display order, then calls Start, which
        /// runs after all columns have been added.
        /// </summary>
        public void initGrid()
        {
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = false;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            // Page size comes from the current user's setting, so a page's BeginCount/EndCount
            // window depends on it.
            this.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // The transfer number is the only hyperlink column.
            this.GrdMgr.addHyperLinkColumn(TM_IDTRASPASO, string.Empty, string.Empty, Utility.Translator.Translate("Número"), "Entidad", false, true, 15, 150, true);
            this.GrdMgr.addDateColumn(TM_FECHA, string.Empty, string.Empty, Utility.Translator.Translate(TM_FECHA), false, true, 100);
            this.GrdMgr.addColumn(TM_DESCARTICULO, string.Empty, string.Empty, Utility.Translator.Translate("Artículo"), false, true, 150, 150);
            this.GrdMgr.addColumn(TM_UMCODARTICULO, string.Empty, string.Empty, Utility.Translator.Translate("U.M."), false, true, 150, 75);
            this.GrdMgr.addDecimalColumn(TM_CANTIDAD, string.Empty, string.Empty, Utility.Translator.Translate(TM_CANTIDAD), false, true, false, 8, 3, 150);
            // The two image columns show the paths that setImgTipoTraspaso writes for the origin
            // and the destination.
            this.GrdMgr.addImageColumn(TM_IMAGENTIPOTRASPASOORI, string.Empty, string.Empty, Utility.Translator.Translate(" "), 60);
            this.GrdMgr.addColumn(TM_ORIGENDESC, string.Empty, string.Empty, Utility.Translator.Translate("Origen"), false, true, 150, 250);
            this.GrdMgr.addImageColumn(TM_IMAGENTIPOTRASPASODEST, string.Empty, string.Empty, Utility.Translator.Translate(" "), 60);
            this.GrdMgr.addColumn(TM_DESTINODESC, string.Empty, string.Empty, Utility.Translator.Translate("Destino"), false, true, 150, 250);

            this.GrdMgr.Start();
        }

        #endregion Rejilla

        #region Selector de Entidades

        /// <summary>
        /// Selector ids for the set* and clearFiltro methods. Any value other than FILTRO_ORIGEN is
        /// treated as the destination.
        /// </summary>
        public const string FILTRO_ORIGEN = "filtro_origen";
        public const string FILTRO_DESTINO = "filtro_destino";

        /// <summary>
        /// Key is the entity type, and Value is a code array whose shape depends on it: empresa has
        /// 1 code, delegacion 2, almacen_de_proyecto 1, proyecto 5 and personal 1. The default pair
        /// has a null key and a null value, and that is what is sent when nothing is selected.
        /// </summary>
        KeyValuePair<string, string[]> filtroOrigen;
        KeyValuePair<string, string[]> filtroDestino;

        /// <summary>
        /// Company warehouse filter, holding only the company code.
        /// </summary>
        public void setAlmacenDeEmpresa(EmpresaBCtl empresa, string tipoFiltro)
        {
            if (tipoFiltro == FILTRO_ORIGEN)
            {
                filtroOrigen = new KeyValuePair<string, string[]>("almacen_de_empresa", new string[] { empresa.CodEmpresa });
                this.OrigenDescr = empresa.EmpresaToString;
            }
            else
            {
                filtroDestino = new KeyValuePair<string, string[]>("almacen_de_empresa", new string[] { empresa.CodEmpresa });
                this.DestinoDescr = empresa.EmpresaToString;
            }
        }

        /// <summary>
        /// Delegation warehouse filter with two codes: the delegation's company code first, then
        /// its numeric code as text.
        /// </summary>
        public void setAlmacenDeDelegacion(Delegacion delegacion, string tipoFiltro)
        {
            if (tipoFiltro == FILTRO_ORIGEN)
            {
                filtroOrigen = new KeyValuePair<string, string[]>("almacen_de_delegacion", new string[] { delegacion.CodigoEmpresa, delegacion.Codigo.ToString() });
                this.OrigenDescr = delegacion.DescrDelegacion;
            }
            else
            {
                filtroDestino = new KeyValuePair<string, string[]>("almacen_de_delegacion", new string[] { delegacion.CodigoEmpresa, delegacion.Codigo.ToString() });
                this.DestinoDescr = delegacion.DescrDelegacion;
            }
        }

        /// <summary>
        /// Project warehouse filter, holding only the project code.
        /// </summary>
        public void setAlmacenDeProyecto(ObraBCtl obraBCtl, string tipoFiltro)
        {
            if (tipoFiltro == FILTRO_ORIGEN)
            {
                filtroOrigen = new KeyValuePair<string, string[]>("almacen_de_proyecto", new string[] { obraBCtl.Codigo });
                this.OrigenDescr = obraBCtl.DescripcionObra_CodigoObra;
            }
            else
            {
                filtroDestino = new KeyValuePair<string, string[]>("almacen_de_proyecto", new string[] { obraBCtl.Codigo });
                this.DestinoDescr = obraBCtl.DescripcionObra_CodigoObra;
            }
        }

        /// <summary>
        /// Project imputation filter with five codes in the fixed order Obra, Capitulo,
        /// Descompuesto, Contrato (as text), Unitario. The service receives them by position, so
        /// this order matters.
        /// </summary>
        public void setProyecto(ResultadoImputacion resultadoImputacion, string tipoFiltro)
        {
            if (tipoFiltro == FILTRO_ORIGEN)
            {
                filtroOrigen = new KeyValuePair<string, string[]>("proyecto", new string[] { resultadoImputacion.Obra,
                                                                                  resultadoImputacion.Capitulo,
                                                                                  resultadoImputacion.Descompuesto,
                                                                                  resultadoImputacion.Contrato.ToString(),
                                                                                  resultadoImputacion.Unitario });
                this.OrigenDescr = resultadoImputacion.DescImputacion;
            }
            else
            {
                filtroDestino = new KeyValuePair<string, string[]>("proyecto", new string[] { resultadoImputacion.Obra,
                                                                                     resultadoImputacion.Capitulo,
                                                                                     resultadoImputacion.Descompuesto,
                                                                                     resultadoImputacion.Contrato.ToString(),
                                                                                     resultadoImputacion.Unitario });
                this.DestinoDescr = resultadoImputacion.DescImputacion;
            }
        }

        /// <summary>
        /// Personal filter, holding only the worker id as text.
        /// </summary>
        public void setPersonal(ResultadoImputacion resultadoImputacion, string tipoFiltro)
        {
            if (tipoFiltro == FILTRO_ORIGEN)
            {
                filtroOrigen = new KeyValuePair<string, string[]>("personal", new string[] { resultadoImputacion.Trabajador.ToString() });
                this.OrigenDescr = resultadoImputacion.DescImputacion;
            }
            else
            {
                filtroDestino = new KeyValuePair<string, string[]>("personal", new string[] { resultadoImputacion.Trabajador.ToString() });
                this.DestinoDescr = resultadoImputacion.DescImputacion;
            }
        }

        /// <summary>
        /// Resets the chosen side to the default pair, so the next load sends a null key and a null
        /// code array, and clears its display text.
        /// </summary>
        public void clearFiltro(string tipoFiltro)
        {
            if (tipoFiltro == FILTRO_ORIGEN)
            {
                filtroOrigen = new KeyValuePair<string, string[]>();
                this.OrigenDescr = string.Empty;
            }
            else
            {
                filtroDestino = new KeyValuePair<string, string[]>();
                this.DestinoDescr = string.Empty;
            }
        }

        #endregion Selector de Entidades

        #region Consultar TraspasosDeMateriales

        /// <summary>
        /// First step of the count-then-read chain. A call made while IsBusy is true is ignored
        /// without notice. resetPagination decides whether BeginPagination runs before counting.
        /// </summary>
        public void loadTraspasosDeMateriales(bool resetPagination)
        {
            try
            {
                if (!this.IsBusy)
                {
                    this.IsBusy = true;
                    if (resetPagination)
                    {
                        this.GrdMgr.BeginPagination();
                    }

                    // Only DateTimeKind changes and the ticks stay the same, so there is no
                    // time-zone shift; midnight of the chosen day stays midnight.
                    DateTime dtDesde = new DateTime(this.fechaDesde.Ticks, DateTimeKind.Utc);
                    DateTime dtHasta = new DateTime(this.fechaHasta.Ticks, DateTimeKind.Utc);

                    // The arguments are matched by position. The read call repeats arguments 0 to
                    // 9 in the same order so that the count and the page describe the same filter.
                    BrickControlService.Begin("CountTraspasoDeMaterialByFilter", countTraspasoDeMaterialByFilterCallback, null, new object[] {
                         /*0*/ string.IsNullOrEmpty(this.idArticulo) ? 0 : long.Parse(this.idArticulo),
                         /*1*/ string.IsNullOrEmpty(this.idArticuloFamilia) ? 0 : long.Parse(this.idArticuloFamilia),
                         /*2*/ string.IsNullOrEmpty(this.idArticuloFamiliaSub) ? 0 : long.Parse(this.idArticuloFamiliaSub),
                         /*3*/ dtDesde,
                         /*4*/ dtHasta,
                         /*5*/ this.filtroOrigen.Key,
                         /*6*/ this.filtroOrigen.Value,
                         /*7*/ this.filtroDestino.Key,
                         /*8*/ this.filtroDestino.Value,
                         /*9*/ this.validarNivelImputacion });
                }
            }
            catch (Exception ex)
            {
                // Clears the busy flag when the call could not start, for example when an id fails
                // to parse, so a later load is not blocked.
                this.IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Runs on the service callback. The work is marshalled to the UI thread because it changes
        /// bound properties and the grid.
        /// </summary>
        private void countTraspasoDeMaterialByFilterCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A transport failure arrives as an Exception in ReturnValue and is rethrown
                    // into the catch below, which clears IsBusy and reports it.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessReadResult<TraspasoDeMaterial>>();

                        if (result.IsSuccess)
                        {
                            DateTime dtDesde = new DateTime(this.fechaDesde.Ticks, DateTimeKind.Utc);
                            DateTime dtHasta = new DateTime(this.fechaHasta.Ticks, DateTimeKind.Utc);

                            // The total is stored before the read, and the read is then limited to
                            // the grid's BeginCount..EndCount window for the current page.
                            this.GrdMgr.TotalCount = result.Count;

                            BrickControlService.Begin("ReadTraspasoDeMaterialByFilter", readTraspasoDeMaterialByFilterCallback, null, new object[] {
                                     /*0*/ string.IsNullOrEmpty(this.idArticulo) ? 0 : long.Parse(this.idArticulo),
                                     /*1*/ string.IsNullOrEmpty(this.idArticuloFamilia) ? 0 : long.Parse(this.idArticuloFamilia),
                                     /*2*/ string.IsNullOrEmpty(this.idArticuloFamiliaSub) ? 0 : long.Parse(this.idArticuloFamiliaSub),
                                     /*3*/ dtDesde,
                                     /*4*/ dtHasta,
                                     /*5*/ this.filtroOrigen.Key,
                                     /*6*/ this.filtroOrigen.Value,
                                     /*7*/ this.filtroDestino.Key,
                                     /*8*/ this.filtroDestino.Value,
                                     /*9*/ this.validarNivelImputacion,
                                     /*10*/ this.GrdMgr.BeginCount,
                                     /*11*/ this.GrdMgr.EndCount});
                        }
                        else
                        {
                            // No read follows this branch, so IsBusy is cleared here.
                            this.IsBusy = false;
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Rows currently shown in the grid. It stays null until the first successful read, and the
        /// delete-confirm, update and remove methods iterate or change it.
        /// </summary>
        BusinessContainer<TraspasoDeMaterial> traspasoDeMaterialContainer;

        /// <summary>
        /// Final step of the load chain. IsBusy is cleared first, so it is off whatever the
        /// outcome.
        /// </summary>
        private void readTraspasoDeMaterialByFilterCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessReadResult<TraspasoDeMaterial>>();

                        if (result.IsSuccess)
                        {
                            // tienePermiso becomes true only if the screen entry, its child node
                            // and a matching special permission are all found; any missing step
                            // leaves it false.
                            NodoInfoBCtl nodoInfo;
                            bool tienePermiso = false;

                            //Obtener la pantalla de Traspasos de materiales
                            if (UserInfo.Pantallas.TryGetValue("B12", out nodoInfo))
                            {
                                //Obtiene el nodo de la pantalla concreta (Almacenes)
                                nodoInfo = UserInfo.getNodoScreenId("B120102", nodoInfo);
                                // getNodoScreenId may return null, and then the permission stays
                                // false.
                                if (nodoInfo != null)
                                {
                                    //Mira si tiene el permiso necesario para consultar los materiales sin stock
                                    foreach (RolPermisoEspecial permiso in nodoInfo.PermisosEspeciales)
                                    {
                                        if (permiso.IdPermiso == PERMISO_CONSULTAR_SIN_STOCK)
                                        {
                                            tienePermiso= true;
                                            break;
                                        }
                                    }
                                }
                            }
                            
                            //Si tiene el permiso, solo muestra los traspasos a proyecto sin imputación detallada
                            if(tienePermiso)
                            {
                                // With the permission, a new container keeps only rows whose
                                // destination is "proyecto" and whose chapter, work unit and
                                // unitario are blank and whose contract is 0. For example, a row
                                // with destination chapter "01" is dropped from this page.
                                this.traspasoDeMaterialContainer = new BusinessContainer<TraspasoDeMaterial>();
                                foreach (var reg in result.Objects)
                                {
                                    if (reg.Destino.Key == "proyecto" && 
                                        string.IsNullOrWhiteSpace(reg.ProyectoCapituloDestino) &&
                                        reg.ProyectoContratoDestino == 0 &&
                                        string.IsNullOrWhiteSpace(reg.ProyectoUnidadObraDestino) &&
                                        string.IsNullOrWhiteSpace(reg.ProyectoUnitarioDestino))
                                        this.traspasoDeMaterialContainer.Add(reg);
                                }
                            }
                            else this.traspasoDeMaterialContainer = result.Objects;

                            // The grid is pointed at the container just built and then refreshed,
                            // so later changes to this container show in the grid after a Refresh.
                            this.GrdMgr.SetSource(typeof(TraspasoDeMaterial), this.traspasoDeMaterialContainer);
                            this.GrdMgr.Refresh();
                        }
                        else
                        {
                            // IsBusy was already cleared at the start of this callback.
                            this.MsgException = result.getMessageErrors();
                        }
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
            });
        }

        /// <summary>
        /// Establece la imagen correspondiente al tipo de entidad de Origen y Destino
        /// </summary>
        /// <param name="traspasoDeMaterial"></param>
        public void setImgTipoTraspaso(TraspasoDeMaterial traspasoDeMaterial)
        {
            if (traspasoDeMaterial != null)
            {
                switch (traspasoDeMaterial.Origen.Key)
                {
                    case "almacen_de_empresa":
                    case "almacen_de_delegacion":
                    case "almacen_de_proyecto":
                        traspasoDeMaterial.ImagenTipoTraspasoOri = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                        break;
                    case "proyecto":
                        traspasoDeMaterial.ImagenTipoTraspasoOri = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
                        break;
                    case "personal":
                        traspasoDeMaterial.ImagenTipoTraspasoOri = "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
                        break;
                    default:
                        break;
                }
                switch (traspasoDeMaterial.Destino.Key)
                {
                    case "almacen_de_empresa":
                    case "almacen_de_delegacion":
                    case "almacen_de_proyecto":
                        traspasoDeMaterial.ImagenTipoTraspasoDest = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                        break;
                    case "proyecto":
                        traspasoDeMaterial.ImagenTipoTraspasoDest = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
                        break;
                    case "personal":
                        traspasoDeMaterial.ImagenTipoTraspasoDest = "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion Consultar TraspasosDeMateriales

        #region Acciones

        /// <summary>
        /// Hands deletion of the selected rows to GrdMgr.Delete, and any error is reported through
        /// InformException.
        /// </summary>
        public void borrarTrapasosDeMateriales()
        {
            try
            {
                this.GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Marks every loaded row that is not New as Modified, then calls GrdMgr.Confirm and sets
        /// IsBusy. While IsBusy stays set, loadTraspasosDeMateriales ignores requests.
        /// </summary>
        public void confirmarBorrarTrapasosDeMateriales()
        {
            try
            {
                // Needs a completed load, since traspasoDeMaterialContainer is null before the
                // first successful read.
                foreach (TraspasoDeMaterial traspasoDeMaterial in traspasoDeMaterialContainer)
                    if (traspasoDeMaterial.PersistenceState != PersistenceStateEnum.New)
                        traspasoDeMaterial.PersistenceState = PersistenceStateEnum.Modified;
                this.GrdMgr.Confirm();
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        #endregion Acciones

        #region Gestión de Datos Actualmente Capturados

        /// <summary>
        /// Actualiza en la lista el registro del Traspaso de Material modificado
        /// </summary>
        /// <param name="traspasoDeMaterial"></param>
        public void actualizarListado(TraspasoDeMaterial traspasoDeMaterial)
        {
            // Matches the edited transfer with Equals. On the first match it copies the origin,
            // destination, date, article, unit and quantity fields in place, marks the row
            // Modified and resets its icons. TipoAsignacion is derived from the type key:
            // "proyecto" gives "OB" from the first assignment, "personal" gives an empty value
            // there that the second assignment turns into "GP", and any other key leaves it empty.
            // When nothing matches, the transfer is appended and the grid refreshed.
            try
            {
                if (traspasoDeMaterial != null)
                {
                    bool nuevo = true;
                    foreach (TraspasoDeMaterial tr in this.traspasoDeMaterialContainer)
                    {
                        if (tr.Equals(traspasoDeMaterial))
                        {
                            tr.AlmacenEmpresaOrigen = traspasoDeMaterial.AlmacenEmpresaOrigen;
                            tr.AlmacenEmpresaOrigen = traspasoDeMaterial.AlmacenEmpresaOrigen;
                            tr.AlmacenDelegacionOrigen = traspasoDeMaterial.AlmacenDelegacionOrigen;
                            tr.AlmacenProyectoOrigen = traspasoDeMaterial.AlmacenProyectoOrigen;
                            tr.TipoAsignacionOrigen = traspasoDeMaterial.Origen.Key == "proyecto" ? "OB" : string.Empty;
                            tr.ProyectoCodigoOrigen = traspasoDeMaterial.ProyectoCodigoOrigen;
                            tr.ProyectoCapituloOrigen = traspasoDeMaterial.ProyectoCapituloOrigen;
                            tr.ProyectoUnidadObraOrigen = traspasoDeMaterial.ProyectoUnidadObraOrigen;
                            tr.ProyectoContratoOrigen = traspasoDeMaterial.ProyectoContratoOrigen;
                            tr.ProyectoUnitarioOrigen = traspasoDeMaterial.ProyectoUnitarioOrigen;
                            tr.TipoAsignacionOrigen = traspasoDeMaterial.Origen.Key == "personal" ? "GP" : tr.TipoAsignacionOrigen;
                            tr.TrabajadorOrigen = traspasoDeMaterial.TrabajadorOrigen;
                            tr.OrigenDesc = traspasoDeMaterial.OrigenDesc;

                            tr.AlmacenEmpresaDestino = traspasoDeMaterial.AlmacenEmpresaDestino;
                            tr.AlmacenEmpresaDestino = traspasoDeMaterial.AlmacenEmpresaDestino;
                            tr.AlmacenDelegacionDestino = traspasoDeMaterial.AlmacenDelegacionDestino;
                            tr.AlmacenProyectoDestino = traspasoDeMaterial.AlmacenProyectoDestino;
                            tr.TipoAsignacionDestino = traspasoDeMaterial.Destino.Key == "proyecto" ? "OB" : string.Empty;
                            tr.ProyectoCodigoDestino = traspasoDeMaterial.ProyectoCodigoDestino;
                            tr.ProyectoCapituloDestino = traspasoDeMaterial.ProyectoCapituloDestino;
                            tr.ProyectoUnidadObraDestino = traspasoDeMaterial.ProyectoUnidadObraDestino;
                            tr.ProyectoContratoDestino = traspasoDeMaterial.ProyectoContratoDestino;
                            tr.ProyectoUnitarioDestino = traspasoDeMaterial.ProyectoUnitarioDestino;
                            tr.TipoAsignacionDestino = traspasoDeMaterial.Destino.Key == "personal" ? "GP" : tr.TipoAsignacionDestino;
                            tr.TrabajadorDestino = traspasoDeMaterial.TrabajadorDestino;
                            tr.DestinoDesc = traspasoDeMaterial.DestinoDesc;

                            tr.Fecha = traspasoDeMaterial.Fecha;
                            tr.IdArticulo = traspasoDeMaterial.IdArticulo;
                            tr.UmCodArticulo = traspasoDeMaterial.UmCodArticulo;
                            tr.Cantidad = traspasoDeMaterial.Cantidad;
                            tr.PersistenceState = PersistenceStateEnum.Modified;
                            nuevo = false;

                            setImgTipoTraspaso(tr);
                            break;
                        }
                    }
                    if (nuevo)
                    {
                        this.traspasoDeMaterialContainer.Add(traspasoDeMaterial);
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
        /// Elimina de la lista el registro del Traspaso de Material seleccionado
        /// </summary>
        /// <param name="traspasoDeMaterial"></param>
        public void eliminarDeListado(TraspasoDeMaterial traspasoDeMaterial)
        {
            // Removes the given transfer from the displayed container using the container's own
            // Remove, then refreshes the grid. A null argument is ignored.
            try
            {
                //Quita el registro de la lista de visualización
                if (traspasoDeMaterial != null)
                {
                    this.traspasoDeMaterialContainer.Remove(traspasoDeMaterial);
                    this.GrdMgr.Refresh();
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

    }
}
