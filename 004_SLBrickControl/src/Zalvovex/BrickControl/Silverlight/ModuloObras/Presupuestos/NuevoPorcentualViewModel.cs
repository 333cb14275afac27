/*
 * Drives a form that creates a percentage resource, either in a price database or in a particular
 * budget, depending on TipoEntidad. The user edits three parts that are spliced into
 * CodigoGenerado, shaped as prefix, filter code, '%', identifier, and each change revalidates the
 * code and marks it changed. On focus loss, a valid changed code is looked up through the service
 * to prefill the description and value. The create commands validate, build a UnitarioPrecios or a
 * Unitario and save it. Replies are applied on the UI thread, and both request paths refuse to
 * start while IsBusy is set.
 */
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Utils;
using System.ServiceModel;
using System.Linq;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class NuevoPorcentualViewModel : ViewModelBase
    {
        /// <summary>
        /// Selects the target store: BD_PRECIOS uses the price-database operations and
        /// UnitarioPrecios, PRESUPUESTOS uses the budget operations and Unitario.
        /// </summary>
        public enum TiposEntidades
        {
            BD_PRECIOS,
            PRESUPUESTOS
        }

        /// <summary>
        /// Public delegate field, raised with a null sender and null args after a successful save.
        /// </summary>
        public EventHandler OnCreated;

        /// <summary>
        /// Keys here are the nature codes written to Naturaleza on save; they are a different set
        /// from the code prefixes used by FiltrosNaturaleza.
        /// </summary>
        public ObservableCollection<KeyValuePair<String, String>> TiposNaturaleza { get; set; }

        private KeyValuePair<String, String> tipoNaturalezaSel;
        public KeyValuePair<String, String> TipoNaturalezaSel
        {
            get { return tipoNaturalezaSel; }
            set
            {
                tipoNaturalezaSel = value;
                OnPropertyChanged("TipoNaturalezaSel");
            }
        }

        private String identificador;
        public String Identificador
        {
            get { return identificador; }
            set
            {
                identificador = value;
                OnPropertyChanged("Identificador");
                // Rewrites everything from the first '%' to the end with '%' plus the new value,
                // so '%' becomes '%AB' and 'LAB#01%AB' set to 'C' becomes 'LAB#01%C'. The field is
                // assigned before this line, so the validation triggered by CodigoGenerado sees
                // the new identifier.
                this.CodigoGenerado = Regex.Replace(this.CodigoGenerado, "%.*", "%" + value);
            }
        }

        private String errorTypeIdentificador;
        public String ErrorTypeIdentificador
        {
            get { return errorTypeIdentificador; }
            set { errorTypeIdentificador = value; OnPropertyChanged("ErrorTypeIdentificador"); }
        }

        private String errorIdentificador;
        public String ErrorIdentificador
        {
            get { return errorIdentificador; }
            set { errorIdentificador = value; OnPropertyChanged("ErrorIdentificador"); }
        }

        public ObservableCollection<KeyValuePair<String, String>> FiltrosNaturaleza { get; set; }

        private KeyValuePair<String, String> filtroNaturalezaSel;
        public KeyValuePair<String, String> FiltroNaturalezaSel
        {
            get { return filtroNaturalezaSel; }
            set
            {
                filtroNaturalezaSel = value;
                OnPropertyChanged("FiltroNaturalezaSel");
                // Swaps the prefix: with a '#' present, everything up to the last '#' is replaced
                // by the new key, otherwise the key is prepended. '%AB' with LAB# gives 'LAB#%AB',
                // then MAT# gives 'MAT#%AB', and the empty 'Todas' key strips it back to '%AB'.
                this.CodigoGenerado = this.CodigoGenerado.Contains("#") ? Regex.Replace(this.CodigoGenerado, ".*#", value.Key) : value.Key + this.CodigoGenerado;
            }
        }
        /// <summary>
        /// These are field initializers, so the translated labels exist before the constructor body
        /// uses them.
        /// </summary>
        private string TODAS_DESC = Utility.Translator.Translate("Todas");
        private string MANO_DE_OBRA_DESC = Utility.Translator.Translate("Mano de Obra");
        private string MATERIALES_DESC = Utility.Translator.Translate("Materiales");
        private string MAQUINARIA_DESC = Utility.Translator.Translate("Maquinaria");
        private string GASTOS_GENERALES_DESC = Utility.Translator.Translate("Gastos Generales");

        private string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");
        /// <summary>
        /// The 15-character limit checked in validateCode applies to the whole composed code,
        /// prefix and separators included.
        /// </summary>
        private string ERROR_GENERATED_CODE = Utility.Translator.Translate("Debe ajustar el tamaño del código final para que no supere las 15 posiciones");

        private const String ERROR_TYPE = "Error";


        /// <summary>
        /// TODAS keys the 'all' entry of FiltrosNaturaleza; being empty, it is not a nature code
        /// and adds no prefix to the code.
        /// </summary>
        private const String TODAS = "";
        private const String MANO_DE_OBRA = "MAO";
        private const String MATERIALES = "MAT";
        private const String MAQUINARIA = "MAQ";
        private const String GASTOS_GENERALES = "GGE";

        public NuevoPorcentualViewModel()
        {

            TiposNaturaleza = new ObservableCollection<KeyValuePair<string, string>>();

            TiposNaturaleza.Add(new KeyValuePair<string, string>(MANO_DE_OBRA, MANO_DE_OBRA_DESC));
            TiposNaturaleza.Add(new KeyValuePair<string, string>(MATERIALES, MATERIALES_DESC));
            TiposNaturaleza.Add(new KeyValuePair<string, string>(MAQUINARIA, MAQUINARIA_DESC));
            TiposNaturaleza.Add(new KeyValuePair<string, string>(GASTOS_GENERALES, GASTOS_GENERALES_DESC));

            FiltrosNaturaleza = new ObservableCollection<KeyValuePair<string, string>>();

            FiltrosNaturaleza.Add(new KeyValuePair<string, string>(TODAS, TODAS_DESC));
            FiltrosNaturaleza.Add(new KeyValuePair<string, string>(MANO_DE_OBRA_FILTRO, MANO_DE_OBRA_DESC));
            FiltrosNaturaleza.Add(new KeyValuePair<string, string>(MATERIALES_FILTRO, MATERIALES_DESC));
            FiltrosNaturaleza.Add(new KeyValuePair<string, string>(MAQUINARIA_FILTRO, MAQUINARIA_DESC));
            FiltrosNaturaleza.Add(new KeyValuePair<string, string>(GASTOS_GENERALES_FILTRO, GASTOS_GENERALES_DESC));

            // Assigned to the field, not the property, so the code is not rewritten and stays '%'
            // at start.
            this.filtroNaturalezaSel = this.FiltrosNaturaleza[0];

            lostFocusCommand = new DelegateCommand<string>((s) => DoLostFocusCommand(s));
            crear_ClickCommand = new DelegateCommand<string>((s) => DoCrear_ClickCommand(s));
            crearYAgregar_ClickCommand = new DelegateCommand<string>((s) => DoCrearYAgregar_ClickCommand(s));

            // The fields are set directly, so no validation runs here; IsValidCode is then forced
            // false so a lost focus cannot query the service before the code is edited.
            this.codigoGenerado = "%";
            this.unidadMedida = "%";

            this.IsValidCode = false;
        }

        /// <summary>
        /// Code prefixes spliced in by FiltroNaturalezaSel; the '#' is the separator that the
        /// code-editing regexes look for.
        /// </summary>
        private const String TODAS_FILTRO = "";
        private const String MANO_DE_OBRA_FILTRO = "LAB#";
        private const String MATERIALES_FILTRO = "MAT#";
        private const String MAQUINARIA_FILTRO = "MAC#";
        private const String GASTOS_GENERALES_FILTRO = "EXP#";

        private String filtroCodigo;
        public String FiltroCodigo
        {
            get { return filtroCodigo; }
            set
            {
                filtroCodigo = value;
                OnPropertyChanged("FiltroCodigo");
                // Replaces the filter code that sits before the '%'. With a '#' present,
                // 'LAB#01%AB' set to '7' becomes 'LAB#7%AB'. Without one, everything before the
                // last '%' is replaced, so '%AB' set to '01' becomes '01%AB'.
                this.CodigoGenerado = this.CodigoGenerado.Contains("#") ? Regex.Replace(this.CodigoGenerado, "#.*%", "#" + value + "%") : Regex.Replace(this.CodigoGenerado, ".*%", value + "%");
            }
        }

        private String errorTypeFiltroCodigo;
        public String ErrorTypeFiltroCodigo
        {
            get { return errorTypeFiltroCodigo; }
            set { errorTypeFiltroCodigo = value; OnPropertyChanged("ErrorTypeFiltroCodigo"); }
        }

        private String errorFiltroCodigo;
        public String ErrorFiltroCodigo
        {
            get { return errorFiltroCodigo; }
            set { errorFiltroCodigo = value; OnPropertyChanged("ErrorFiltroCodigo"); }
        }


        private String codigoGenerado;
        public String CodigoGenerado
        {
            get { return codigoGenerado; }
            set
            {
                // Only a real change notifies, revalidates and sets IsChanged. IsChanged stays
                // true until a read reply clears it, and that is what lets a lost focus start a
                // new lookup.
                if (this.codigoGenerado != value)
                {
                    this.codigoGenerado = value;
                    OnPropertyChanged("CodigoGenerado");
                    this.validateCode();
                    this.IsChanged = true;
                }
            }
        }

        private String errorTypeCodigoGenerado;
        public String ErrorTypeCodigoGenerado
        {
            get { return errorTypeCodigoGenerado; }
            set { errorTypeCodigoGenerado = value; OnPropertyChanged("ErrorTypeCodigoGenerado"); }
        }

        private String errorCodigoGenerado;
        public String ErrorCodigoGenerado
        {
            get { return errorCodigoGenerado; }
            set { errorCodigoGenerado = value; OnPropertyChanged("ErrorCodigoGenerado"); }
        }

        private String unidadMedida;
        public String UnidadMedida
        {
            get { return unidadMedida; }
            set
            {
                unidadMedida = value;
                OnPropertyChanged("UnidadMedida");
            }
        }

        private String descripcion;
        public String Descripcion
        {
            get { return descripcion; }
            set
            {
                descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }

        private String errorTypeDescripcion;
        public String ErrorTypeDescripcion
        {
            get { return errorTypeDescripcion; }
            set { errorTypeDescripcion = value; OnPropertyChanged("ErrorTypeDescripcion"); }
        }

        private String errorDescripcion;
        public String ErrorDescripcion
        {
            get { return errorDescripcion; }
            set { errorDescripcion = value; OnPropertyChanged("ErrorDescripcion"); }
        }

        private decimal valorPorcentaje;
        public decimal ValorPorcentaje
        {
            get { return valorPorcentaje; }
            set
            {
                valorPorcentaje = value;
                OnPropertyChanged("ValorPorcentaje");
            }
        }

        private String descripcionLarga;
        public String DescripcionLarga
        {
            get { return descripcionLarga; }
            set
            {
                descripcionLarga = value;
                OnPropertyChanged("DescripcionLarga");
            }
        }

        private readonly DelegateCommand<String> lostFocusCommand;
        public DelegateCommand<String> LostFocusCommand
        {
            get { return lostFocusCommand; }
        }

        private readonly DelegateCommand<String> crear_ClickCommand;
        public DelegateCommand<String> Crear_ClickCommand
        {
            get { return crear_ClickCommand; }
        }

        private readonly DelegateCommand<String> crearYAgregar_ClickCommand;
        public DelegateCommand<String> CrearYAgregar_ClickCommand
        {
            get { return crearYAgregar_ClickCommand; }
        }

        /// <summary>
        /// Context supplied by the caller: CodObra and CodPresupuesto address the budget case,
        /// IdBaseDatos and IdNivel the price-database case, while CodDescompuesto and Orden go into
        /// both kinds of saved object.
        /// </summary>
        public TiposEntidades TipoEntidad { set; get; }
        public string CodObra { set; get; }
        public string CodPresupuesto { set; get; }
        public string IdBaseDatos { set; get; }
        public long IdNivel { set; get; }
        public string CodDescompuesto { set; get; }
        public int Orden { set; get; }

        /// <summary>
        /// IsValidCode mirrors the last validateCode result and gates the lookup in loadRecurso.
        /// </summary>
        public bool IsValidCode { private set; get; }
        public bool IsChanged { private set; get; }
        /// <summary>
        /// Set by crearRecurso and sent to the save operation along with the object.
        /// </summary>
        public bool IsCrearYAgregar { private set; get; }

        /// <summary>
        /// Hold the last object built for saving; after a price-database save, the callback writes
        /// the returned keys into UnitarioPrecios.
        /// </summary>
        public Unitario Unitario { private set; get; }
        public UnitarioPrecios UnitarioPrecios { private set; get; }

        /// <summary>
        /// Clears all six code-related error properties, then flags a blank Identificador as
        /// required and a CodigoGenerado longer than 15 characters as too long. With
        /// 'LAB#0123456789%AB' (17 characters) and an identifier present, the length message goes
        /// on the filter, generated-code and identifier fields. When the identifier is blank, it
        /// keeps its required message and only the other two get the length message.
        /// </summary>
        private bool validateCode()
        {
            this.IsValidCode = true;
            this.ErrorTypeFiltroCodigo = this.ErrorTypeCodigoGenerado = this.ErrorTypeIdentificador = this.ErrorFiltroCodigo = this.ErrorCodigoGenerado = this.ErrorIdentificador = string.Empty;

            if (String.IsNullOrWhiteSpace(this.Identificador))
            {
                this.IsValidCode = false;
                this.ErrorTypeIdentificador = ERROR_TYPE;
                this.ErrorIdentificador = ERROR_REQUIRED;
            }

            if (this.CodigoGenerado != null && this.CodigoGenerado.Length > 15)
            {
                this.IsValidCode = false;

                if (this.ErrorTypeIdentificador != ERROR_TYPE)
                {
                    this.ErrorTypeFiltroCodigo = this.ErrorTypeCodigoGenerado = this.ErrorTypeIdentificador = ERROR_TYPE;
                    this.ErrorFiltroCodigo = this.ErrorCodigoGenerado = this.ErrorIdentificador = ERROR_GENERATED_CODE;
                }
                else
                {
                    this.ErrorTypeCodigoGenerado = this.ErrorTypeFiltroCodigo = ERROR_TYPE;
                    this.ErrorCodigoGenerado = this.ErrorFiltroCodigo = ERROR_GENERATED_CODE;
                }
            }

            return this.IsValidCode;
        }

        /// <summary>
        /// Requires Descripcion and a valid code. Because of the short-circuit &amp;&amp;, an empty
        /// Descripcion returns false without calling validateCode, so the code error fields keep
        /// whatever they showed before.
        /// </summary>
        private bool validateResource()
        {
            var isValid = true;
            this.ErrorTypeDescripcion = this.ErrorDescripcion = string.Empty;

            if (String.IsNullOrWhiteSpace(this.Descripcion))
            {
                isValid = false;
                this.ErrorTypeDescripcion = ERROR_TYPE;
                this.ErrorDescripcion = ERROR_REQUIRED;
            }

            return isValid && this.validateCode();
        }

        /// <summary>
        /// Bound to the lost-focus command; the string argument is ignored.
        /// </summary>
        private void DoLostFocusCommand(String s)
        {
            this.loadRecurso();
        }

        /// <summary>
        /// Looks up an existing resource under the composed code. It runs only when no request is
        /// in flight, the code changed since the last read, the code is valid and an identifier is
        /// set, so repeated focus losses on an unchanged code send nothing.
        /// </summary>
        private void loadRecurso()
        {
            try
            {
                lock (this)
                {
                    if (!this.IsBusy && this.IsChanged && this.IsValidCode && !String.IsNullOrWhiteSpace(this.Identificador))
                    {
                        if (this.TipoEntidad == TiposEntidades.BD_PRECIOS)
                        {
                            BrickControlService.Begin("ReadUnitarioPrecios", readUnitarioCallback, null, this.IdBaseDatos, this.CodigoGenerado);
                        }
                        else
                        {
                            BrickControlService.Begin("ReadParticularUnitario", readUnitarioCallback, null, this.CodObra, this.CodPresupuesto, this.CodigoGenerado);
                        }

                        // IsBusy is set right after the call starts; both steps sit inside the
                        // lock, so another caller taking the lock cannot start a second call in
                        // between.
                        this.IsBusy = true;
                    }
                }
            }
            catch (Exception exc)
            {
                this.InformException = exc;
            }
        }

        private void readUnitarioCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is applied through UiThread.BeginInvoke, so bound properties are updated
            // on the UI thread.
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    lock (this)
                    {
                        this.IsBusy = false;
                        // Clearing IsChanged means the same code is not looked up again until it
                        // is edited; this happens even when the reply is an error.
                        this.IsChanged = false;

                        // A non-exception reply is read as the entity for the current TipoEntidad;
                        // an exception reply is rethrown into the catch below and reported through
                        // InformException.
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            if (this.TipoEntidad == TiposEntidades.BD_PRECIOS)
                            {
                                // A null result means no resource exists under that code, so the
                                // description and value are reset to empty and zero; a found one
                                // fills Descripcion and takes its PrecioCompra as the percentage
                                // value.
                                var unitarioPrecios = clientEventArgs.LoadResult<UnitarioPrecios>();
                                if (unitarioPrecios != null)
                                {
                                    this.Descripcion = unitarioPrecios.Descripcion;
                                    this.ValorPorcentaje = unitarioPrecios.PrecioCompra;
                                }
                                else
                                {
                                    this.Descripcion = string.Empty;
                                    this.ValorPorcentaje = decimal.Zero;
                                }
                            }
                            else
                            {
                                var unitario = clientEventArgs.LoadResult<Unitario>();
                                if (unitario != null)
                                {
                                    this.Descripcion = unitario.Descripcion;
                                    this.ValorPorcentaje = unitario.PrecioCompra;
                                }
                                else
                                {
                                    this.Descripcion = string.Empty;
                                    this.ValorPorcentaje = decimal.Zero;
                                }
                            }
                        }
                        else throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception exc)
                {
                    this.InformException = exc;
                }
            });
        }

        private void DoCrear_ClickCommand(String s)
        {
            this.crearRecurso(false);
        }

        private void DoCrearYAgregar_ClickCommand(String s)
        {
            this.crearRecurso(true);
        }

        /// <summary>
        /// Validates first, then marks the instance busy, builds a fresh object from the form
        /// (UnitarioPrecios for BD_PRECIOS, otherwise Unitario) and starts the matching save. The
        /// constructor does not set TipoNaturalezaSel, so if the view never selects a nature, its
        /// default Key, null, becomes Naturaleza.
        /// </summary>
        private void crearRecurso(Boolean isCrearYAgregar)
        {
            try
            {
                lock (this)
                {
                    if (!this.IsBusy && this.validateResource())
                    {
                        this.IsBusy = true;
                        this.IsCrearYAgregar = isCrearYAgregar;

                        if (this.TipoEntidad == TiposEntidades.BD_PRECIOS)
                        {
                            this.UnitarioPrecios = new UnitarioPrecios();
                            this.UnitarioPrecios.IdBaseDatos = this.IdBaseDatos;
                            this.UnitarioPrecios.Naturaleza = this.TipoNaturalezaSel.Key;
                            this.UnitarioPrecios.IdNivel = this.IdNivel;
                            this.UnitarioPrecios.CodDescompuesto = this.CodDescompuesto;
                            this.UnitarioPrecios.Codigo = this.CodigoGenerado;
                            this.UnitarioPrecios.UnidadMedida = this.UnidadMedida;
                            this.UnitarioPrecios.PrecioCompra = this.ValorPorcentaje;
                            this.UnitarioPrecios.Descripcion = this.Descripcion;
                            this.UnitarioPrecios.DescripcionLarga = this.DescripcionLarga;
                            this.UnitarioPrecios.Orden = this.Orden;

                            BrickControlService.Begin("SaveUnitarioPrecios", saveUnitarioCallback, null, this.UnitarioPrecios, this.IsCrearYAgregar);
                        }
                        else
                        {
                            this.Unitario = new Unitario();
                            this.Unitario.Obra = this.CodObra;
                            this.Unitario.Presupuesto = this.CodPresupuesto;
                            this.Unitario.DescompuestoPadre = this.CodDescompuesto;
                            this.Unitario.Naturaleza = this.TipoNaturalezaSel.Key;
                            this.Unitario.Codigo = this.CodigoGenerado;
                            this.Unitario.UnidadMedida = this.UnidadMedida;
                            this.Unitario.PrecioCompra = this.ValorPorcentaje;
                            this.Unitario.Descripcion = this.Descripcion;
                            this.Unitario.DescripcionLarga = this.DescripcionLarga;
                            this.Unitario.Orden = this.Orden;

                            BrickControlService.Begin("SaveUnitario", saveUnitarioCallback, null, this.Unitario, this.IsCrearYAgregar);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Releases the busy flag when starting the call fails; otherwise the form would
                // refuse every later request.
                this.IsBusy = false;
                this.InformException = exc;
            }
        }

        private void saveUnitarioCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Clears IsBusy first, so the form accepts new requests whether the save succeeded or
            // failed; IsChanged is left as it was.
            this.UiThread.BeginInvoke(() =>
                {
                    try
                    {
                        this.IsBusy = false;

                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var resultado = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                            // A failed business result is turned into an exception that carries
                            // its error messages and is reported through InformException.
                            if (resultado.IsSuccess)
                            {
                                if (this.TipoEntidad == TiposEntidades.BD_PRECIOS)
                                {
                                    // For price-database saves, the returned ResourceId and TaskId
                                    // keys become IdUnitario and IdDescompuesto. A value that does
                                    // not parse gives 0, since TryParse sets its output to zero on
                                    // failure, and a missing key leaves the property untouched.
                                    var idTas = resultado.PrimaryKey.FirstOrDefault(vp => vp.Name == "ResourceId");
                                    if (idTas != null && this.UnitarioPrecios != null)
                                    {
                                        Int64 tmp;
                                        Int64.TryParse(idTas.Value, out tmp);
                                        this.UnitarioPrecios.IdUnitario = tmp;
                                    }
                                    idTas = resultado.PrimaryKey.FirstOrDefault(vp => vp.Name == "TaskId");
                                    if (idTas != null && this.UnitarioPrecios != null)
                                    {
                                        Int64 tmp;
                                        Int64.TryParse(idTas.Value, out tmp);
                                        this.UnitarioPrecios.IdDescompuesto = tmp;
                                    }
                                }

                                // Raised only on success and after the keys are copied, so a
                                // handler can read them from UnitarioPrecios.
                                if (this.OnCreated != null)
                                {
                                    this.OnCreated(null, null);
                                }
                            }
                            else throw new Exception(resultado.getMessageErrors());
                        }
                        else throw clientEventArgs.ReturnValue as FaultException;
                    }
                    catch (Exception exc)
                    {
                        this.InformException = exc;
                    }
                });
        }
    }
}
