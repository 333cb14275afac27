/*
 * Backs a worker's general-data form by exposing the fields of one TrabajadorBCtl as bindable
 * properties, most of them read and written through a cast to Trabajador. Setters for the code,
 * name, DNI and social security number also set paired message and type properties, "Warning" for
 * recommended fields and "Error" for the required name. Loading a worker is a chain of calls:
 * loadTrabajadorBCtl asks the service for the training list, its callback fills that combo and
 * asks for the family-situation list, and that callback fills the second combo and then refreshes
 * every field. setDefaultCodPostal fetches a default postal code and then raises ehNuevoTerminado.
 * The Notifica methods let the owning screen mark the code, DNI or social security number as
 * duplicated.
 */
#region Using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using FirstFloor.Documents.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using System.ServiceModel;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class TrabajadorGeneralesViewModel : ViewModelBase
    {
        #region Private Properties

        /// <summary>
        /// The worker being edited; nearly every property reads or writes it, and
        /// loadTrabajadorBCtl replaces it.
        /// </summary>
        private TrabajadorBCtl trabajadorBCtl;
		/// <summary>
		/// Most recent lists returned by the service, kept after their combos are filled.
		/// </summary>
		private BusinessContainer<Formacion> formacionContainer;
		private BusinessContainer<SituacionFamiliar> situacionContainer;
		private IEnumerable formacionItemsSource;
		/// <summary>
		/// -1 means no selected entry; the constructor starts both indexes there.
		/// </summary>
		private int formacionSelectedIndex;
		private object formacionSelectedItem;
		private IEnumerable situacionItemsSource;
		private int situacionSelectedIndex;
		private object situacionSelectedItem;
        #endregion

	    #region Property

        public int Orden
	    {
            get { return ((Trabajador)trabajadorBCtl).Orden; }
	        set
	    	{
	    		((Trabajador)trabajadorBCtl).Orden = value;
	    		OnPropertyChanged("Orden");
	    	}
	    }

		public string CodTrabajadorText
        {
            get
            {
                return trabajadorBCtl.TraOrdenM;
            }
            // Stores the value first, then recomputes the warning: an empty or null code gives a
            // "Warning" type and message, and anything else clears both.
            set
            {
                trabajadorBCtl.TraOrdenM = value;
                OnPropertyChanged("CodTrabajadorText");

                this.ErrorTypeCodTrabajadorText = string.Empty;
                this.ErrorCodTrabajadorText = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    this.ErrorTypeCodTrabajadorText = "Warning";
                    this.ErrorCodTrabajadorText = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        public string Nombre
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Nombre;
            }
            // The value is trimmed before both the check and the store, so "  " is saved as "" and
            // flagged as a required-field "Error".
            set
            {
                value = value.Trim();
                this.ErrorTypeNombre = "";
                this.ErrorNombre = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    this.ErrorTypeNombre = "Error";
                    this.ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                }
                else
                {
                    this.ErrorNombre = string.Empty;
                }
                ((Trabajador)trabajadorBCtl).Nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public string Apellido1
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Apellido1;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).Apellido1 = value;
                OnPropertyChanged("Apellido1");
            }
        }

        public string Apellido2
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Apellido2;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).Apellido2 = value;
                OnPropertyChanged("Apellido2");
            }
        }

        public string Direccion
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Domicilio;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).Domicilio = value;
                OnPropertyChanged("Direccion");
            }
        }

        public string Dni
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).DNI;
            }
            set
            {
                // The trimmed value is the one stored; a blank DNI gets a "Warning", not an
                // "Error", so it does not block saving through dataOk.
                value = value.Trim();
                ((Trabajador)trabajadorBCtl).DNI = value;
                OnPropertyChanged("Dni");

                this.ErrorTypeIdFiscal = "";
                this.ErrorIdFiscal = string.Empty;
                if (value.Trim() == "")
                {
                    this.ErrorTypeIdFiscal = "Warning";
                    this.ErrorIdFiscal = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        public string NroSeguridadSocial{
            get{
                return ((Trabajador)trabajadorBCtl).NroSeguridadSocial;
            }
            set{
                // Follows the same pattern as Dni: store the trimmed value, raise the change, then
                // set or clear a "Warning" for an empty number.
                value = value.Trim();
                ((Trabajador)trabajadorBCtl).NroSeguridadSocial = value;
                OnPropertyChanged("NroSeguridadSocial");

                this.ErrorTypeNroSS = "";
                this.ErrorNroSS = string.Empty;
                if (value.Trim() == "")
                {
                    this.ErrorTypeNroSS = "Warning";
                    this.ErrorNroSS = Utility.Translator.Translate("Es recomendable llenar este campo");
                    
                }
            }
        
        
        }

        public string Telefono
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Telefono;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        public string Email
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Email;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).Email = value;
                OnPropertyChanged("Email");
            }
        }

        public long SelectedCPostal
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).CodigoPostal;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).CodigoPostal = value;
                OnPropertyChanged("SelectedCPostal");
            }
        }

        public string CategoriaCode
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).CodCategoria;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).CodCategoria = value;
                OnPropertyChanged("CategoriaCode");
            }
        }

		public IEnumerable FormacionItemsSource
		{
		    get
		    {
		    	return formacionItemsSource;
		    }
			set
			{
			    this.formacionItemsSource = value;
                this.OnPropertyChanged("FormacionItemsSource");
			}
		}

        public int FormacionSelectedIndex
		{
		    get
		    {
		    	return formacionSelectedIndex;
		    }
			set
			{
			    this.formacionSelectedIndex = value;
                this.OnPropertyChanged("FormacionSelectedIndex");
			}
		}

        /// <summary>
        /// The bound item must be a ComboBoxItem whose Tag holds the numeric code; loadFormacion
        /// builds items that way, so a Tag of 3 stores Formacion = 3 on the worker.
        /// </summary>
        public object FormacionSelectedItem
		{
		    get
		    {
		    	return formacionSelectedItem;
		    }
			set
			{
			    formacionSelectedItem = value;
			    OnPropertyChanged("FormacionSelectedItem");

                // A null selection, as when the list is replaced, leaves the worker's Formacion as
                // it was.
                if (formacionSelectedItem != null)
                {
                    ((Trabajador)trabajadorBCtl).Formacion = int.Parse(((ComboBoxItem)value).Tag.ToString());
                }
			}
		}

		public IEnumerable SituacionItemsSource
		{
		    get
		    {
		    	return situacionItemsSource;
		    }
			set
			{
			    this.situacionItemsSource = value;
                this.OnPropertyChanged("SituacionItemsSource");
			}
		}

        public int SituacionSelectedIndex
		{
		    get
		    {
		    	return situacionSelectedIndex;
		    }
			set
			{
			    this.situacionSelectedIndex = value;
                this.OnPropertyChanged("SituacionSelectedIndex");
			}
		}

        /// <summary>
        /// Works like FormacionSelectedItem: the item's Tag is parsed as an int and stored as
        /// SituacionFamiliar, and a null selection changes nothing.
        /// </summary>
        public object SituacionSelectedItem
		{
		    get
		    {
		    	return situacionSelectedItem;
		    }
			set
			{
			    situacionSelectedItem = value;
			    OnPropertyChanged("SituacionSelectedItem");

                if (situacionSelectedItem != null)
                {
                    ((Trabajador)trabajadorBCtl).SituacionFamiliar = int.Parse(((ComboBoxItem)value).Tag.ToString());
                }
			}
		}

        public int Hijos
        {
            get
            {
                return ((Trabajador)trabajadorBCtl).Hijos;
            }
            set
            {
                ((Trabajador)trabajadorBCtl).Hijos = value;
                OnPropertyChanged("Hijos");
            }
        }

		public DateTime FechaNacimiento
		{
		    get
		    {
		    	return ((Trabajador)trabajadorBCtl).FechaNacimiento;
		    }
			set
			{
			    ((Trabajador)trabajadorBCtl).FechaNacimiento = value;
                this.OnPropertyChanged("FechaNacimiento");
			}
		}

	    #endregion

        #region ViewModel Properties

        /// <summary>
        /// Set once in the constructor from UserInfo.HasAccessToScreen; its Value drives
        /// ColorPartesTrabajo.
        /// </summary>
        public KeyValuePair<string, bool?> AccesoAPartesTrabajo { get; set; }

        public string ColorPartesTrabajo
        {
            get
            {
                // Only a Value of true gives the enabled colour; false and null both give the
                // disabled one.
                return (AccesoAPartesTrabajo.Value == true) ? Constants.COLOR_LINK_ENABLED : Constants.COLOR_LINK_DISABLED;
            }
        }

        /// <summary>
        /// Exposes the current worker instance itself, so callers see whatever loadTrabajadorBCtl
        /// last assigned.
        /// </summary>
        public TrabajadorBCtl Trabajador
        {
            get { return this.trabajadorBCtl; }
        }

	    #endregion

        #region Error Management

        /// <summary>
        /// Each field below holds the message text, and its Type twin holds "Warning", "Error" or
        /// empty; the setters raise a change so the view updates.
        /// </summary>
        private string errorCodTrabajador;
        /// <summary>
        /// Obtiene o establece mensaje de error del codigo del trabajador
        /// </summary>
        /// <value>texto del error</value>
        public string ErrorCodTrabajadorText
        {
            get { return this.errorCodTrabajador; }
            set
            {
                this.errorCodTrabajador = value;
                this.OnPropertyChanged("ErrorCodTrabajadorText");
            }
        }

        private string errorIdFiscal;
        /// <summary>
        /// Obtiene o establece mensaje de error del idenificador fiscal
        /// </summary>
        /// <value>texto del error</value>
        public string ErrorIdFiscal
        {
            get { return this.errorIdFiscal; }
            set
            {
                this.errorIdFiscal = value;
                this.OnPropertyChanged("ErrorIdFiscal");
            }
        }

        private string errorNroSS;
        /// <summary>
        /// Obtiene o establece mensaje de error de la seguridad social
        /// </summary>
        /// <value>texto del error</value>
        public string ErrorNroSS
        {
            get { return this.errorNroSS; }
            set
            {
                this.errorNroSS = value;
                this.OnPropertyChanged("ErrorNroSS");
            }
        }

        private string errorNombre;
        /// <summary>
        /// Obtiene o establece mensaje de error del nombre del trabajador
        /// </summary>
        /// <value>texto del error</value>
        public string ErrorNombre
        {
            get { return this.errorNombre; }
            set
            {
                this.errorNombre = value;
                this.OnPropertyChanged("ErrorNombre");
            }
        }

        private string errorEmpresa;
        

        private string errorCategoria;
        

        private string errorMoneda;
        


        private string errorTypeCodTrabajador;
        /// <summary>
        /// Obtiene o establece tipo del error Codigo del trabajador
        /// </summary>
        public string ErrorTypeCodTrabajadorText
        {
            get { return this.errorTypeCodTrabajador; }
            set
            {
                this.errorTypeCodTrabajador = value;
                this.OnPropertyChanged("ErrorTypeCodTrabajadorText");
            }
        }

        private string errorTypeIdFiscal;
        /// <summary>
        /// Obtiene o establece tipo del error DNI
        /// </summary>
        public string ErrorTypeIdFiscal
        {
            get { return this.errorTypeIdFiscal; }
            set
            {
                this.errorTypeIdFiscal = value;
                this.OnPropertyChanged("ErrorTypeIdFiscal");
            }
        }

        private string errorTypeNroSS;
        /// <summary>
        /// Obtiene o establece tipo del error Nro SS
        /// </summary>
        public string ErrorTypeNroSS
        {
            get { return this.errorTypeNroSS; }
            set
            {
                this.errorTypeNroSS = value;
                this.OnPropertyChanged("ErrorTypeNroSS");
            }
        }

        private string errorTypeNombre;
        /// <summary>
        /// Obtiene o establece tipo del error Nombre
        /// </summary>
        public string ErrorTypeNombre
        {
            get { return this.errorTypeNombre; }
            set
            {
                this.errorTypeNombre = value;
                this.OnPropertyChanged("ErrorTypeNombre");
            }
        }

        private string errorTypeEmpresa;
        

        private string errorTypeCategoria;
        

        private string errorTypeMoneda;
        

        #endregion

        #region Constructors
        /// <summary>
        /// Starts with an empty worker and no selection in either combo, and reads the screen
        /// access for the parts-of-work link once.
        /// </summary>
        public TrabajadorGeneralesViewModel()
        {
			this.formacionSelectedIndex = -1;
			this.situacionSelectedIndex = -1;
            this.trabajadorBCtl = new TrabajadorBCtl();
            // The screen code is passed as is; the result is kept for ColorPartesTrabajo.
            this.AccesoAPartesTrabajo = UserInfo.HasAccessToScreen("B07060102");
        }
        #endregion

        #region Public Trabajador Methods

        /// <summary>
        /// Swaps in the given worker, then starts the asynchronous load chain; the fields are
        /// refreshed only when both lists have arrived, in readSituacionFamiliarCallback.
        /// </summary>
        public void loadTrabajadorBCtl(TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                this.trabajadorBCtl = trabajadorBCtl;
                // Only errors thrown while starting the call reach the catch below; a failed
                // result comes back through readFormacionCallback.
                BrickControlService.Begin("readFormacion",
                                                 readFormacionCallback, null, new object[]{string.Empty, -1});
            }
            catch (Exception ex)
            {
				var msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        /// <summary>
        /// Runs last in the load chain: clears messages, raises a change for each field, trims the
        /// stored strings directly on the model without going through the setters, adds warnings,
        /// and resets the persistence state.
        /// </summary>
        private void reloadTrabajadorBCtl()
        {
            // Messages from the previous worker are cleared first, so only the checks below can
            // set new ones.
            this.cleanError();
            if (this.trabajadorBCtl != null)
            {
                this.OnPropertyChanged("Orden");
                this.OnPropertyChanged("CodTrabajadorText");
                this.OnPropertyChanged("Direccion");
                this.OnPropertyChanged("Nombre");
                this.OnPropertyChanged("Apellido1");
                this.OnPropertyChanged("Apellido2");
                this.OnPropertyChanged("Dni");
                this.OnPropertyChanged("Telefono");
                this.OnPropertyChanged("Email");
                this.OnPropertyChanged("FechaNacimiento");
                this.OnPropertyChanged("Hijos");
                this.OnPropertyChanged("NroSeguridadSocial");
                this.OnPropertyChanged("SelectedCPostal");
                this.OnPropertyChanged("CategoriaCode");
                
            }
            ((Trabajador)trabajadorBCtl).DNI = ((Trabajador)trabajadorBCtl).DNI.Trim();
            ((Trabajador)trabajadorBCtl).Nombre = ((Trabajador)trabajadorBCtl).Nombre.Trim();
            ((Trabajador)trabajadorBCtl).Apellido1 = ((Trabajador)trabajadorBCtl).Apellido1.Trim();
            ((Trabajador)trabajadorBCtl).Apellido2 = ((Trabajador)trabajadorBCtl).Apellido2.Trim();
            ((Trabajador)trabajadorBCtl).Domicilio = ((Trabajador)trabajadorBCtl).Domicilio.Trim();
            ((Trabajador)trabajadorBCtl).Telefono = ((Trabajador)trabajadorBCtl).Telefono.Trim();
            ((Trabajador)trabajadorBCtl).Email = ((Trabajador)trabajadorBCtl).Email.Trim();
            ((Trabajador)trabajadorBCtl).NroSeguridadSocial = ((Trabajador)trabajadorBCtl).NroSeguridadSocial.Trim();

            // Warnings for empty code, DNI or social security number are set only when Orden is
            // above zero; with Orden 0 those fields show no message after loading.
            if (((Trabajador)trabajadorBCtl).Orden > 0)
            {
                if (this.CodTrabajadorText == string.Empty)
                {
                    this.ErrorTypeCodTrabajadorText = "Warning";
                    this.ErrorCodTrabajadorText = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
                if (this.Dni == string.Empty)
                {
                    this.ErrorTypeIdFiscal = "Warning";
                    this.ErrorIdFiscal = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
                if (this.NroSeguridadSocial == string.Empty)
                {
                    this.errorTypeNroSS = "Warning";
                    this.ErrorNroSS = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
            }

            // The trimming above writes to the model, so the state is set back to Unchanged
            // afterwards; loading alone then does not leave the worker marked as edited.
            trabajadorBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Clears all four type and message pairs that the setters and Notifica methods can set.
        /// </summary>
        public void cleanError()
        {
            this.ErrorTypeCodTrabajadorText = "";
            this.ErrorCodTrabajadorText = string.Empty;
            this.ErrorTypeIdFiscal = "";
            this.ErrorIdFiscal = string.Empty;
            this.ErrorTypeNroSS = "";
            this.ErrorNroSS = string.Empty;
            this.ErrorTypeNombre = "";
            this.ErrorNombre = string.Empty;
        }

        /// <summary>
        /// Validates only the name: returns false and sets the "Error" pair when it is empty after
        /// trimming, and true otherwise, clearing its earlier message either way.
        /// </summary>
        public bool dataOk()
        {
            bool is_ok = true;

            // Nombre
            this.ErrorTypeNombre = string.Empty;
            this.ErrorNombre = string.Empty;
            // For example, a name of "  " trims to "", so is_ok becomes false.
            if (string.IsNullOrEmpty(this.Nombre.Trim()))
            {
                this.ErrorTypeNombre = "Error";
                this.ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                is_ok = false;
            }
            return is_ok;
        }

        /// <summary>
        /// Equivalent to loadTrabajadorBCtl, including both service calls and the final refresh.
        /// </summary>
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            this.loadTrabajadorBCtl(objTrabajadorBCtl);
        }

        /// <summary>
        /// Requests the default postal code, passing the name of the TrabajadorBCtl type; the
        /// result is applied in getDefaultCodPostalCallback.
        /// </summary>
        public void setDefaultCodPostal()
        {
            try
            {
                BrickControlService.Begin("GetDefaultCodPostal",
                                               getDefaultCodPostalCallback, null, new object[] { typeof(TrabajadorBCtl).Name });
            }
            catch (Exception ex)
            {
                var msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        private void getDefaultCodPostalCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Checks the result for an exception before switching to the UI thread; both the value
            // and any error message are then handled there.
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                this.UiThread.BeginInvoke((Action)delegate()
                {
                    this.SelectedCPostal = clientEventArgs.LoadResult<long>();

                    // Raised only after SelectedCPostal is set, and only on success, with null
                    // sender and arguments.
                    ehNuevoTerminado(null, null);
                });
            }
            else
            {
                Exception ex = clientEventArgs.ReturnValue as Exception;
                this.UiThread.BeginInvoke((Action)delegate()
                {
                    var msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    msgBox.Show();
                });
            }
        }

        /// <summary>
        /// First step of the load chain: on success it fills the training combo and only then asks
        /// for the family-situation list, so the second request never starts if this one fails.
        /// </summary>
        private void readFormacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate()
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // Kept in the field and also passed to loadFormacion, which matches it against
                    // the current worker's Formacion.
                    this.formacionContainer = clientEventArgs.LoadResult<BusinessContainer<Formacion>>();
					
					this.loadFormacion(this.formacionContainer);
					
                    BrickControlService.Begin("readSituacionFamiliar",
                                                            readSituacionFamiliarCallback, null, new object[]{string.Empty, -1});

                }
                else
                {
                    // On failure the error is read back as a FaultException and shown; the chain
                    // stops here.
                    FaultException ex = clientEventArgs.LoadResult<FaultException>();
                    var msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    msgBox.Show();
                }
            });
        }

        /// <summary>
        /// Second step of the chain: fills the family-situation combo and then refreshes all fields
        /// through reloadTrabajadorBCtl.
        /// </summary>
        private void readSituacionFamiliarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate()
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    this.situacionContainer = clientEventArgs.LoadResult<BusinessContainer<SituacionFamiliar>>();
					
					this.loadSituacionfamiliar(this.situacionContainer);

                    // Runs after both combos are filled, so the field refresh and warnings come
                    // last.
                    this.reloadTrabajadorBCtl();
                }
                else
                {
                    FaultException ex = clientEventArgs.LoadResult<FaultException>();
					var msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    msgBox.Show();
                }
            });
        }

        /// <summary>
        /// Rebuilds the training combo from the container, one ComboBoxItem per entry, with the
        /// code in Tag and the description as Content; a null container leaves the combo unchanged.
        /// </summary>
        public void loadFormacion(BusinessContainer<Formacion> formacionContainer){
            if (formacionContainer != null)
            {
                List<ComboBoxItem> items = new List<ComboBoxItem>();

                int i = 0;
                int index = -1;
    			foreach(Formacion aux in formacionContainer){
                    ComboBoxItem item = new ComboBoxItem();

                    item.Tag = aux.Codigo;
                    item.Content = aux.Descripcion;

                    items.Add(item);
                    // Finds the position of the worker's current code; with codes 1, 2 and 5 and
                    // Formacion 5, index ends at 2, and with no match it stays -1.
                    if (aux.Codigo == ((Trabajador)trabajadorBCtl).Formacion)
                        index = i;
                    i++;
				}

                this.FormacionItemsSource = items;
                // The index is assigned only for a non-empty list, so an empty result leaves the
                // previous index in place.
                if (items.Count > 0)
                {
                    this.FormacionSelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Same process as loadFormacion, applied to the family-situation list and the worker's
        /// SituacionFamiliar code.
        /// </summary>
        public void loadSituacionfamiliar(BusinessContainer<SituacionFamiliar> situacionContainer){
            if (situacionContainer != null)
            {
                int i = 0;
                int index = -1;
                List<ComboBoxItem> items = new List<ComboBoxItem>();

    			foreach(SituacionFamiliar aux in situacionContainer){
                    ComboBoxItem item = new ComboBoxItem();

                    item.Tag = aux.Codigo;
                    item.Content = aux.Descripcion;

                    items.Add(item);
                    if (aux.Codigo == ((Trabajador)trabajadorBCtl).SituacionFamiliar)
                        index = i;
                    i++;
				}

                // Setting the source before the index lets the combo resolve the index against the
                // new items.
                this.SituacionItemsSource = items;
                if (items.Count > 0)
                {
                    this.SituacionSelectedIndex = index;
                }
            }
        }

        #endregion

        #region helper window code :: eventsActions

        /// <summary>
        /// Evento que se lanza cuando el nuevo está terminado
        /// </summary>
        public event EventHandler ehNuevoTerminado;

        #endregion

        /// <summary>
        /// Marks the worker code as repeated: the setter runs first, and the explicit "Error"
        /// assignments come after it, because the setter's own check would otherwise replace them
        /// with empty values or a "Warning".
        /// </summary>
        internal void NotificaExisteTrabajador(string codigo)
        {
            this.CodTrabajadorText = codigo;
            errorTypeCodTrabajador = string.Empty;
            ErrorCodTrabajadorText = string.Empty;
            this.ErrorTypeCodTrabajadorText = "Error";
            this.ErrorCodTrabajadorText = Utility.Translator.Translate("Código de trabajador repetido");
        }

        /// <summary>
        /// Clears and then sets the DNI pair to a repeated-identifier "Error", replacing any
        /// "Warning" left by the Dni setter.
        /// </summary>
        internal void NotificaExisteIdentificadorFiscal()
        {
            this.ErrorTypeIdFiscal = string.Empty;
            this.ErrorIdFiscal = string.Empty;
            this.ErrorTypeIdFiscal = "Error";
            this.ErrorIdFiscal = Utility.Translator.Translate("Identificador fiscal repetido");
        }

        /// <summary>
        /// Does the same for the social security number, setting its pair to a repeated-number
        /// "Error".
        /// </summary>
        internal void NotificaExisteNroSS()
        {
            this.ErrorTypeNroSS = string.Empty;
            this.ErrorNroSS = string.Empty;
            this.ErrorTypeNroSS = "Error";
            this.ErrorNroSS = Utility.Translator.Translate("Numero de seguro social repetido");
        }
    }
}
