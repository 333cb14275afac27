/*
 * Backs the form that creates a new inventory for one warehouse, either total or restricted by an
 * article range and classification codes. Switching between total, partial and empty changes which
 * inputs are enabled and sets the include-articles-without-stock flag. generarInventario validates
 * the form and sends GenerarInventario. Its callback takes the new id from the returned key and
 * reads the created inventory back, and that read's callback raises InventarioGenerado with it. A
 * business error tied to a field raises ErrorAlGenerar instead, while other failures go to
 * MsgException or InformException.
 */
using System;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Windows;
using Utility;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public class InventarioNuevoViewModel : ViewModelBase
    {
        /// <summary>
        /// Inventory date. The value DateUtil.NullValueGenexus counts as empty and fails
        /// validation.
        /// </summary>
        private DateTime fecha;
        /// <summary>
        /// Error type and message for the date field; both empty means the field shows no error.
        /// </summary>
        private string errorTypeFecha;
        private string errorFecha;
        private string descripcion;
        /// <summary>
        /// Mode flags set by the view. Their setters switch the filter inputs and the without-stock
        /// option.
        /// </summary>
        private bool isTotal;
        private bool isParcial;
        private long idArticuloDesde;
        private bool isArticuloDesdeEnabled;
        private long idArticuloHasta;
        private bool isArticuloHastaEnabled;
        private long idFamilia;
        private bool isFamiliaEnabled;
        private long idFamiliaSub;
        private bool isFamiliaSubEnabled;
        private long idClase;
        private bool isClaseEnabled;
        private long idClaseSub;
        private bool isClaseSubEnabled;
        private long idClasificacion;
        private bool isClasificacionEnabled;
        private long idClasificacionSub;
        private bool isClasificacionSubEnabled;
        /// <summary>
        /// When true, its setter forces the without-stock option off and disables it.
        /// </summary>
        private bool isEmpty;
        private bool articulosSinStock;
        private bool isArticulosSinStockEnabled;

        public AlmacenInfo AlmacenSeleccionado { get; set; }
        public DateTime Fecha 
        {
            get { return fecha; }
            set 
            {
                fecha = value;
                OnPropertyChanged("Fecha");
                // A real date clears any earlier "required" error at once, without waiting for the
                // next validation.
                if (Fecha != DateUtil.NullValueGenexus)
                {
                    ErrorTypeFecha = string.Empty;
                    ErrorFecha = string.Empty;
                }
            }
        }
        public string ErrorTypeFecha
        {
            get { return errorTypeFecha; }
            set
            {
                errorTypeFecha = value;
                OnPropertyChanged("ErrorTypeFecha");
            }
        }
        public string ErrorFecha
        {
            get { return errorFecha; }
            set
            {
                errorFecha = value;
                OnPropertyChanged("ErrorFecha");
            }
        }
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }
        public bool IsTotal 
        {
            get { return isTotal; }
            set 
            {
                isTotal = value;
                OnPropertyChanged("IsTotal");
                // Total mode turns on the without-stock option and lets the user change it.
                // Setting IsTotal to false turns the option off and disables it.
                ArticulosSinStock = isTotal;
                IsArticulosSinStockEnabled = isTotal;
            }
        }
        public bool IsParcial
        {
            get { return isParcial; }
            set 
            {
                isParcial = value;
                OnPropertyChanged("IsParcial");
                // Partial mode enables every filter input together and, like total mode, turns on
                // the without-stock option. IsTotal, IsParcial and IsEmpty each write
                // ArticulosSinStock and its enabled flag, so the value set last wins. For example,
                // setting IsParcial to true and then IsTotal to false leaves the option off and
                // disabled.
                IsArticuloDesdeEnabled = isParcial;
                IsArticuloHastaEnabled = isParcial;
                IsFamiliaEnabled = isParcial;
                IsFamiliaSubEnabled = isParcial;
                IsClaseEnabled = isParcial;
                IsClaseSubEnabled = isParcial;
                IsClasificacionEnabled = isParcial;
                IsClasificacionSubEnabled = isParcial;
                ArticulosSinStock = isParcial;
                IsArticulosSinStockEnabled = isParcial;
            }
        }
        public long IdArticuloDesde
        {
            get { return idArticuloDesde; }
            set
            {
                idArticuloDesde = value;
                OnPropertyChanged("IdArticuloDesde");
            }
        }
        public bool IsArticuloDesdeEnabled
        {
            get { return isArticuloDesdeEnabled; }
            set
            {
                isArticuloDesdeEnabled = value;
                OnPropertyChanged("IsArticuloDesdeEnabled");
            }
        }
        public long IdArticuloHasta
        {
            get { return idArticuloHasta; }
            set
            {
                idArticuloHasta = value;
                OnPropertyChanged("IdArticuloHasta");
            }
        }
        public bool IsArticuloHastaEnabled
        {
            get { return isArticuloHastaEnabled; }
            set
            {
                isArticuloHastaEnabled = value;
                OnPropertyChanged("IsArticuloHastaEnabled");
            }
        }
        public long IdFamilia
        {
            get { return idFamilia; }
            set
            {
                idFamilia = value;
                OnPropertyChanged("IdFamilia");
            }
        }
        public bool IsFamiliaEnabled
        {
            get { return isFamiliaEnabled; }
            set
            {
                isFamiliaEnabled = value;
                OnPropertyChanged("IsFamiliaEnabled");
            }
        }
        public long IdFamiliaSub
        {
            get { return idFamiliaSub; }
            set
            {
                idFamiliaSub = value;
                OnPropertyChanged("IdFamiliaSub");
            }
        }
        public bool IsFamiliaSubEnabled
        {
            get { return isFamiliaSubEnabled; }
            set
            {
                isFamiliaSubEnabled = value;
                OnPropertyChanged("IsFamiliaSubEnabled");
            }
        }
        public long IdClase
        {
            get { return idClase; }
            set
            {
                idClase = value;
                OnPropertyChanged("IdClase");
            }
        }
        public bool IsClaseEnabled
        {
            get { return isClaseEnabled; }
            set
            {
                isClaseEnabled = value;
                OnPropertyChanged("IsClaseEnabled");
            }
        }
        public long IdClaseSub
        {
            get { return idClaseSub; }
            set
            {
                idClaseSub = value;
                OnPropertyChanged("IdClaseSub");
            }
        }
        public bool IsClaseSubEnabled
        {
            get { return isClaseSubEnabled; }
            set
            {
                isClaseSubEnabled = value;
                OnPropertyChanged("IsClaseSubEnabled");
            }
        }
        public long IdClasificacion
        {
            get { return idClasificacion; }
            set
            {
                idClasificacion = value;
                OnPropertyChanged("IdClasificacion");
            }
        }
        public bool IsClasificacionEnabled
        {
            get { return isClasificacionEnabled; }
            set
            {
                isClasificacionEnabled = value;
                OnPropertyChanged("IsClasificacionEnabled");
            }
        }
        public long IdClasificacionSub
        {
            get { return idClasificacionSub; }
            set
            {
                idClasificacionSub = value;
                OnPropertyChanged("IdClasificacionSub");
            }
        }
        public bool IsClasificacionSubEnabled
        {
            get { return isClasificacionSubEnabled; }
            set
            {
                isClasificacionSubEnabled = value;
                OnPropertyChanged("IsClasificacionSubEnabled");
            }
        }
        public bool IsEmpty
        {
            get { return isEmpty; }
            set
            {
                isEmpty = value;
                OnPropertyChanged("IsEmpty");
                // Opposite of the other modes: an empty inventory turns the without-stock option
                // off and disables it, and clearing IsEmpty turns it back on.
                ArticulosSinStock = !isEmpty;
                IsArticulosSinStockEnabled = !isEmpty;
            }
        }
        public bool ArticulosSinStock
        {
            get { return articulosSinStock; }
            set
            {
                articulosSinStock = value;
                OnPropertyChanged("ArticulosSinStock");
            }
        }
        public bool IsArticulosSinStockEnabled
        {
            get { return isArticulosSinStockEnabled; }
            set
            {
                isArticulosSinStockEnabled = value;
                OnPropertyChanged("IsArticulosSinStockEnabled");
            }
        }

        /// <summary>
        /// Validation texts. ERROR_TYPE goes to ErrorTypeFecha; the translated messages go to
        /// ErrorFecha or to the out error of generarInventario.
        /// </summary>
        private String ERROR_TYPE = "Error";
        private String ERROR_REQUIRED = Translator.Translate("Campo Obligatorio");
        private String ERROR_PARTIAL_INVENTORY = Translator.Translate("Debe definir al menos una condición");

        /// <summary>
        /// Raised with the inventory read back after creation as the sender and null event args.
        /// </summary>
        public event EventHandler<EventArgs> InventarioGenerado;
        /// <summary>
        /// Raised with the first field of the first business error as the sender and null event
        /// args.
        /// </summary>
        public event EventHandler<EventArgs> ErrorAlGenerar;

        public InventarioNuevoViewModel() : base()
        {
            // Fields are set directly, without notifications, to the state IsTotal = true
            // produces: filters disabled, and the without-stock option on and enabled.
            fecha = DateTime.Today;
            errorTypeFecha = string.Empty;
            errorFecha = string.Empty;
            descripcion = string.Empty;
            isTotal = true;
            isParcial = false;
            idArticuloDesde = 0;
            isArticuloDesdeEnabled = false;
            idArticuloHasta = 0;
            isArticuloHastaEnabled = false;
            idFamilia = 0;
            isFamiliaEnabled = false;
            idFamiliaSub = 0;
            isFamiliaSubEnabled = false;
            idClase = 0;
            isClaseEnabled = false;
            idClaseSub = 0;
            isClaseSubEnabled = false;
            idClasificacion = 0;
            isClasificacionEnabled = false;
            idClasificacionSub = 0;
            isClasificacionSubEnabled = false;
            isEmpty = false;
            articulosSinStock = true;
            isArticulosSinStockEnabled = true;
        }

        /// <summary>
        /// Returns false only when validation fails. error holds the partial-condition message when
        /// that was the cause; a missing date leaves error empty and shows on the date field
        /// instead. It also returns true when a generation is already running, in which case
        /// nothing is sent, or when starting the call threw. So true means only that the form
        /// passed validation or was not checked.
        /// </summary>
        public bool generarInventario(out string error)
        {
            error = string.Empty;

            try
            {
                if (!IsBusy)
                {
                    if (isDataValid(out error))
                    {
                        IsBusy = true;
                        // The chosen date is re-labelled as UTC with the same ticks; date2 is
                        // today, handled the same way and sent alongside it.
                        DateTime date = new DateTime(Fecha.Ticks, DateTimeKind.Utc);
                        DateTime date2 = new DateTime(DateTime.Today.Ticks, DateTimeKind.Utc);
                        string invTipo;
                        // Inventory type code sent to the service: TOT for total, PAR for partial,
                        // empty when neither flag is set.
                        if (IsTotal)
                        {
                            invTipo = "TOT";
                        }
                        else if (isParcial)
                        {
                            invTipo = "PAR";
                        }
                        else
                        {
                            invTipo = string.Empty;
                        }
                        // Always sent as false from this form.
                        bool invInvestigacion = false;
                        // Positional arguments must stay in the order the GenerarInventario
                        // operation expects. AlmacenSeleccionado is dereferenced for the warehouse
                        // fields, and the current user's code is the last argument.
                        BrickControlService.Begin("GenerarInventario", generarInventarioCallback, null, AlmacenSeleccionado.CodEmpresa, AlmacenSeleccionado.Moneda, AlmacenSeleccionado.Tipo, AlmacenSeleccionado.CodAlmacen, date, Descripcion, invTipo, invInvestigacion, ArticulosSinStock, IdArticuloDesde, IdArticuloHasta, IdFamilia, IdFamiliaSub, IdClase, IdClaseSub, IdClasificacion, IdClasificacionSub, date2, UserInfo.CurrentUser.Codigo);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                InformException = e;
            }
            return true;
        }

        private void generarInventarioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared as soon as the reply arrives, so the follow-up read runs with IsBusy
                    // false.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // The new inventory's id is the fifth element of the returned primary
                            // key, parsed as a long. It is used with the warehouse key and Fecha
                            // to read the inventory back.
                            long id = Int64.Parse(result.PrimaryKey[4].Value);
                            BrickControlService.Begin("ReadInventario", readCallback, null, AlmacenSeleccionado.CodEmpresa, AlmacenSeleccionado.Tipo, AlmacenSeleccionado.CodAlmacen, Fecha, id);
                        }
                        else if (result.BusinessErrors != null && result.BusinessErrors.Count > 0 && result.BusinessErrors[0].Fields != null && result.BusinessErrors[0].Fields.Count > 0)
                        {
                            // A business error carrying at least one field goes to the view
                            // through ErrorAlGenerar; with no subscriber it is dropped.
                            if (ErrorAlGenerar != null)
                            {
                                ErrorAlGenerar(result.BusinessErrors[0].Fields[0], null);
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        // Transport failures come back as an Exception and are rethrown into the
                        // catch below.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    IsBusy = false;
                    InformException = e;
                }
            });
        }

        private void readCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // Cleared first, so the busy state ends whatever the read returns.
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Inventario> response = clientEventArgs.LoadResult<BusinessReadResult<Inventario>>();
                        if (response.IsSuccess)
                        {
                            if (InventarioGenerado != null)
                            {
                                // The first object of the read result is passed as the event's
                                // sender; the generation flow ends here.
                                InventarioGenerado(response.Objects[0], null);
                            }
                        }
                        else
                        {
                            MsgException = response.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }

        private bool isDataValid(out string error)
        {
            // Earlier date errors are cleared first so only the current problems remain.
            clearErrors();
            bool valid = true;
            error = string.Empty;
            if (Fecha == DateUtil.NullValueGenexus)
            {
                valid = false;
                ErrorTypeFecha = ERROR_TYPE;
                ErrorFecha = ERROR_REQUIRED;
            }
            // Both checks always run, so a missing date and an empty partial filter are reported
            // together. Partial mode needs at least one positive id among article from, article
            // to, family, class and classification. The Sub ids are not examined, so a partial
            // inventory with only IdFamiliaSub = 5 is still rejected.
            if (IsParcial && IdArticuloDesde <= 0 && IdArticuloHasta <= 0 && IdFamilia <= 0 && IdClase <= 0 && IdClasificacion <= 0)
            {
                valid = false;
                error = ERROR_PARTIAL_INVENTORY;
            }
            return valid;
        }

        private void clearErrors()
        {
            ErrorTypeFecha = string.Empty;
            ErrorFecha = string.Empty;
        }
    }
}
