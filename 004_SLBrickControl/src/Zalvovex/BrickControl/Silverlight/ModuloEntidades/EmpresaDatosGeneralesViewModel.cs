/*
 * Exposes one company record as bindable properties for a Silverlight editing screen, writing
 * every edit straight through to the wrapped EmpresaBCtl and raising PropertyChanged so the view
 * refreshes. loadEmpresaBCtl swaps in a new record, rebuilds the header colour from its red, green
 * and blue values and re-notifies the bound properties; reset does the same with an empty record.
 * Validation keeps a message and a severity ("Warning", "Error" or empty) per field, filled by the
 * setters, by dataOk and by notifyExistsEmpresa. setDefaultCodPostal asks the BrickControl service
 * for a postal code and applies the reply on the UI thread.
 */
using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.WCFClient;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using System.Windows.Media;
using Zalvovex.Renrerix.Core;
using Utility;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class EmpresaDatosGeneralesViewModel : ViewModelBase
    {
        /// <summary>
        /// Record that nearly every property reads and writes; it is replaced as a whole by
        /// loadEmpresaBCtl, so other code should not keep references to the old instance.
        /// </summary>
        private EmpresaBCtl empresaBCtl;

        #region braches de colores

        /// <summary>
        /// Background brush of the company name; loadEmpresaBCtl sets it to the same colour as
        /// rectangleColorFill.
        /// </summary>
        private Brush denominacionBackGround;

        /// <summary>
        /// Colour swatch brush; its setter also stores the colour's components in the record.
        /// </summary>
        private Brush rectangleColorFill;
        #endregion

        #region errores de layout

        /// <summary>
        /// Each field pair holds a translated message and a severity string that the view binds to;
        /// an empty severity means no message is shown.
        /// </summary>
        private string _ErrorCodEmpresaText;
        private string _ErrorTypeCodEmpresaText;

        private string _ErrorCIF;
        private string _ErrorTypeCIF;

        private string _ErrorDescripcion;
        private string _ErrorTypeDescripcion;
        #endregion
        public EmpresaDatosGeneralesViewModel()
        {
            // The record must exist before RectangleColorFill is assigned, because that setter
            // only copies the colour into the record when the record is non-null; here white
            // writes 255, 255 and 255.
            empresaBCtl = new EmpresaBCtl();
            RectangleColorFill = new SolidColorBrush(Colors.White);
            DenominacionBackGround = new SolidColorBrush(Colors.White);
            // Each result pairs a string key with a nullable flag whose Value drives the matching
            // Color* property below.
            AccesoAFacturasCompra = UserInfo.HasAccessToScreen("B07060101");
            AccesoAFacturasVenta = UserInfo.HasAccessToScreen("B07060201");
            AccesoAPagos = UserInfo.HasAccessToScreen("B070702");
            AccesoACobros = UserInfo.HasAccessToScreen("B070701");
            AccesoAProyectos = UserInfo.HasAccessToScreen("B070401");
        }
        #region nuevos

        public string Codigo
        {
            get
            {
                return this.empresaBCtl.CodEmpresa;
            }
            set
            {
                this.empresaBCtl.CodEmpresa = value;
                OnPropertyChanged("Codigo");
            }
        }

        public string Denominacion
        {
            get
            {
                return this.empresaBCtl.Denominacion;
            }
            set
            {
                this.empresaBCtl.Denominacion = value;
                OnPropertyChanged("Denominacion");
                // Re-validates on every edit, so clearing the name shows the mandatory-field error
                // at once.
                checkDescripcionEmpresaNula();
            }
        }

        public Brush DenominacionBackGround
        {
            get
            {
                return this.denominacionBackGround;
            }
            set
            {
                this.denominacionBackGround = value;
                OnPropertyChanged("DenominacionBackGround");
            }
        }

        public string Direccion
        {
            get
            {
                return this.empresaBCtl.Domicilio;
            }
            set
            {
                this.empresaBCtl.Domicilio = value;
                OnPropertyChanged("Direccion");
            }
        }

        public string CodEmpresaText
        {
            get
            {
                return this.empresaBCtl.EmpCodM;
            }
            set
            {
                this.empresaBCtl.EmpCodM = value;
                OnPropertyChanged("CodEmpresaText");
                // The old message is cleared first so a filled-in value removes a previous warning
                // or duplicate-code error; only null or "" warns here, while
                // checkCodEmpresaTextNulo also warns on a value of only spaces.
                this.ErrorTypeCodEmpresaText = string.Empty;
                this.ErrorCodEmpresaText = string.Empty;
                if (String.IsNullOrEmpty(value))
                {
                    this.ErrorTypeCodEmpresaText = "Warning";
                    this.ErrorCodEmpresaText = Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        public string Cif
        {
            get
            {
                return this.empresaBCtl.Cif;
            }
            set
            {
                this.empresaBCtl.Cif = value;
                OnPropertyChanged("Cif");
                // Same clear-then-check order as CodEmpresaText; a missing CIF is only a warning
                // and does not make dataOk return false.
                this.ErrorTypeCIF = string.Empty;
                this.ErrorCIF = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    this.ErrorTypeCIF = "Warning";
                    this.ErrorCIF = Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        public string Telefono
        {
            get
            {
                return this.empresaBCtl.Telefono;
            }
            set
            {
                this.empresaBCtl.Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        public string Fax
        {
            get
            {
                return this.empresaBCtl.Fax;
            }
            set
            {
                this.empresaBCtl.Fax = value;
                OnPropertyChanged("Fax");
            }
        }

        public string Email
        {
            get
            {
                return this.empresaBCtl.EMail;
            }
            set
            {
                this.empresaBCtl.EMail = value;
                OnPropertyChanged("Email");
            }
        }

        public Brush RectangleColorFill
        {
            get
            {
                return this.rectangleColorFill;
            }
            set
            {
                this.rectangleColorFill = value;
                OnPropertyChanged("RectangleColorFill");
                // The cast expects a SolidColorBrush; any other brush type would make it throw.
                // The colour is kept in the record as three ints, each from 0 to 255.
                if (rectangleColorFill != null && empresaBCtl != null)
                {
                    Color color = ((SolidColorBrush)RectangleColorFill).Color;
                    this.empresaBCtl.Rojo = Convert.ToInt32(color.R);
                    this.empresaBCtl.Verde = Convert.ToInt32(color.G);
                    this.empresaBCtl.Azul = Convert.ToInt32(color.B);
                }
            }
        }

        public string MonedaCode
        {
            get
            {
                return this.empresaBCtl.MonedaLegal;
            }
            set
            {
                this.empresaBCtl.MonedaLegal = value;
                OnPropertyChanged("MonedaCode");
            }
        }

        public string MonedaDesc
        {
            get
            {
                return this.empresaBCtl.MonedaDesc;
            }
            set
            {
                this.empresaBCtl.MonedaDesc = value;
                OnPropertyChanged("MonedaDesc");
            }
        }
      
        /// <summary>
        /// Bound as a long; setDefaultCodPostal fills it from the service's reply.
        /// </summary>
        public long SelectedCPostal
        {
            get
            {
                return this.empresaBCtl.CodPostal;
            }
            set
            {
                this.empresaBCtl.CodPostal = value;
                OnPropertyChanged("SelectedCPostal");
            }
        }

        public string FormaPagoCode
        {
            get
            {
                return this.empresaBCtl.EmpFp;
            }
            set
            {
                this.empresaBCtl.EmpFp = value;
                OnPropertyChanged("FormaPagoCode");
            }
        }
        public string SitioWeb
        {
            get
            {
                return this.empresaBCtl.EmpWww;
            }
            set
            {
                this.empresaBCtl.EmpWww = value;
                OnPropertyChanged("SitioWeb");
            }
        }

        /// <summary>
        /// Inverts the record's flag: the currency field is enabled only when IsEmpresaAsociada is
        /// false, and setting true stores false.
        /// </summary>
        public bool IsEnabledMoneda
        {
            get
            {
                return !this.empresaBCtl.IsEmpresaAsociada;
            }
            set
            {
                this.empresaBCtl.IsEmpresaAsociada = !value;
                OnPropertyChanged("IsEnabledMoneda");
            }
        }

        public Boolean Activo
        {
            get
            {
                return this.empresaBCtl.Activo;
            }
            set
            {
                this.empresaBCtl.Activo = value;
                OnPropertyChanged("Activo");
            }
        }

        public BusinessContainer<Delegacion> EmpresaDelegaciones
        {
            get
            {
                // A new container is built on each read, keeping only delegations whose state is
                // not Deleted; adding to or removing from the returned container does not change
                // the record's list, though the items are the same objects.
                if (this.empresaBCtl != null)
                {
                    BusinessContainer<Delegacion> delegaciones = new BusinessContainer<Delegacion>();
                    foreach (Delegacion delegacion in this.empresaBCtl.Delegaciones)
                    {
                        if (delegacion.PersistenceState != Zalvovex.Renrerix.Core.PersistenceStateEnum.Deleted)
                        {
                            delegaciones.Add(delegacion);
                        }
                    }
                    return delegaciones;
                }
                else
                {
                    return null;
                }
            }
        }

        public Delegacion SelectedDelegacion
        {
            get
            {
                // The default delegation is kept by the record itself, so a selection is stored by
                // its Codigo through setDelegacionPredeterminada.
                if (this.empresaBCtl != null)
                {
                    return this.empresaBCtl.getDelegacionPredeterminada();
                }
                return null;
            }
            set
            {
                // A null selection is ignored and raises no change, so the binding can never clear
                // the default delegation.
                if (this.empresaBCtl != null && value != null)
                {
                    this.empresaBCtl.setDelegacionPredeterminada(value.Codigo);
                    OnPropertyChanged("SelectedDelegacion");
                }
            }
        }

        public KeyValuePair<string, bool?> AccesoAFacturasCompra { get; set; }
        public String ColorFacturasCompra
        {
            get
            {
                // Comparing the nullable flag with true treats both false and null as no access,
                // giving the disabled link colour.
                return AccesoAFacturasCompra.Value == true ? Constants.COLOR_LINK_ENABLED : Constants.COLOR_LINK_DISABLED;
            }
        }

        public KeyValuePair<string, bool?> AccesoAFacturasVenta { get; set; }
        public String ColorFacturasVenta
        {
            get
            {
                return AccesoAFacturasVenta.Value == true ? Constants.COLOR_LINK_ENABLED : Constants.COLOR_LINK_DISABLED;
            }
        }
     
        public KeyValuePair<string, bool?> AccesoAPagos { get; set; }
        public String ColorPagos
        {
            get
            {
                return AccesoAPagos.Value == true ? Constants.COLOR_LINK_ENABLED : Constants.COLOR_LINK_DISABLED;
            }
        }

        public KeyValuePair<string, bool?> AccesoACobros { get; set; }
        public String ColorCobros
        {
            get
            {
                return AccesoACobros.Value == true ? Constants.COLOR_LINK_ENABLED : Constants.COLOR_LINK_DISABLED;
            }
        }

        public KeyValuePair<string, bool?> AccesoAProyectos { get; set; }
        public String ColorProyectos
        {
            get
            {
                return AccesoAProyectos.Value == true ? Constants.COLOR_LINK_ENABLED : Constants.COLOR_LINK_DISABLED;
            }
        }
        #endregion

        /// <summary>
        /// Gives callers the live record, so changes made through it skip the notifications and
        /// checks in the setters here.
        /// </summary>
        public EmpresaBCtl Empresa
        {
            get { return this.empresaBCtl; }
        }

        #region propiedades de errores de UI
        public string ErrorCodEmpresaText
        {
            get
            {
                return this._ErrorCodEmpresaText;
            }
            set
            {
                this._ErrorCodEmpresaText = value;
                this.OnPropertyChanged("ErrorCodEmpresaText");
            }
        }

        public string ErrorTypeCodEmpresaText
        {
            get
            {
                return this._ErrorTypeCodEmpresaText;
            }
            set
            {
                this._ErrorTypeCodEmpresaText = value;
                OnPropertyChanged("ErrorTypeCodEmpresaText");
            }
        }

        public string ErrorCIF
        {
            get
            {
                return this._ErrorCIF;
            }
            set
            {
                this._ErrorCIF = value;
                OnPropertyChanged("ErrorCIF");
            }
        }

        public string ErrorTypeCIF
        {
            get
            {
                return this._ErrorTypeCIF;
            }
            set
            {
                this._ErrorTypeCIF = value;
                OnPropertyChanged("ErrorTypeCIF");
            }
        }

        public string ErrorDescripcion
        {
            get
            {
                return this._ErrorDescripcion;
            }
            set
            {
                this._ErrorDescripcion = value;
                OnPropertyChanged("ErrorDescripcion");
            }
        }

        public string ErrorTypeDescripcion
        {
            get
            {
                return this._ErrorTypeDescripcion;
            }
            set
            {
                this._ErrorTypeDescripcion = value;
                OnPropertyChanged("ErrorTypeDescripcion");
            }
        }
        #endregion

        /// <summary>
        /// The error texts are cleared before the new record is checked, so messages from the
        /// previous company never stay on screen; a null record leaves the view model holding no
        /// record and raises no notifications.
        /// </summary>
        public void loadEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            try
            {
                this.empresaBCtl = empresaBCtl;
                this.ErrorCodEmpresaText = string.Empty;
                this.ErrorCIF = string.Empty;
                this.ErrorDescripcion = string.Empty;
                if (this.empresaBCtl != null)
                {
                    // Values above 255 are clamped, so a stored Rojo of 300 becomes byte 255; a
                    // negative value makes Convert.ToByte throw, and the catch reports it through
                    // InformException.
                    Color headerColor = Color.FromArgb(255, // Alpha
                Convert.ToByte(empresaBCtl.Rojo < 256 ? empresaBCtl.Rojo : 255),   // R
                Convert.ToByte(empresaBCtl.Verde < 256 ? empresaBCtl.Verde : 255),   // G
                Convert.ToByte(empresaBCtl.Azul < 256 ? empresaBCtl.Azul : 255)); // B
                    OnPropertyChanged("Codigo");
                    OnPropertyChanged("Direccion");
                    OnPropertyChanged("Denominacion");
                    OnPropertyChanged("CodEmpresaText");
                    OnPropertyChanged("Cif");
                    OnPropertyChanged("MonedaCode");
                    OnPropertyChanged("IsEnabledMoneda");
                    OnPropertyChanged("Telefono");
                    OnPropertyChanged("Fax");
                    OnPropertyChanged("Email");
                    this.DenominacionBackGround = new SolidColorBrush(headerColor);
                    // Setting the brush here writes the clamped components back into the record,
                    // so in the example above Rojo is stored again as 255.
                    this.RectangleColorFill = new SolidColorBrush(headerColor);                    
                    OnPropertyChanged("SelectedCPostal");
                    OnPropertyChanged("FormaPagoCode");
                    OnPropertyChanged("SitioWeb");
                    OnPropertyChanged("Activo");
                    // Assigning the CIF to itself runs its setter again so the missing-CIF warning
                    // matches the loaded record.
                    this.Cif = this.empresaBCtl.Cif;
                    OnPropertyChanged("EmpresaDelegaciones");
                    OnPropertyChanged("SelectedDelegacion");
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// All three checks run so every field shows its current message, but only the mandatory
        /// name decides the result: a blank or spaces-only name gives false, and code or CIF
        /// warnings still give true.
        /// </summary>
        public Boolean dataOk()
        {
             checkDescripcionEmpresaNula();
             checkCodEmpresaTextNulo();
             checkCifNulo();              
            
            return string.IsNullOrEmpty(this.ErrorDescripcion);
        }

        private void checkCodEmpresaTextNulo()
        {
            this.ErrorTypeCodEmpresaText = string.Empty;
            this.ErrorCodEmpresaText = string.Empty;
            // Removing spaces before comparing makes a value of only spaces, such as "   ", count
            // as empty; other whitespace such as tabs is kept and counts as filled.
            if (String.IsNullOrEmpty(empresaBCtl.EmpCodM) || empresaBCtl.EmpCodM.Replace(" ", string.Empty).Equals(string.Empty))
            {
                this.ErrorTypeCodEmpresaText = "Warning";
                this.ErrorCodEmpresaText = Translator.Translate("Es recomendable llenar este campo");
            }
        }

        private void checkCifNulo()
        {
            this.ErrorTypeCIF = string.Empty;
            this.ErrorCIF = string.Empty;
            if (string.IsNullOrEmpty(empresaBCtl.Cif) || empresaBCtl.Cif.Replace(" ", string.Empty).Equals(string.Empty))
            {
                this.ErrorTypeCIF = "Warning";
                this.ErrorCIF = Translator.Translate("Es recomendable llenar este campo");
            }
        }

        private void checkDescripcionEmpresaNula()
        {
            this.ErrorTypeDescripcion = string.Empty;
            this.ErrorDescripcion = string.Empty;
            // Unlike the other two checks, a blank name is reported with severity "Error", and
            // this is the message that makes dataOk fail.
            if (string.IsNullOrEmpty(empresaBCtl.Denominacion) || empresaBCtl.Denominacion.Replace(" ", string.Empty).Equals(string.Empty))
            {
                this.ErrorTypeDescripcion = "Error";
                this.ErrorDescripcion = Translator.Translate("Campo obligatorio");
            }
        }

        /// <summary>
        /// Only tipoError 2, which flags the CIF field, and 4, which flags the company-code field,
        /// are handled; any other value changes nothing.
        /// </summary>
        public void notifyExistsEmpresa(int tipoError, string codigo)
        {
            switch (tipoError)
            {
                case 2:
                    ErrorTypeCIF = "Error";
                    this.ErrorCIF = Translator.Translate("Ya existe una empresa con este id. fiscal!");
                    break;

                case 4:
                    // The code is assigned before the error is set because its setter first clears
                    // the error fields; in the reverse order the duplicate message would be wiped.
                    this.CodEmpresaText = codigo;
                    this.ErrorTypeCodEmpresaText = "Error";
                    this.ErrorCodEmpresaText = Translator.Translate("Código de empresa repetido");
                    break;
            }
        }


        public void reset()
        {
            // Loading a fresh record resets every bound field and clears the error texts, but the
            // delegation list and colours come from the new record's defaults.
            loadEmpresaBCtl(new EmpresaBCtl());
        }

        public void setDefaultCodPostal()
        {
            try
            {
                // The call is asynchronous and returns at once; the entity type name "EmpresaBCtl"
                // is passed as the only argument, and the reply arrives in
                // getDefaultCodPostalCallback.
                WCFClient.ServiceAccess.BrickControlService.Begin("GetDefaultCodPostal", getDefaultCodPostalCallback, null, new object[] { typeof(EmpresaBCtl).Name });
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void getDefaultCodPostalCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service failures arrive as an Exception in ReturnValue rather than being thrown, so
            // they are checked for and passed to InformException.
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                // The reply may arrive off the UI thread, and SelectedCPostal raises
                // PropertyChanged for bound controls, so the assignment is marshalled through
                // UiThread.BeginInvoke.
                this.UiThread.BeginInvoke(() =>
                 {
                     this.SelectedCPostal = clientEventArgs.LoadResult<long>();
                 });
            }
            else
            {
                Exception fe = clientEventArgs.ReturnValue as Exception;
                InformException = fe;
            }
        }

        /// <summary>
        /// Clears only the CIF message and severity; code and name messages stay until their own
        /// checks or setters run again.
        /// </summary>
        public void clearErrors()
        {
            ErrorTypeCIF = string.Empty;
            ErrorCIF = string.Empty;
        }

        /// <summary>
        /// Re-raises notifications for the delegation list and default delegation, so the view
        /// rebuilds both after the record's delegations were changed elsewhere.
        /// </summary>
        public void actualizarInfo()
        {
            OnPropertyChanged("EmpresaDelegaciones");
            OnPropertyChanged("SelectedDelegacion");
        }
    }
}
