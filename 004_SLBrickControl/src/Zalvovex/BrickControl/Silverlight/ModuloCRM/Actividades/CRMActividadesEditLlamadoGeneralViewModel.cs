/*
 * View model for an edit screen for a call-type CRM activity, which it always saves with activity
 * type "LLA". Each bindable property raises change notification when set, and the constructor
 * fills the fixed choice lists and the defaults. objectToScreen copies a CRMActividad into the
 * properties, and screenToObject writes them back. existenCambiosPorConfirmar compares the screen
 * with an initial copy, and isValid checks the required fields. Tag values are read from the
 * service for tag type 1 of ENTIDAD, and the selected tag ids are kept in
 * diccTagsValoresSeleccionados. Contact, account and opportunity reads run asynchronously, and
 * their callbacks hand the results to the ehCargar* delegates on the UI thread.
 */
using System;
using System.Collections.Generic;

using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Auxiliares;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
	public class CRMActividadesEditLlamadoGeneralViewModel : ViewModelBase
	{
		/// <summary>
		/// ERROR_TYPE and ERROR_REQUIRED are what the description error properties hold when the
		/// description is blank. ERROR_REQUIRED is translated once, when the instance is created.
		/// </summary>
		private string ERROR_TYPE = "Error";
		private string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");
		/// <summary>
		/// Entity key passed to the ReadTagTipo request and stamped on every tag object built here.
		/// </summary>
		private const string ENTIDAD = "CRMACTIVITY";

		/// <summary>
		/// OnNotifyComplete is raised with ItemsTagsValores as sender after tag values load and at
		/// the end of objectToScreen. StoreTagsSelectedValues is raised the same way before a tag
		/// reload and before tag objects are built in screenToObject.
		/// </summary>
		public event EventHandler<EventArgs> OnNotifyComplete;
		public event EventHandler<EventArgs> StoreTagsSelectedValues;

		/// <summary>
		/// Plain delegate fields rather than events. The read callbacks invoke them with the loaded
		/// entity as sender. While a field is null, the loaded entity is dropped.
		/// </summary>
		public EventHandler ehCargarContacto = null;
		public EventHandler ehCargarCuenta = null;
		public EventHandler ehCargarOportunidad = null;

		private string descripcion;
		public string Descripcion
		{
			get
			{
				return descripcion;
			}
			set
			{
				descripcion = value;
				// Every assignment recomputes both error properties, so the required-field message
				// appears or clears as the text changes. The constructor sets the field directly,
				// so a new screen starts without the error showing.
				OnPropertyChanged("Descripcion");
				( ErrorTypeDescripcion ) = ( string.IsNullOrWhiteSpace(descripcion) ? ERROR_TYPE : string.Empty );
				( ErrorDescripcion )     = ( string.IsNullOrWhiteSpace( descripcion ) ? ERROR_REQUIRED : string.Empty );
			}
		}

		private string errorTypeDescripcion;
		public string ErrorTypeDescripcion
		{
			get
			{
				return errorTypeDescripcion;
			}
			set
			{
				errorTypeDescripcion = value;
				OnPropertyChanged("ErrorTypeDescripcion");
			}
		}

		private string errorDescripcion;
		public string ErrorDescripcion
		{
			get
			{
				return errorDescripcion;
			}
			set
			{
				errorDescripcion = value;
				OnPropertyChanged("ErrorDescripcion");
			}
		}

		private string codigoUsuario;
		public string CodigoUsuario
		{
			get
			{
				return codigoUsuario;
			}
			set
			{
				codigoUsuario = value;
				OnPropertyChanged("CodigoUsuario");
			}
		}

		/// <summary>
		/// Starts at DateUtil.NullValueGenexus, not at the current date. It is copied unchanged
		/// into FechaFin.
		/// </summary>
		private DateTime fechaVencimiento;
		public DateTime FechaVencimiento
		{
			get
			{
				return fechaVencimiento;
			}
			set
			{
				fechaVencimiento = value;
				OnPropertyChanged("FechaVencimiento");
			}
		}

		/// <summary>
		/// Horas holds 24 entries, "00" to "23", and Minutos holds 60 entries, "00" to "59".
		/// objectToScreen resolves stored hour and minute strings against these lists through
		/// UnidadTiempo.GetUnidadTiempo.
		/// </summary>
		private List<UnidadTiempo> horas;
		public List<UnidadTiempo> Horas
		{
			get
			{
				return horas;
			}
			set
			{
				horas = value;
				OnPropertyChanged("Horas");
			}
		}

		private List<UnidadTiempo> minutos;
		public List<UnidadTiempo> Minutos
		{
			get
			{
				return minutos;
			}
			set
			{
				minutos = value;
				OnPropertyChanged("Minutos");
			}
		}

		/// <summary>
		/// A null time unit means nothing is chosen. screenToObject then writes null, and the
		/// change check compares it as "".
		/// </summary>
		private UnidadTiempo horaVencimiento;
		public UnidadTiempo HoraVencimiento
		{
			get
			{
				return horaVencimiento;
			}
			set
			{
				horaVencimiento = value;
				OnPropertyChanged("HoraVencimiento");
			}
		}

		private UnidadTiempo minutoVencimiento;
		public UnidadTiempo MinutoVencimiento
		{
			get
			{
				return minutoVencimiento;
			}
			set
			{
				minutoVencimiento = value;
				OnPropertyChanged("MinutoVencimiento");
			}
		}

		private long codigoContacto;
		public long CodigoContacto
		{
			get
			{
				return codigoContacto;
			}
			set
			{
				codigoContacto = value;
				OnPropertyChanged("CodigoContacto");
			}
		}

		private CrmContacto selectedContacto;
		public CrmContacto SelectedContacto
		{
			get
			{
				return selectedContacto;
			}
			set
			{
				selectedContacto = value;
				OnPropertyChanged("SelectedContacto");
			}
		}

		private UnidadTiempo horaDuracion;
		public UnidadTiempo HoraDuracion
		{
			get
			{
				return horaDuracion;
			}
			set
			{
				horaDuracion = value;
				OnPropertyChanged("HoraDuracion");
			}
		}

		private UnidadTiempo minutoDuracion;
		public UnidadTiempo MinutoDuracion
		{
			get
			{
				return minutoDuracion;
			}
			set
			{
				minutoDuracion = value;
				OnPropertyChanged("MinutoDuracion");
			}
		}

		private string contactoIdioma;
		public string ContactoIdioma
		{
			get
			{
				return contactoIdioma;
			}
			set
			{
				contactoIdioma = value;
				OnPropertyChanged("ContactoIdioma");
			}
		}

		private string contactoTelefono;
		public string ContactoTelefono
		{
			get
			{
				return contactoTelefono;
			}
			set
			{
				contactoTelefono = value;
				OnPropertyChanged("ContactoTelefono");
			}
		}

		private string contactoEmail;
		public string ContactoEmail
		{
			get
			{
				return contactoEmail;
			}
			set
			{
				contactoEmail = value;
				OnPropertyChanged("ContactoEmail");
			}
		}

		private string otroTelefono;
		public string OtroTelefono
		{
			get
			{
				return otroTelefono;
			}
			set
			{
				otroTelefono = value;
				OnPropertyChanged("OtroTelefono");
			}
		}

		private ObservableCollection<KeyValuePair<string, string>> tiposSentidos;
		public ObservableCollection<KeyValuePair<string, string>> TiposSentidos
		{
			get
			{
				return tiposSentidos;
			}
			set
			{
				tiposSentidos = value;
				OnPropertyChanged("TiposSentidos");
			}
		}

		/// <summary>
		/// Key is "SAL" or "ENT" and is stored as the activity's Sentido.
		/// </summary>
		private KeyValuePair<string, string> selectedTipoSentido;
		public KeyValuePair<string, string> SelectedTipoSentido
		{
			get
			{
				return selectedTipoSentido;
			}
			set
			{
				selectedTipoSentido = value;
				OnPropertyChanged("SelectedTipoSentido");
			}
		}

		private ObservableCollection<KeyValuePair<string, string>> tiposRelaciones;
		public ObservableCollection<KeyValuePair<string, string>> TiposRelaciones
		{
			get
			{
				return tiposRelaciones;
			}
			set
			{
				tiposRelaciones = value;
				OnPropertyChanged("TiposRelaciones");
			}
		}

		/// <summary>
		/// The key, "CUE" or "OPO", decides whether CodigoRelacion is read and written as an
		/// account id or an opportunity id. Changing it does not raise DescripcionRelacion.
		/// </summary>
		private KeyValuePair<string, string> selectedTipoRelacion;
		public KeyValuePair<string, string> SelectedTipoRelacion
		{
			get
			{
				return selectedTipoRelacion;
			}
			set
			{
				selectedTipoRelacion = value;
				OnPropertyChanged("SelectedTipoRelacion");
			}
		}

		private long codigoRelacion;
		public long CodigoRelacion
		{
			get
			{
				return codigoRelacion;
			}
			set
			{
				codigoRelacion = value;
				OnPropertyChanged("CodigoRelacion");
			}
		}

		/// <summary>
		/// Holds the loaded CrmCuentas or CrmOportunidades. The setter also notifies
		/// DescripcionRelacion, because that property is computed from this one.
		/// </summary>
		private object selectedRelacion;
		public object SelectedRelacion
		{
			get
			{
				return selectedRelacion;
			}
			set
			{
				selectedRelacion = value;
				OnPropertyChanged("SelectedRelacion");
				OnPropertyChanged("DescripcionRelacion");
			}
		}

		public string DescripcionRelacion
		{
			get
			{
                // Chooses the cast by the relation key. It returns "" when nothing is selected or
                // the key is neither "CUE" nor "OPO".
                if (SelectedRelacion != null)
                {
                    if (SelectedTipoRelacion.Key == "CUE")
                        return (SelectedRelacion as CrmCuentas).Descripcion;
                    else if (SelectedTipoRelacion.Key == "OPO")
                        return (SelectedRelacion as CrmOportunidades).Descripcion;
                }
				return "";
			}
		}

		private DateTime fechaAlta;
		public DateTime FechaAlta
		{
			get
			{
				return fechaAlta;
			}
			set
			{
				fechaAlta = value;
				OnPropertyChanged("FechaAlta");
				// Refreshes the display string with the default DateTime.ToString format on every
				// set. The auto-property FechaAltaStr has no notification of its own, so the next
				// line raises it.
				FechaAltaStr = value.ToString();
				OnPropertyChanged("FechaAltaStr");
			}
		}

		private long idActividadTipo;
		public long IdActividadTipo
		{
			get
			{
				return idActividadTipo;
			}
			set
			{
				idActividadTipo = value;
				OnPropertyChanged("IdActividadTipo");
			}
		}

		private long idMotivoCompletado;
		public long IdMotivoCompletado
		{
			get
			{
				return idMotivoCompletado;
			}
			set
			{
				idMotivoCompletado = value;
				OnPropertyChanged("IdMotivoCompletado");
			}
		}

		public string FechaAltaStr { get; set; }

		private string usrCreador;
		public string UsrCreador
		{
			get
			{
				return usrCreador;
			}
			set
			{
				usrCreador = value;
				OnPropertyChanged("UsrCreador");
			}
		}

		private string usrCreadorNom;
		public string UsrCreadorNom
		{
			get
			{
				return usrCreadorNom;
			}
			set
			{
				usrCreadorNom = value;
				OnPropertyChanged("UsrCreadorNom");
			}
		}

		private ObservableCollection<KeyValuePair<string, string>> tiposPrioridades;
		public ObservableCollection<KeyValuePair<string, string>> TiposPrioridades
		{
			get
			{
				return tiposPrioridades;
			}
			set
			{
				tiposPrioridades = value;
				OnPropertyChanged("TiposPrioridades");
			}
		}

		/// <summary>
		/// Keys "00", "30" and "60" stand for high, medium and low priority, and the key is stored
		/// as Prioridad.
		/// </summary>
		private KeyValuePair<string, string> selectedTipoPrioridad;
		public KeyValuePair<string, string> SelectedTipoPrioridad
		{
			get
			{
				return selectedTipoPrioridad;
			}
			set
			{
				selectedTipoPrioridad = value;
				OnPropertyChanged("SelectedTipoPrioridad");
			}
		}

		private ObservableCollection<KeyValuePair<string, string>> tiposEstados;
		public ObservableCollection<KeyValuePair<string, string>> TiposEstados
		{
			get
			{
				return tiposEstados;
			}
			set
			{
				tiposEstados = value;
				OnPropertyChanged("TiposEstados");
			}
		}

		/// <summary>
		/// Keys "NOIN", "PROC", "COMP" and "COMS" are stored as Estado.
		/// </summary>
		private KeyValuePair<string, string> selectedTipoEstado;
		public KeyValuePair<string, string> SelectedTipoEstado
		{
			get
			{
				return selectedTipoEstado;
			}
			set
			{
				selectedTipoEstado = value;
				OnPropertyChanged("SelectedTipoEstado");
			}
		}

		private string comentario;
		public string Comentario
		{
			get
			{
				return comentario;
			}
			set
			{
				comentario = value;
				OnPropertyChanged("Comentario");
			}
		}

		private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
		public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
		{
			get { return _itemsTagsValores; }
			set
			{
				_itemsTagsValores = value;
				OnPropertyChanged("ItemsTagsValores");
			}
		}

		private KeyValuePair<long, string> _selectionComboTags;
		public KeyValuePair<long, string> SelectionComboTags
		{
			get { return _selectionComboTags; }
			set
			{
				_selectionComboTags = value;
				OnPropertyChanged("SelectionComboTags");
			}
		}

		/// <summary>
		/// Only the keys are used. They are the selected tag value ids, and objectToScreen fills
		/// every value with an empty string.
		/// </summary>
		public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();
		
		/// <summary>
		/// Counts as a change only when editing an existing activity. screenToObject sets it back
		/// to false.
		/// </summary>
		private bool _tagsEditados = false;
		public bool TagsEditados
		{
			get
			{
				return _tagsEditados;
			}
			set
			{
				_tagsEditados = value;
				OnPropertyChanged("TagsEditados");
			}
		}

		/// <summary>
		/// Requires UserInfo.CurrentUser to be a Usuario, because it is cast three times to fill
		/// the assignee and the creator. Each choice list defaults to its first entry: "SAL",
		/// "CUE", "00" and "NOIN".
		/// </summary>
		public CRMActividadesEditLlamadoGeneralViewModel()
		{
			this.horas = new List<UnidadTiempo>();
			for (int i = 0; i < 24; i++)
			{
				horas.Add(new UnidadTiempo() { Value = i.ToString("00") });
			}

			this.minutos = new List<UnidadTiempo>();
			for (int i = 0; i < 60; i++)
			{
				minutos.Add(new UnidadTiempo() { Value = i.ToString("00") });
			}

			this.tiposSentidos = new ObservableCollection<KeyValuePair<string, string>>();
			tiposSentidos.Add(new KeyValuePair<string, string>("SAL", Utility.Translator.Translate("Salida")));
			tiposSentidos.Add(new KeyValuePair<string, string>("ENT", Utility.Translator.Translate("Entrada")));

			this.tiposRelaciones = new ObservableCollection<KeyValuePair<string, string>>();
			tiposRelaciones.Add(new KeyValuePair<string, string>("CUE", Utility.Translator.Translate("Cuenta")));
            tiposRelaciones.Add(new KeyValuePair<string, string>("OPO", Utility.Translator.Translate("Oportunidad")));

			this.tiposPrioridades = new ObservableCollection<KeyValuePair<string, string>>();
			tiposPrioridades.Add(new KeyValuePair<string, string>("00", Utility.Translator.Translate("Prioridad Alta")));
			tiposPrioridades.Add(new KeyValuePair<string, string>("30", Utility.Translator.Translate("Prioridad Media")));
			tiposPrioridades.Add(new KeyValuePair<string, string>("60", Utility.Translator.Translate("Prioridad Baja")));

			this.tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
			tiposEstados.Add(new KeyValuePair<string, string>("NOIN", Utility.Translator.Translate("No Iniciada")));
			tiposEstados.Add(new KeyValuePair<string, string>("PROC", Utility.Translator.Translate("En proceso")));
			tiposEstados.Add(new KeyValuePair<string, string>("COMP", Utility.Translator.Translate("Completada con éxito")));
			tiposEstados.Add(new KeyValuePair<string, string>("COMS", Utility.Translator.Translate("Completada sin éxito")));

			this.descripcion = string.Empty;
			this.codigoUsuario = ((Usuario)UserInfo.CurrentUser).Codigo;
			this.fechaVencimiento = DateUtil.NullValueGenexus;
			this.codigoContacto = 0;
			this.contactoTelefono = string.Empty;
			this.contactoEmail = string.Empty;
			this.otroTelefono = string.Empty;
			this.selectedTipoSentido = this.tiposSentidos[0];
			this.selectedTipoRelacion = this.tiposRelaciones[0];
			this.codigoRelacion = 0;
			// Goes through the property so that FechaAltaStr is filled too. Rebuilding from the
			// date-time parts drops fractions of a second, so 10:15:42.730 becomes 10:15:42.
			this.FechaAlta = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTimeKind.Local);
			this.usrCreador = ((Usuario)UserInfo.CurrentUser).Codigo;
			this.usrCreadorNom = ((Usuario)UserInfo.CurrentUser).Nombre;
			this.selectedTipoPrioridad = this.tiposPrioridades[0];
			this.selectedTipoEstado = this.tiposEstados[0];
			this.comentario = string.Empty;
			this.idActividadTipo = 0;
			this.idMotivoCompletado = 0;
            diccTagsValoresSeleccionados.Clear();
            // No handler can be attached yet during construction, so this call only starts the tag
            // read. Any OnNotifyComplete handler is reached when the callback finishes later.
            cargarItemsTagsValores();
			_tagsEditados = false;
		}

		/// <summary>
		/// Raises StoreTagsSelectedValues with the current list first, then requests tag type 1 for
		/// ENTIDAD. If IsBusy is already set, the request is skipped without a retry. If Begin
		/// throws, IsBusy is cleared and the exception goes to InformException.
		/// </summary>
		public void cargarItemsTagsValores()
		{
			try
			{
				if (StoreTagsSelectedValues != null)
					StoreTagsSelectedValues(this.ItemsTagsValores, EventArgs.Empty);

				if (!IsBusy)
				{
					IsBusy = true;

					BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, new object[] { ENTIDAD, 1 });
				}
			}
			catch (Exception exc)
			{
				IsBusy = false;
				InformException = exc;
			}
		}

		/// <summary>
		/// Runs the result handling on the UI thread. A tag type with at least one value replaces
		/// the whole list with (IdTagValor as long, Nombre) pairs and raises OnNotifyComplete. A
		/// null or empty result keeps the old list and raises nothing. An error result is rethrown
		/// into the catch, so IsBusy is cleared on every path.
		/// </summary>
		private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>() as TagTipo;

                        if (tagTipo != null && tagTipo.Valores.Count > 0) 
						{
							_itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();
							foreach (TagTipoValor tag in tagTipo.Valores)
							{
								_itemsTagsValores.Add(new KeyValuePair<long, string>((long)tag.IdTagValor, tag.Nombre));
							}
							// Filling the field alone would not notify bindings, so the property
							// is assigned as well.
							this.ItemsTagsValores = _itemsTagsValores;
							if (OnNotifyComplete != null)
								OnNotifyComplete(ItemsTagsValores, EventArgs.Empty);
						}
					}
					else
					{
						throw (clientEventArgs.ReturnValue as Exception);
					}
					IsBusy = false;
				}
				catch (Exception exc)
				{
					IsBusy = false;
					InformException = exc;
				}
			}));
		}

		/// <summary>
		/// Builds a TagTipo for this screen's entity from the given id, name and editable flag.
		/// </summary>
		public TagTipo crearTagTipo(long idtagtipo, string nombre, bool editable)
		{
			return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
		}

		/// <summary>
		/// Comprueba si los datos de la pantalla son válidos
		/// </summary>
		public bool isValid()
		{
			// All four conditions must hold, so a zero contact or a zero relation id fails.
			// Example: description "Llamar" with CodigoContacto 0 returns false, yet the
			// description errors are set to empty. Only the description error properties are
			// updated here.
			bool result = (!String.IsNullOrWhiteSpace(Descripcion) && !String.IsNullOrWhiteSpace(CodigoUsuario) && CodigoContacto > 0 && CodigoRelacion > 0);

			if (!result)
			{
				ErrorTypeDescripcion = (string.IsNullOrWhiteSpace(descripcion) ? ERROR_TYPE : string.Empty);
				ErrorDescripcion     = (string.IsNullOrWhiteSpace(descripcion) ? ERROR_REQUIRED : string.Empty);
			}

			return result;	
		}

		/// <summary>
		/// Comprueba si hay cambios en la pantalla respecto a la actividad inicial
		/// </summary>
		public bool existenCambiosPorConfirmar(CRMActividad cRMActividadInicial, bool isNuevaActividad)
		{
			// For a new activity, only the description, assignee, contact, activity type,
			// completion motive and relation id are compared. Dates, times, phone, direction,
			// priority, state, comment and tag edits are ignored. The relation id is compared with
			// IdCuenta or IdOportunidad according to the key selected now.
			if (isNuevaActividad)
			{
				return cRMActividadInicial.Descripcion != this.Descripcion ||
					   cRMActividadInicial.Asignada != this.CodigoUsuario ||
					   cRMActividadInicial.IdContacto != this.CodigoContacto ||
					   cRMActividadInicial.IdActividadTipo != this.IdActividadTipo ||
					   cRMActividadInicial.IdMotivoCompletado != this.IdMotivoCompletado ||
					   (SelectedTipoRelacion.Key == "CUE" ? cRMActividadInicial.IdCuenta != this.CodigoRelacion : cRMActividadInicial.IdOportunidad != this.CodigoRelacion);

			}
			else
			{
				// For an existing activity, almost every field is compared, along with
				// _tagsEditados. Trim is called on the initial object's time, phone and comment
				// strings and on OtroTelefono and Comentario, so these must not be null. Example:
				// a stored HoraFin of "09 " equals a selected "09".
				return cRMActividadInicial.Descripcion != this.Descripcion ||       
				       cRMActividadInicial.Asignada != this.CodigoUsuario ||
					   cRMActividadInicial.FechaFin != this.FechaVencimiento ||
					   cRMActividadInicial.HoraFin.Trim() != (this.HoraVencimiento != null ? this.HoraVencimiento.Value : "") ||
					   cRMActividadInicial.MinutoFin.Trim() != (this.MinutoVencimiento != null ? this.MinutoVencimiento.Value : "") ||
					   cRMActividadInicial.IdContacto != this.CodigoContacto	 ||
					   cRMActividadInicial.IdActividadTipo != this.IdActividadTipo ||
					   cRMActividadInicial.IdMotivoCompletado != this.IdMotivoCompletado ||
					   cRMActividadInicial.HoraDuracion.Trim() != (this.HoraDuracion != null ? this.HoraDuracion.Value : "") ||
					   cRMActividadInicial.MinutoDuracion.Trim() != (this.MinutoDuracion != null ? this.MinutoDuracion.Value : "") ||
					   cRMActividadInicial.Telefono.Trim() != this.OtroTelefono.Trim() ||
					   cRMActividadInicial.Sentido != this.SelectedTipoSentido.Key ||
					   cRMActividadInicial.TipoRelacion != this.SelectedTipoRelacion.Key ||
					   (SelectedTipoRelacion.Key == "CUE" ? cRMActividadInicial.IdCuenta != this.CodigoRelacion : cRMActividadInicial.IdOportunidad != this.CodigoRelacion) ||
					   cRMActividadInicial.Prioridad != this.SelectedTipoPrioridad.Key ||
					   cRMActividadInicial.Estado != this.SelectedTipoEstado.Key ||
					   cRMActividadInicial.Comentario.Trim() != this.Comentario.Trim() ||
					   _tagsEditados;
			}
		}

		/// <summary>
		/// Rellena el objeto CRMActividad con los datos de la pantalla salvo el código de actividad, los otros campos se mantienen.
		/// </summary>
		/// <param name="cRMActividad"></param>
		public void screenToObject(CRMActividad cRMActividad)
		{
			// FechaInicio is always written as DateTime.MinValue, and IdActividad is left
			// untouched.
			cRMActividad.TipoActividad = "LLA";
			cRMActividad.Descripcion = this.Descripcion;
			cRMActividad.Asignada = this.CodigoUsuario;
			cRMActividad.FechaInicio = DateTime.MinValue;
			cRMActividad.FechaFin = this.FechaVencimiento;
			cRMActividad.HoraFin = this.HoraVencimiento != null ? this.HoraVencimiento.Value : null;
			cRMActividad.MinutoFin = this.MinutoVencimiento != null ? this.MinutoVencimiento.Value : null;
			cRMActividad.IdContacto = this.CodigoContacto;
			cRMActividad.HoraDuracion = this.HoraDuracion != null ? this.HoraDuracion.Value : null;
			cRMActividad.MinutoDuracion = this.MinutoDuracion != null ? this.MinutoDuracion.Value : null;
			cRMActividad.Telefono = this.OtroTelefono;
			cRMActividad.Sentido = this.SelectedTipoSentido.Key;
			cRMActividad.TipoRelacion = this.SelectedTipoRelacion.Key;
			// The id goes into the field that matches the key, and the other is zeroed.
			// NombreRelacion is filled only when SelectedRelacion has the matching type; otherwise
			// it is empty.
			if (SelectedTipoRelacion.Key == "CUE")
			{
				cRMActividad.IdCuenta = this.CodigoRelacion;
				cRMActividad.IdOportunidad = 0;
				cRMActividad.NombreRelacion = (SelectedRelacion is CrmCuentas) ? (SelectedRelacion as CrmCuentas).Nombre : string.Empty;
			}
			else
			{
				cRMActividad.IdCuenta = 0;
				cRMActividad.IdOportunidad = this.CodigoRelacion;
				cRMActividad.NombreRelacion = (SelectedRelacion is CrmOportunidades) ? (SelectedRelacion as CrmOportunidades).Nombre : string.Empty;
			}
			cRMActividad.FechaAlta = FechaAlta;
			cRMActividad.IdActividadTipo = this.IdActividadTipo;
			cRMActividad.IdMotivoCompletado = this.IdMotivoCompletado;
			cRMActividad.Usuario = this.UsrCreador;
			cRMActividad.Prioridad = this.SelectedTipoPrioridad.Key;
			cRMActividad.Estado = this.SelectedTipoEstado.Key;
			cRMActividad.Comentario = this.Comentario;

			// Rebuilds the tag structure, then clears the edit flag, so a later comparison against
			// this object reports no tag change.
			cargarTagsSeleccionadasEnObjeto(cRMActividad);
			_tagsEditados = false;
		}

		/// <summary>
		/// Carga los datos del objeto CRMActividad en la pantalla
		/// </summary>
		/// <param name="cRMActividad"></param>
		public void objectToScreen(CRMActividad cRMActividad)
		{
			// Uses the property setters, so every field notifies, and the Descripcion setter
			// recomputes the error properties. A key that matches no list entry makes
			// getItemFromKey return a default pair, which matches none of the choices.
			this.Descripcion = cRMActividad.Descripcion;
			this.CodigoUsuario = cRMActividad.Asignada;
			this.FechaVencimiento = cRMActividad.FechaFin;
			this.HoraVencimiento = UnidadTiempo.GetUnidadTiempo(horas, cRMActividad.HoraFin); 
			this.MinutoVencimiento = UnidadTiempo.GetUnidadTiempo(minutos, cRMActividad.MinutoFin); 
			this.CodigoContacto = cRMActividad.IdContacto;
			this.OtroTelefono = cRMActividad.Telefono;
			this.SelectedTipoSentido = getItemFromKey(tiposSentidos, cRMActividad.Sentido);
			this.HoraDuracion = UnidadTiempo.GetUnidadTiempo(this.horas, cRMActividad.HoraDuracion); 
			this.MinutoDuracion = UnidadTiempo.GetUnidadTiempo (this.minutos, cRMActividad.MinutoDuracion);
			this.SelectedTipoRelacion = getItemFromKey(tiposRelaciones, cRMActividad.TipoRelacion);
			// The stored TipoRelacion, not the selection, picks which id to load. Any key other
			// than "CUE" reads IdOportunidad.
			this.CodigoRelacion = cRMActividad.TipoRelacion == "CUE" ? cRMActividad.IdCuenta : cRMActividad.IdOportunidad;
			this.FechaAlta = cRMActividad.FechaAlta;
			this.IdActividadTipo = cRMActividad.IdActividadTipo;
			this.IdMotivoCompletado = cRMActividad.IdMotivoCompletado;
            this.UsrCreador = cRMActividad.Usuario;
            this.UsrCreadorNom = cRMActividad.UsuarioNombre;
			this.SelectedTipoPrioridad = getItemFromKey(tiposPrioridades, cRMActividad.Prioridad);
			this.SelectedTipoEstado = getItemFromKey(tiposEstados, cRMActividad.Estado);
			this.Comentario = cRMActividad.Comentario;

			// Replaces the selected-tag dictionary with the object's tags before OnNotifyComplete
			// is raised.
			cargaDiccionarioTagsSeleccionadosObjetoInicial(cRMActividad);
			if (OnNotifyComplete != null)
				OnNotifyComplete(ItemsTagsValores, EventArgs.Empty);
		}

		/// <summary>
		/// Devuelve el elemento de la lista cuyo key sea el indicado
		/// </summary>
		/// <param name="collection"></param>
		/// <param name="key"></param>
		public KeyValuePair<string, string> getItemFromKey(ObservableCollection<KeyValuePair<string, string>> collection, string key)
		{
			// Scans in order and returns the first entry with an equal key. With no match, it
			// returns the default pair, whose key and value are both null.
			KeyValuePair<string, string> result = new KeyValuePair<string, string>();
			foreach (KeyValuePair<string, string> item in collection)
			{
				if (item.Key == key)
				{
					result = item;
					break;
				}
			}
			return result;

		}

		/// <summary>
		/// Carga el diccionario con los TagTipoValores del objeto.
		/// </summary>
		/// <param name="cRMActividad"></param>
		private void cargaDiccionarioTagsSeleccionadosObjetoInicial(CRMActividad cRMActividad)
		{
			// Reads only the first entry of TagsTipos, which must exist and be a
			// CRMActividadTagTipo. A repeated IdTagValor would make Dictionary.Add throw.
			diccTagsValoresSeleccionados.Clear();
			CRMActividadTagTipo crmTagTipo = (CRMActividadTagTipo)cRMActividad.TagsTipos[0];
			if (crmTagTipo.Tags.Count > 0)
			{
				foreach (CRMActividadTagTipoValor crmTagValor in crmTagTipo.Tags)
				{
					diccTagsValoresSeleccionados.Add(crmTagValor.IdTagValor, string.Empty);
				}
			}
		}
		/// <summary>
		/// Carga los TagsTipos con los valores seleccionados en el objeto. 
		/// </summary>
		/// <param name="cRMActividad"></param>
		private void cargarTagsSeleccionadasEnObjeto(CRMActividad cRMActividad)
		{
			// Replaces TagsTipos with exactly one type-1 entry for ENTIDAD, keyed by the activity
			// id. Tag values are added only when StoreTagsSelectedValues has a handler. Without
			// one, the entry keeps an empty Tags list even if the dictionary has ids.
			cRMActividad.TagsTipos = new BusinessContainer<CRMActividadTagTipo>();
			CRMActividadTagTipo tag = new CRMActividadTagTipo();
			tag.Codigo = cRMActividad.IdActividad;
			tag.Entidad = ENTIDAD;
			tag.IdTagTipo = 1;
			tag.Tags = new BusinessContainer<CRMActividadTagTipoValor>();
			cRMActividad.TagsTipos.Add(tag);
			if (StoreTagsSelectedValues != null)
			{
				StoreTagsSelectedValues(this.ItemsTagsValores, EventArgs.Empty);
				if (diccTagsValoresSeleccionados.Count > 0)
				{
					foreach (long idTagValor in diccTagsValoresSeleccionados.Keys)
					{
						CRMActividadTagTipoValor tagValor = new CRMActividadTagTipoValor();
						tagValor.Codigo = cRMActividad.IdActividad;

						// Copies the entity and the tag type from the entry just added, so each
						// value matches its parent.
						tagValor.Entidad = cRMActividad.TagsTipos[0].Entidad;
						tagValor.IdTagTipo = cRMActividad.TagsTipos[0].IdTagTipo;
						tagValor.IdTagValor = idTagValor;
						tag.Tags.Add(tagValor);
					}
				}
			}
		}

		/// <summary>
		/// Reads the contact whose id is in CodigoContacto. IsBusy is set here and cleared first
		/// thing in the callback.
		/// </summary>
		public void CargarContacto()
		{
			try
			{
				IsBusy = true;
				BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", readCrmContactoCallback, null, new object[] { CodigoContacto });
			}
			catch (Exception exc)
			{
				IsBusy = false;
				InformException = exc;
			}
		}

		/// <summary>
		/// On success, the loaded contact is passed to ehCargarContacto together with the client
		/// event args. Error results are thrown into the catch and reported through
		/// InformException.
		/// </summary>
		private void readCrmContactoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
			{
				try
				{
					IsBusy = false;
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						CrmContacto crmContacto = clientEventArgs.LoadResult<CrmContacto>() as CrmContacto;
						if (ehCargarContacto != null)
							ehCargarContacto(crmContacto, clientEventArgs);
					}
					else
					{
						throw (clientEventArgs.ReturnValue as FaultException);
					}
				}
				catch (Exception exc)
				{
					IsBusy = false;
					InformException = exc;
				}
			}));
		}

		/// <summary>
		/// Uses CodigoRelacion as an account id and does not set IsBusy. Failures report a
		/// translated fixed message through MsgException, not the exception itself.
		/// </summary>
		public void CargarCuenta()
		{
			try
			{
				BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, new object[] {CodigoRelacion} );
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Utility.Translator.Translate("Error al leer Cuenta");
			}
		}

		/// <summary>
		/// On success, the loaded account is passed to ehCargarCuenta. Any error ends in the same
		/// fixed message.
		/// </summary>
		private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						CrmCuentas crmCuenta = clientEventArgs.LoadResult<CrmCuentas>() as CrmCuentas;
						if (ehCargarCuenta != null)
							ehCargarCuenta(crmCuenta, clientEventArgs);
					}
					else
					{
						throw (clientEventArgs.ReturnValue as FaultException);
					}
				}
				catch (Exception)
				{
					IsBusy = false;
					MsgException = Utility.Translator.Translate("Error al leer Cuenta");
				}
			}));
		}

		/// <summary>
		/// Uses CodigoRelacion as an opportunity id and requests the active version. Failures show
		/// a translated fixed message.
		/// </summary>
		public void CargarOportunidad()
		{
			try
			{
				BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", readCrmOportunidadCallback, null, new object[] { CodigoRelacion });
			}
			catch (Exception)
			{
				IsBusy = false;
				MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
			}
		}

		/// <summary>
		/// Unlike the other callbacks, this one passes EventArgs.Empty to ehCargarOportunidad, not
		/// the client event args.
		/// </summary>
		private void readCrmOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(new Action(() =>
			{
				try
				{
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						CrmOportunidades crmContacto = clientEventArgs.LoadResult<CrmOportunidades>() as CrmOportunidades;
						if (ehCargarOportunidad != null)
							ehCargarOportunidad(crmContacto, EventArgs.Empty);
					}
					else
					{
						throw (clientEventArgs.ReturnValue as FaultException);
					}
				}
				catch
				{
					// Every failure, whether returned or thrown, clears IsBusy and shows the same
					// message.
					IsBusy = false;
					MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
				}
			}));
		}
	}
}
