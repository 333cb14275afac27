/*
 * Backs a grid that edits a client's delivery addresses (ClienteDireccionEntrega) through a
 * GridManager assigned from outside via GrdMgr. The expected order is to set GrdMgr, call
 * initGridDelegaciones to build the columns, then call LoadGridDelegaciones to bind the client's
 * address collection. While the user edits, setCodigoPostalInfo copies a postal-code lookup result
 * into the selected row. SetValoresPorDefecto fills the owning client's code and a fresh address
 * code into each new row. The loaded client is kept in objClienteTercerosBCtl so that new rows can
 * read their codes from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public class ClientesDelegacionesViewModel : ViewModelBase
    {
        /// <summary>
        /// No instance is created here, and every grid method dereferences it, so it must be
        /// assigned through GrdMgr before initGridDelegaciones or LoadGridDelegaciones runs.
        /// </summary>
        GridManager gridManager;

        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

         //// Constantes
        const string DELEGACION_DESCRIPCION = "Descripcion";
        const string DELEGACION_DIRECCION = "Direccion";
        const string DELEGACION_CODPOSTAL = "CPostal";
        const string DELEGACION_POBLACION = "Poblacion";
        const string DELEGACION_PROVINCIA = "Provincia";
        const string DELEGACION_PAIS = "Pais";

        private Uri imageUri;
        public Uri ImageUri { get { return imageUri; } set { imageUri = value; OnPropertyChanged("ImageUri"); } }

        private string header;
        public string Header { get { return header; } set { header = value; OnPropertyChanged("Header"); } }


        //Cliente que lleva lindatas las delegaciones
        private ClienteTercerosBCtl objClienteTercerosBCtl;

        public ClientesDelegacionesViewModel()
        {
            // Starts as an empty client, so new rows have an owner until the first load replaces
            // it.
            objClienteTercerosBCtl = new ClienteTercerosBCtl();
            Header = Utility.Translator.Translate("DELEGACIONES");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        const string SEARCH = "/SolnoRen;component/Imagenes/Menu/search.png";

        /// <summary>
        /// Rebuilds the columns from scratch: it clears the old ones, sets the behaviour flags,
        /// adds two plain columns and four text-button columns that share the magnifier image, and
        /// calls Start only after every column is defined.
        /// </summary>
        public void initGridDelegaciones()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;

            GrdMgr.addColumn(DELEGACION_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, false, 30, 130);
            GrdMgr.addColumn(DELEGACION_DIRECCION, string.Empty, string.Empty, Utility.Translator.Translate("Dirección"), false, false, 255, 130);
            GrdMgr.addTextButtonColumn(DELEGACION_CODPOSTAL, string.Empty, string.Empty, Utility.Translator.Translate("Código Postal"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 160);
            GrdMgr.addTextButtonColumn(DELEGACION_POBLACION, string.Empty, string.Empty, Utility.Translator.Translate("Población"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 160);
            GrdMgr.addTextButtonColumn(DELEGACION_PROVINCIA, string.Empty, string.Empty, Utility.Translator.Translate(DELEGACION_PROVINCIA), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 160);
            GrdMgr.addTextButtonColumn(DELEGACION_PAIS, string.Empty, string.Empty, Utility.Translator.Translate("País"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 150, 130);

            GrdMgr.Start();
        }

        /// <summary>
        /// Binds either the client's ClienteDireccionesEntrega or an empty BusinessContainer of the
        /// same element type, so the grid always gets a source of type ClienteDireccionEntrega,
        /// even for a null client or one with no addresses. A failure is reported through
        /// MsgException and is not rethrown.
        /// </summary>
        public void LoadGridDelegaciones(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            try
            {                
                this.objClienteTercerosBCtl = objClienteTercerosBCtl;
                if (this.objClienteTercerosBCtl != null &&
                    objClienteTercerosBCtl.ClienteDireccionesEntrega != null)
                {
                    GrdMgr.SetSource(typeof(ClienteDireccionEntrega), objClienteTercerosBCtl.ClienteDireccionesEntrega);
                }
                else
                {
                    GrdMgr.SetSource(typeof(ClienteDireccionEntrega), new BusinessContainer<ClienteDireccionEntrega>());
                }
                // Set on every load, before Refresh redraws the grid.
                GrdMgr.AvoidEditingKeys = true;
                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar delegaciones de cliente");
            }
        }

        public void ResetGridDelegaciones(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            LoadGridDelegaciones(objClienteTercerosBCtl);
        }

        public bool HasDataError()
        {
            return gridManager.HasDataError;
        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Does nothing unless the selected row is a ClienteDireccionEntrega. Both the postal-code
        /// id (CodPostal) and its displayed code (CPostal) are written, and the lookup's Direccion
        /// overwrites the row's address. processAddNewRow runs after the copy.
        /// </summary>
        public void setCodigoPostalInfo(CodigoPostalInfo codigoPostalInfo)
        {
            var selectedObject = GrdMgr.GetSelectedObject() as ClienteDireccionEntrega;
            if (selectedObject != null) {
                selectedObject.CodPostal = codigoPostalInfo.CodigoPostalId;
                selectedObject.CPostal = codigoPostalInfo.CodigoPostal;
                selectedObject.Poblacion = codigoPostalInfo.Poblacion;
                selectedObject.Provincia = codigoPostalInfo.NomCodProvincia;
                selectedObject.Pais = codigoPostalInfo.NomCodPais;
                selectedObject.Direccion = codigoPostalInfo.Direccion;
                GrdMgr.processAddNewRow();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Objects that are not ClienteDireccionEntrega, and any call made while the client is
        /// null, are ignored. Codigo falls back to 0 only when the text form of the client's Codigo
        /// is empty. CodDireccion comes from getNextDelegacCod, and the row is marked New.
        /// </summary>
        public void SetValoresPorDefecto(object cellData)
        {
            if (cellData is ClienteDireccionEntrega)
            {
                ClienteDireccionEntrega delegacion = cellData as ClienteDireccionEntrega;
                if (delegacion != null && this.objClienteTercerosBCtl != null)
                {
                    delegacion.Codigo = ((!string.IsNullOrEmpty(objClienteTercerosBCtl.Codigo.ToString()) ? objClienteTercerosBCtl.Codigo : 0));                    
                    delegacion.CodDireccion = objClienteTercerosBCtl.getNextDelegacCod();                    
                    delegacion.PersistenceState = PersistenceStateEnum.New;
                }
            }
        }
    }
}
