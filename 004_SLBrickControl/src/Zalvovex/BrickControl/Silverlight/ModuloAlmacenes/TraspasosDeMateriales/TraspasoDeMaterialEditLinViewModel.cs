/*
 * Sets up a view-only grid of material transfer lines and fills it from a container of
 * TraspasoDeMaterial objects. initGrid defines the columns on the GrdMgr assigned from outside and
 * then starts it. setTraspasoDeMaterialContainer binds the data, and narrows the rows when the
 * user holds a particular special permission. setImgTipoTraspaso writes the origin and destination
 * image paths onto one transfer, and the two image columns show those paths. GrdMgr must be set
 * before either grid method runs, because both use it without a null check.
 */
using System;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core.Seguridad;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public class TraspasoDeMaterialEditLinViewModel : ViewModel.ViewModelBase
    {
        /// <summary>
        /// Column keys passed to GrdMgr; the id and image keys match TraspasoDeMaterial members
        /// used in this code (IdTraspaso, ImagenTipoTraspasoOri, ImagenTipoTraspasoDest), and only
        /// the id key is public.
        /// </summary>
        public const string TM_IDTRASPASO = "IdTraspaso";
        private const string TM_FECHA = "Fecha";
        private const string TM_DESCARTICULO = "NombreArticulo";
        private const string TM_UMCODARTICULO = "UmCodArticulo";
        private const string TM_CANTIDAD = "Cantidad";
        private const string TM_IMAGENTIPOTRASPASOORI = "ImagenTipoTraspasoOri";
        private const string TM_ORIGENDESC = "OrigenDesc";
        private const string TM_IMAGENTIPOTRASPASODEST = "ImagenTipoTraspasoDest";
        private const string TM_DESTINODESC = "DestinoDesc";

        /// <summary>
        /// Nothing in this class creates this manager, so it must be assigned before initGrid or
        /// setTraspasoDeMaterialContainer is called.
        /// </summary>
        public Presentation.GridManager.GridManager GrdMgr
        {
            get;
            set;
        }

        public TraspasoDeMaterialEditLinViewModel()
        {
        }

        public void initGrid()
        {
            // The grid is view-only: no add row, autosave, delete, record filter or summary, while
            // sorting and grouping stay enabled.
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = false;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = false;

            // Every header text goes through the translator; the two image columns get a
            // single-space header so they show no title.
            this.GrdMgr.addHyperLinkColumn(TM_IDTRASPASO, string.Empty, string.Empty, Utility.Translator.Translate("Número"), "Entidad", false, true, 15, 150, true);
            this.GrdMgr.addDateColumn(TM_FECHA, string.Empty, string.Empty, Utility.Translator.Translate(TM_FECHA), false, true, 100);
            this.GrdMgr.addColumn(TM_DESCARTICULO, string.Empty, string.Empty, Utility.Translator.Translate("Artículo"), false, true, 150, 150);
            this.GrdMgr.addColumn(TM_UMCODARTICULO, string.Empty, string.Empty, Utility.Translator.Translate("U.M."), false, true, 150, 75);
            this.GrdMgr.addDecimalColumn(TM_CANTIDAD, string.Empty, string.Empty, Utility.Translator.Translate(TM_CANTIDAD), false, true, false, 8, 3, 150);
            this.GrdMgr.addImageColumn(TM_IMAGENTIPOTRASPASOORI, string.Empty, string.Empty, Utility.Translator.Translate(" "), 60);
            this.GrdMgr.addColumn(TM_ORIGENDESC, string.Empty, string.Empty, Utility.Translator.Translate("Origen"), false, true, 150, 250);
            this.GrdMgr.addImageColumn(TM_IMAGENTIPOTRASPASODEST, string.Empty, string.Empty, Utility.Translator.Translate(" "), 60);
            this.GrdMgr.addColumn(TM_DESTINODESC, string.Empty, string.Empty, Utility.Translator.Translate("Destino"), false, true, 150, 250);
            // Start is called only after every column has been registered.
            this.GrdMgr.Start();
        }

        /// <summary>
        /// Metodo que carga el grid de traspasos a partir del contenedor pasado por parámetro
        /// </summary>
        /// <param name="traspasoDeMaterialContainer"></param>
        public void setTraspasoDeMaterialContainer(BusinessContainer<TraspasoDeMaterial> traspasoDeMaterialContainer)
        {
            if (traspasoDeMaterialContainer != null)
            {
                // Stays false unless the permission lookup below finds a match, so a missing node
                // or permission shows the whole container unfiltered.
                Boolean descargar = false;

                //Nodo item para traspasos intermedios
                NodoInfoBCtl nodoItemTraspasosIntermedios = null;

                //Pantallas
                if (UserInfo.Pantallas.TryGetValue("B12", out nodoItemTraspasosIntermedios))
                {
                    //Pantalla de introducción de traspasos de almacén
                    NodoInfoBCtl nodoTraspaso = null;
                    // Looks up a child node under the B12 entry; a null result skips the
                    // permission loop and leaves descargar false.
                    nodoTraspaso = UserInfo.getNodoScreenId("B120102", nodoItemTraspasosIntermedios);
                    if (nodoTraspaso != null)
                    {
                        //Permiso especial descargar material
                        foreach (RolPermisoEspecial item in nodoTraspaso.PermisosEspeciales)
                        {
                            // The first matching permission ends the loop, so duplicate entries
                            // change nothing.
                            if (item.IdPermiso == 5)
                            {
                                descargar = true;
                                break;
                            }
                        }
                    }
                }

                if (descargar)
                {
                    // The filtered rows go into a new container, so the container passed in is
                    // left unchanged.
                    BusinessContainer<TraspasoDeMaterial> bcTraspasosMaterial = new BusinessContainer<TraspasoDeMaterial>();
                    foreach (TraspasoDeMaterial traspaso in traspasoDeMaterialContainer)
                    {
                        // Keeps only transfers whose destination key is proyecto, whose
                        // ProyectoCapituloDestino, ProyectoUnidadObraDestino and
                        // ProyectoUnitarioDestino are blank, and whose ProyectoContratoDestino is
                        // 0; for example, a proyecto transfer with ProyectoContratoDestino 7 is
                        // dropped, and so is any transfer whose destination is a warehouse.
                        if (traspaso.Destino.Key == "proyecto" &&
                            string.IsNullOrWhiteSpace(traspaso.ProyectoCapituloDestino) &&
                            traspaso.ProyectoContratoDestino == 0 &&
                            string.IsNullOrWhiteSpace(traspaso.ProyectoUnidadObraDestino) &&
                            string.IsNullOrWhiteSpace(traspaso.ProyectoUnitarioDestino))
                        {
                            bcTraspasosMaterial.Add(traspaso);
                        }
                    }

                    // Both branches call SetSource and then Refresh, so the grid is redrawn with
                    // the new source whichever path runs.
                    this.GrdMgr.SetSource(typeof(TraspasoDeMaterial), bcTraspasosMaterial);
                    this.GrdMgr.Refresh();
                }
                else
                {
                    //Se carga el grid de lineas traspaso a partir del container
                    this.GrdMgr.SetSource(typeof(TraspasoDeMaterial), traspasoDeMaterialContainer);
                    this.GrdMgr.Refresh();
                }
            }
        }

        /// <summary>
        /// Metodo que carga las dos imagenes de tipo traspaso
        /// </summary>
        /// <param name="traspasoDeMaterial"></param>
        public void setImgTipoTraspaso(TraspasoDeMaterial traspasoDeMaterial)
        {
            // Null input is ignored, and a key that matches no case leaves the existing image path
            // unchanged.
            if (traspasoDeMaterial != null)
            {
                //Origen
                switch (traspasoDeMaterial.Origen.Key)
                {
                    // The three warehouse kinds share one icon; the same grouping is repeated for
                    // the destination below.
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
                }

                //Destino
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
                }
            }
        }
    }
}
