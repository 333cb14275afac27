/*
 * Shows and edits the delegations (branch addresses) of one supplier in a grid driven by GrdMgr.
 * The owner must assign GrdMgr, call initGridDelegaciones once to build the columns, and then call
 * LoadGridDelegaciones (or ResetGridDelegaciones) with the supplier whose ProveedorDirecciones
 * list becomes the grid source. The supplier passed to the load is kept in objProveedorBCtl, so
 * later new rows can be stamped from it by SetValoresPorDefecto. setCodigoPostalInfo writes the
 * result of a postal-code lookup into the selected row. Autosave is off, so the owner reads
 * HasDataChanged and HasDataError to decide whether to save.
 */
using System;
using Zalvovex.BrickControl.ViewModel;
using FirstFloor.Documents;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.ServiceModel;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using System.Windows;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public class ProveedoresDelegacionesViewModel : ViewModelBase
    {
        #region Constantes

        /// <summary>
        /// Column keys passed to GrdMgr. CPostal, Poblacion, Provincia, Pais and Direccion match
        /// the ProveedorDireccion properties written in setCodigoPostalInfo.
        /// </summary>
        private const string DELEGACION_DESCRIPCION = "Descripcion";
        private const string DELEGACION_DIRECCION = "Direccion";
        private const string DELEGACION_CODPOSTAL = "CPostal";
        private const string DELEGACION_POBLACION = "Poblacion";
        private const string DELEGACION_PROVINCIA = "Provincia";
        private const string DELEGACION_PAIS = "Pais";
        private const string SEARCH = "/SolnoRen;component/Imagenes/Menu/search.png";

        #endregion

        #region Miembros
        /// <summary>
        /// Never assigned in this class: it is set through GrdMgr by the owner, and it must be set
        /// before any method here dereferences it.
        /// </summary>
        private GridManager gridManager;

        private Uri imageUri;
        private String header;
        
        /// <summary>
        /// Starts as an empty supplier from the constructor and is replaced by each
        /// LoadGridDelegaciones call, even with null. SetValoresPorDefecto reads it for new rows.
        /// </summary>
        private ProveedorBCtl objProveedorBCtl;
        #endregion

        #region Propiedades

        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }
        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }
        public String Header
        {
            get { return header; }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }
        #endregion

        #region Constructora

        public ProveedoresDelegacionesViewModel()
        {
            objProveedorBCtl = new ProveedorBCtl();
            Header = Translator.Translate("DELEGACIONES");

            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }
        #endregion

        #region Metodos

        public void initGridDelegaciones()
        {
            // Clearing first means a repeated call rebuilds the column set instead of adding to
            // it.
            GrdMgr.ClearColumns();
            // With Autosave off, edits stay in the grid until the owner saves them, and
            // HasDataChanged and HasDataError report their state.
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true; 

            GrdMgr.addColumn(DELEGACION_DESCRIPCION, string.Empty, string.Empty,Translator.Translate("Descripción"), false, false, 30, 130);
            GrdMgr.addColumn(DELEGACION_DIRECCION, string.Empty, string.Empty, Translator.Translate("Dirección"), false, false, 255, 130);
            // The four location columns get a text cell with the magnifier button image.
            // setCodigoPostalInfo fills these same fields as a set.
            GrdMgr.addTextButtonColumn(DELEGACION_CODPOSTAL, string.Empty, string.Empty, Translator.Translate("Código Postal"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 160);
            GrdMgr.addTextButtonColumn(DELEGACION_POBLACION, string.Empty, string.Empty, Translator.Translate("Población"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 160);
            GrdMgr.addTextButtonColumn(DELEGACION_PROVINCIA, string.Empty, string.Empty, Translator.Translate(DELEGACION_PROVINCIA), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 160);
            GrdMgr.addTextButtonColumn(DELEGACION_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 130);

            // Start runs only after every column is added, so the grid starts with the full
            // layout.
            GrdMgr.Start();
        }

        /// <summary>
        /// Keeps the supplier for SetValoresPorDefecto and binds its delegation list. A null
        /// supplier or a null list binds an empty BusinessContainer, so the grid still works and
        /// can take new rows. Any exception is shown in a message box and is not rethrown.
        /// </summary>
        public void LoadGridDelegaciones(ProveedorBCtl objProveedorBCtl)
        {
            try
            {
                this.objProveedorBCtl = objProveedorBCtl;
                if (this.objProveedorBCtl != null && this.objProveedorBCtl.ProveedorDirecciones != null) 
                    GrdMgr.SetSource(typeof(ProveedorDireccion), this.objProveedorBCtl.ProveedorDirecciones);
                else GrdMgr.SetSource(typeof(ProveedorDireccion), new BusinessContainer<ProveedorDireccion>()); 
                GrdMgr.AvoidEditingKeys = true;//ahora hay filas nuevas, hay q verificar q no pueda cambiar el codigo directamente

                // Refresh runs last, after the source and AvoidEditingKeys are both set.
                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox connectionException = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                connectionException.Show();
            }
        }

        /// <summary>
        /// Reset is the same rebinding as a load: the grid shows the given supplier's current list,
        /// and any unsaved grid state depends on how GrdMgr handles SetSource.
        /// </summary>
        public void ResetGridDelegaciones(ProveedorBCtl objProveedorBCtl)
        {
            LoadGridDelegaciones(objProveedorBCtl);
        }

        public bool HasDataError()
        {
            return GrdMgr.HasDataError;
        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Does nothing unless the selected grid object is a ProveedorDireccion. When one is
        /// selected, codigoPostalInfo must not be null. CodPostal takes the lookup's id, while
        /// CPostal takes its postal-code text.
        /// </summary>
        public void setCodigoPostalInfo(CodigoPostalInfo codigoPostalInfo)
        {
            ProveedorDireccion proveedorDireccion =GrdMgr.GetSelectedObject() as ProveedorDireccion;
            if (proveedorDireccion != null)
            {
                proveedorDireccion.CodPostal = codigoPostalInfo.CodigoPostalId;
                proveedorDireccion.CPostal = codigoPostalInfo.CodigoPostal;
                proveedorDireccion.Poblacion = codigoPostalInfo.Poblacion;
                proveedorDireccion.Provincia = codigoPostalInfo.NomCodProvincia;
                proveedorDireccion.Pais = codigoPostalInfo.NomCodPais;
                proveedorDireccion.Direccion = codigoPostalInfo.Direccion;
                // Commits the selected row through the grid's add-row handling once its address
                // fields are filled.
                GrdMgr.processAddNewRow();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Stamps a row the grid has just created. CodProveedor links it to the loaded supplier,
        /// CodDireccion takes the supplier's next delegation code, and the New state marks it for
        /// insertion. It does nothing if cellData is not a ProveedorDireccion or if no supplier is
        /// held.
        /// </summary>
        public void SetValoresPorDefecto(object cellData)
        {
            ProveedorDireccion proveedorDireccion = cellData as ProveedorDireccion;

            if (proveedorDireccion != null && this.objProveedorBCtl != null)
            {
                proveedorDireccion.CodProveedor = !string.IsNullOrEmpty(objProveedorBCtl.Codigo.ToString()) ? objProveedorBCtl.Codigo: 0;
                proveedorDireccion.CodDireccion = objProveedorBCtl.getNextDelegacCod();              
                
                proveedorDireccion.PersistenceState = PersistenceStateEnum.New;
            }
        }
        #endregion
    }
}
