using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos 
{
    public class ProyectosPresupuestosViewModel : ViewModelBase
    {
        #region Constants

        // Image Indexes
        private const string SEARCH = "/SolnoRen;component/Imagenes/General/lupaNegro.png";

        // Cols Names
        public const string COL_PRESUPUESTO = "TPreCod";

        // Images Urls
        public const string COL_PRESUPUESTO_COSTO = "ImgEsControlCostos";
        public const string COL_PRESUPUESTO_VENTA = "ImgEsCertificacion";

        //Columnas chechbox
        public const string COL_DIGS_CANTIDAD = "ObrCanDec"; 
        public const string COL_MONEDA_EMPRESA = "EmMonCod";
        public const string COL_DIGS_PCOSTO = "ObrPCosDe";
        public const string COL_DIGS_TCOSTO = "ObrCosDec";
        public const string COL_MONEDA = "ObrMonPC";
        public const string COL_DIGS_PVENTA = "ObrPVenDe";
        public const string COL_DIGS_TVENTA = "ObrCerDec";

        #endregion

        #region "DataContext Propierties"

        // Grid Manager
        private GridManager gridManager;
        public ObraBCtl objObraBCtl;

        // Grid items
        private ObservableCollection<KeyValuePair<Object, Object>> ItemsDecimales { set; get; }
        public GridManager GrdMgr
        {
            get
            {
                return gridManager;
            }
            set
            {
                gridManager = value;
            }
        }

        // Tab Properties - TabItem Header
        //This is the Uri for the tab image
        private Uri imageUri;

        public Uri ImageUri
        {
            get
            {
                return imageUri;
            }
            set { imageUri = value; OnPropertyChanged("ImageUri"); }
        }

        //this is the Image text
        private string header;

        public string Header
        {
            get { return header; }
            set { header = value; OnPropertyChanged("Header"); }
        }

        #endregion

        public ObservableCollection<KeyValuePair<Object, Object>> _itemsTipoPresupuesto = new ObservableCollection<KeyValuePair<Object, Object>>();

        //Constructor
        public ProyectosPresupuestosViewModel()
        {
            this.objObraBCtl = new ObraBCtl();
            this.ItemsDecimales = new ObservableCollection<KeyValuePair<Object, Object>>();
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(0, "0"));
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(1, "1"));
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(2, "2"));
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(3, "3"));
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(4, "4"));
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(5, "5"));
            this.ItemsDecimales.Add(new KeyValuePair<Object, Object>(6, "6"));

            Header = Translator.Translate("PRESUPUESTOS");

            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        //Inicializar el grid 
        public void initGridPresupuestos()
        {
            //Columnas
            GrdMgr.ClearColumns();
            //Grid propierties
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;

            //Se agrega la columna Combobox
            GrdMgr.addComboBoxAndButtonColumn(ProyectosPresupuestosViewModel.COL_PRESUPUESTO, string.Empty, string.Empty, "Presupuesto", true, false, this._itemsTipoPresupuesto, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 150,
                "focus_combobox");
            GrdMgr.addImageColumn(COL_PRESUPUESTO_COSTO, "", "", "Control\nde Costos", 40);
            GrdMgr.addTextSearchColumn(COL_MONEDA_EMPRESA, "", "", "Moneda\nCosto", "Moneda", false, true, 110, null);
            GrdMgr.addImageColumn(COL_PRESUPUESTO_VENTA, "", "", "Certificación", 40);
            GrdMgr.addTextSearchColumn(COL_MONEDA, "", "", "Moneda\nCertificación", "Moneda", false, false, 110, null);

            GrdMgr.addComboBoxColumn(COL_DIGS_CANTIDAD, "", "", "Decimales\nCantidades", ItemsDecimales, 110, TextAlignment.Right);

            GrdMgr.addComboBoxColumn(COL_DIGS_PCOSTO, "", "", "Decimales\nPrecio Costo", ItemsDecimales, 110, TextAlignment.Right);
            GrdMgr.addComboBoxColumn(COL_DIGS_TCOSTO, "", "", "Decimales\nTotal Costo", ItemsDecimales, 110, TextAlignment.Right);

            GrdMgr.addComboBoxColumn(COL_DIGS_PVENTA, "", "", "Decimales\nPrecio Venta", ItemsDecimales, 110, TextAlignment.Right);
            GrdMgr.addComboBoxColumn(COL_DIGS_TVENTA, "", "", "Decimales\nTotal Venta", ItemsDecimales, 110, TextAlignment.Right);


            GrdMgr.Start();
        }

        /// <summary>
        ///     Carga la lista de tipos presupuestos: llena la coleccion _itemsTipoPresupuesto
        ///     Requires -
        /// </summary>
        public void CargarListaTiposPresupuesto()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadTiposPresupuesto", ReadCallback, null);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        ///     on Async end call back 
        ///     Requires lista de tipos de presupuesto
        ///     updates lista de tipos de presupuesto
        /// </summary>
        private void ReadCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (this._itemsTipoPresupuesto == null)
                    {
                        this._itemsTipoPresupuesto = new ObservableCollection<KeyValuePair<Object, Object>>();
                    }
                    else
                    {
                        this._itemsTipoPresupuesto.Clear();
                    }
                    var tipos = clientEventArgs.LoadResult<BusinessContainer<TipoPresupuesto>>();
                    if (tipos != null)
                    {
                        foreach (TipoPresupuesto item in tipos)
                        {
                            this._itemsTipoPresupuesto.Add(new KeyValuePair<Object, Object>(item.Codigo, item.Descripcion));
                        }
                    }
                }
                else
                {
                    NotifyErrorsHelper.NotifyException(clientEventArgs.ReturnValue as Exception);
                }
            });
        }

        /// <summary>
        ///     Carga la lista de tipos presupuestos
        ///     Requieres llamar a este metodo para cuando se escriba algo nuevo en Tipo Presupuesto
        /// </summary>
        public void ReCargarListaTiposPresupuesto()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadTiposPresupuesto", ReloadCallback, null);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        ///     on Async end call back : Recarga la lista de tipos de presupuesto
        ///     Requires lista de tipos de presupuesto
        ///     updates lista de tipos de presupuesto y actualiza el grid
        /// </summary>
        private void ReloadCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;

                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    var tipospresu = clientEventArgs.LoadResult<BusinessContainer<TipoPresupuesto>>();

                    this._itemsTipoPresupuesto.Clear();

                    foreach (TipoPresupuesto item in tipospresu)
                    {
                        this._itemsTipoPresupuesto.Add(new KeyValuePair<Object, Object>(item.Codigo, item.Descripcion));
                    }

                    GrdMgr.setItemsComboBox(COL_PRESUPUESTO, string.Empty, string.Empty, this._itemsTipoPresupuesto);

                    foreach (Presupuesto presu in objObraBCtl.Presupuestos)
                    {
                        presu.OnPropertyChanged(COL_PRESUPUESTO);
                    }
                }
                else
                {
                    NotifyErrorsHelper.NotifyException(clientEventArgs.ReturnValue as Exception);
                }
            });
        }

        /// <summary>
        ///     Carga el grid con la lista de presupuestos que viene desde el modulo de Proyectos
        ///     Requires objObraBCtl
        ///     Requires -
        /// </summary>
        public void LoadGridPresupuestos(ObraBCtl objObraBCtl)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    //Grid Presupuestos
                    this.objObraBCtl.Presupuestos = new BusinessContainer<Presupuesto>();

                    this.GrdMgr.SetSource(typeof(Presupuesto), this.objObraBCtl.Presupuestos);
                    this.GrdMgr.Refresh();

                    this.objObraBCtl = objObraBCtl;

                    if (this.objObraBCtl != null && this.objObraBCtl.Presupuestos != null)
                    {
                        this.GrdMgr.SetSource(typeof(Presupuesto), this.objObraBCtl.Presupuestos);
                        this.GrdMgr.Refresh();
                    }
                }
                catch (Exception e)
                {
                    var msgbox = new ChWinZalvovexMessageBox(Translator.Translate("Error"),
                                                       e.Message,
                                                       InformMessageType.Warning,
                                                       InformMessageButton.OK);
                    msgbox.Show();
                }
            });
        }

        /// <summary>
        ///     LoadGridPresupuestos dado un objBCtl nuevo tras guardar en modulos colindantes.
        ///     Requires objBCtl con nuevos cambios
        ///     Requires LoadGridPresupuestos
        /// </summary>
        /// <param name="objObraBCtl"></param>
        public void ResetGridPresupuestos(ObraBCtl objObraBCtl)
        {
            LoadGridPresupuestos(objObraBCtl);
        }

        /// <summary>
        ///     Chequea si hay errores en el grid de presupuestos
        ///     Requires -
        ///     Return: true si hay error, false si no hay.
        /// </summary>
        public bool HasDataError()
        {
            return GrdMgr.HasDataError;
        }
        /// <summary>
        ///     Chequea si hay cambios en el grid de presupuestos para saber si guardar o no 
        ///     Requires -
        ///     Return: true si hay algo cambiado, false si no hay algo cambiado
        /// </summary>
        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }
        
        /// <summary>
        ///     Al añadir un nuevo presupuesto se debe ique salgan por defecto los decimales
        ///     3 precio cantidad, 2 final.
        /// </summary>
        /// <param name="cellData"></param>
        public void SetValoresPorDefecto(Object cellData)
        {
            var presu = cellData as Presupuesto;

            if (presu != null && this.objObraBCtl != null)
            {
                presu.ObrTPreCer = false; 
                presu.ObrTPreCos = false; 
                presu.ObrCanDec = 3;
                presu.ObrPCosDe = 2;
                presu.ObrCosDec = 2;
                presu.ObrPVenDe = 2;
                presu.ObrCerDec = 2;

                if (!string.IsNullOrEmpty(this.objObraBCtl.Codigo)){
                    presu.ObrCod = this.objObraBCtl.Codigo;
                }
                else
                {
                    presu.ObrCod = "0";
                }
            }
        }

        /// <summary>
        ///     Setea el image uri para la columna Control de Costos
        ///     Si el usuario marca Control de Costos se muestra el icono de ok
        /// </summary>
        /// <param name="presupuesto"></param>
        public void setImgControlCostos(Presupuesto presupuesto)
        {
            if (presupuesto != null)
            {
                if (presupuesto.ObrTPreCos == true)
                {
                    presupuesto.ImgEsControlCostos = "/SolnoRen;component/Imagenes/General/ok.png";
                    return;
                }
            }
        }

        /// <summary>
        ///     Setea el image uri para la columna Certificación
        ///     Si el usuario marca Certificación se muestra el icono de ok
        /// </summary>
        /// <param name="presupuesto"></param>
        public void setImgCertificacion(Presupuesto presupuesto)
        {
            if (presupuesto != null)
            {
                if (presupuesto.ObrTPreCer == true)
                {
                    presupuesto.ImgEsCertificacion = "/SolnoRen;component/Imagenes/General/ok.png";
                    return;
                }
            }
        }

        /// <summary>
        /// Cleans up resources regarding the VM.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

    }
}
