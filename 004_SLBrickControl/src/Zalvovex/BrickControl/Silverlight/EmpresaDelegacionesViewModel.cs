/*
 * Backs the company branches grid. It sets up the grid columns through the shared GridManager,
 * binds the grid to the branch list of the given EmpresaBCtl or to an empty container, and fills
 * in defaults and postal address data on branch rows. The owning control must assign GrdMgr before
 * calling initGridDelegaciones or any other grid method. loadGridDelegaciones stores the
 * EmpresaBCtl, and setValoresPorDefecto later reads it for the company code and the next branch
 * code. Exceptions during loading go to InformException instead of being thrown.
 */
using System;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight
{
    #region ViewModel
    public class EmpresaDelegacionesViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {        
        #region Atributos       
        private Uri imageUri;
        private string header;
        /// <summary>
        /// Grid column keys. The same names appear as the Delegacion properties written in
        /// setCodigoPostalInfo (Direccion, CPostal, Poblacion, Provincia, Pais); the four
        /// lookup-column keys are public, the description and address keys private.
        /// </summary>
        private const string DELEGACION_DESCRIPCION = "Descripcion";
        private const string DELEGACION_DIRECCION = "Direccion";
        public const string DELEGACION_CODPOSTAL = "CPostal";
        public const string DELEGACION_POBLACION = "Poblacion";
        public const string DELEGACION_PROVINCIA = "Provincia";
        public const string DELEGACION_PAIS = "Pais";
        /// <summary>
        /// Replaced on every load, and set to null by reset; while it is null, setValoresPorDefecto
        /// does nothing.
        /// </summary>
        private EmpresaBCtl empresaBCtl;
        #endregion

        #region Constructor
        public EmpresaDelegacionesViewModel()
        {
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            this.Header = Translator.Translate("DELEGACIONES");
        }
        #endregion

        #region Propiedades
        public System.Uri ImageUri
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
                base.OnPropertyChanged("Header");
            }
        }        
        public GridManager GrdMgr               { get; set; }        
        #endregion

        #region Metodos
        #region InitGrid
        /// <summary>
        /// ClearColumns runs first and Start runs last, after all six columns are added.
        /// Description and address are plain columns. Postal code, country, province and town are
        /// text columns with a lookup button, whose click is handled by the owning control.
        /// </summary>
        public void initGridDelegaciones()
        {
            this.GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.addColumn(DELEGACION_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Descripción"), false, false, 0, 120);
            GrdMgr.addColumn(DELEGACION_DIRECCION, string.Empty, string.Empty, Translator.Translate("Dirección"), false, false, 255, 120);            
            GrdMgr.addTextButtonColumn(DELEGACION_CODPOSTAL, string.Empty, string.Empty, Translator.Translate("Código Postal"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 0, 150);
            GrdMgr.addTextButtonColumn(DELEGACION_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 0, 120);
            GrdMgr.addTextButtonColumn(DELEGACION_PROVINCIA, string.Empty, string.Empty, Translator.Translate(DELEGACION_PROVINCIA), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 0, 150);
            GrdMgr.addTextButtonColumn(DELEGACION_POBLACION, string.Empty, string.Empty, Translator.Translate("Población"), false, true, "/SolnoRen;component/Imagenes/General/lupaNegro.png", 0, 120);
            GrdMgr.Start();
        }        
        #endregion

        #region Carga Grid
        /// <summary>
        /// Falls back to an empty BusinessContainer&lt;Delegacion&gt; when either the company or
        /// its branch list is null, so the grid always gets a Delegacion-typed source before
        /// Refresh. For example, reset passes null: the stored company becomes null and the grid
        /// shows no rows.
        /// </summary>
        public void loadGridDelegaciones(EmpresaBCtl empresaBCtl)
        {
            try
            {
                this.empresaBCtl = empresaBCtl;
                if (this.empresaBCtl != null && this.empresaBCtl.Delegaciones != null)
                {
                    GrdMgr.SetSource(typeof(Delegacion), this.empresaBCtl.Delegaciones);
                }
                else
                {
                    GrdMgr.SetSource(typeof(Delegacion), new BusinessContainer<Delegacion>());
                }
                GrdMgr.Refresh();
            }
            catch (System.Exception ex)
            {
                this.InformException = ex;
            }
        }        
        #endregion
        #region setValoresPorDefecto Grid
       public void setValoresPorDefecto(object cellData)
       {
           Delegacion delegacion = cellData as Delegacion;
           if (delegacion != null && this.empresaBCtl!=null)
           {
               // An empty or null CodEmpresa gets the literal fallback code instead. Each new row
               // draws its branch code from getNextDelegacCod and is marked New.
               delegacion.CodigoEmpresa = !string.IsNullOrEmpty(this.empresaBCtl.CodEmpresa) ? this.empresaBCtl.CodEmpresa : "dummy";
               delegacion.Codigo =this.empresaBCtl.getNextDelegacCod();
               delegacion.PersistenceState = PersistenceStateEnum.New;
           }
       }       
       #endregion
       #endregion

       #region Metodos Datos       
       public void delegacionesClearRowSelector()
       {            
            GrdMgr.clearAllRowSelectors();                
       }
        public void reset()
        {
            this.loadGridDelegaciones(null);
        }
        /// <summary>
        /// Copies a picked postal code result onto the currently selected branch only; when
        /// nothing, or something other than a Delegacion, is selected, nothing happens.
        /// notifyChanges follows the six assignments, and then processAddNewRow is called on the
        /// grid.
        /// </summary>
        public void setCodigoPostalInfo(CodigoPostalInfo codigoPostalInfo)
        {
            if (GrdMgr.GetSelectedObject() is Delegacion delegacion)
            {
                delegacion.CodigoPostal = codigoPostalInfo.CodigoPostalId;
                delegacion.CPostal = codigoPostalInfo.CodigoPostal;
                delegacion.Poblacion = codigoPostalInfo.Poblacion;
                delegacion.Provincia = codigoPostalInfo.NomCodProvincia;
                delegacion.Pais = codigoPostalInfo.NomCodPais;
                delegacion.Direccion = codigoPostalInfo.Direccion;
                delegacion.notifyChanges();
                this.GrdMgr.processAddNewRow();
            }
        }       
        /// <summary>
        /// Returns true while no grid manager is set, otherwise the inverse of the grid's
        /// HasDataError; HasDataError below has no such guard and needs GrdMgr assigned.
        /// </summary>
        public bool dataOk()
        {
            bool ok = true;
            if (GrdMgr != null)
            {
                ok = !this.GrdMgr.HasDataError;
            }            
            return ok;
        }
        internal bool HasDataError()
        {
            return GrdMgr.HasDataError;
        }
        #endregion
    }
    #endregion
}
