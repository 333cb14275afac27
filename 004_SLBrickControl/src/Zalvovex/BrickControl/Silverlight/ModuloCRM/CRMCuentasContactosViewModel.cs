/*
 * Backs the contacts grid of an account. initGridContactos sets up the shared GridManager's
 * options and columns and starts it. LoadGridContactos then binds the account's Contactos
 * collection and keeps the account in objCrmCuenta. setValoresContacto copies a chosen contact,
 * plus that account's Codigo, into the selected row. IsValidaContactoPrincipal and actualizarGrid
 * check and set which row is principal. CargarContacto fetches the selected row's contact from the
 * service and passes it to ehCargarContacto subscribers on the UI thread.
 */
using System;
using System.Windows;
using Infragistics.Controls.Grids;
using Microsoft.Win32;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Globales;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
	public class CRMCuentasContactosViewModel : ViewModelBase {
		/// <summary>
		/// Column keys; each matches a CrmCuentasContactos property name that this class reads or
		/// sets on the grid rows.
		/// </summary>
		public const string CONTACTO = "IdContacto";
		private const string CONTACTO_CARGO = "Cargo";
		private const string CONTACTO_TELEFONO = "Telefono";
		private const string CONTACTO_EMAIL = "Mail";
		private const string CONTACTO_TELEFONOMOVIL = "TelMovil";
		private const string CONTACTO_DPTO = "Departamento";
		private const string CONTACTO_IDIOMA="Idioma";
		public const string CONTACTO_PPAL = "PrincipalContacto";


		/// <summary>
		/// Raised by readCrmContactoCallback after a successful read, with the loaded CrmContacto
		/// as sender and the service event args as the second argument.
		/// </summary>
		public EventHandler ehCargarContacto;
		/// <summary>
		/// Must be assigned through GrdMgr before any method runs, since every grid method here
		/// dereferences it.
		/// </summary>
		private Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManager;
		#region Properties
		public GridManager GrdMgr {
			get { return gridManager; }
			set { gridManager = value; }
		}
		/// <summary>
		/// Read from the grid on each access, so it follows the current row selection.
		/// </summary>
		public BusinessObject SelectedObject {
			get {
				return GrdMgr.GetSelectedObject();
			}
		}
		private Uri imageUri;
		public Uri ImageUri {
			get { return imageUri; }
			set {
				imageUri = value;
				OnPropertyChanged("ImageUri");
			}
		}

		private string header;
		public string Header {
			get { return header; }
			set { header = value; OnPropertyChanged("Header"); }
		}

		#endregion
		/// <summary>
		/// Replaced by LoadGridContactos and can become null there; setValoresContacto reads its
		/// Codigo as the row's IdCuenta.
		/// </summary>
		public CrmCuentas objCrmCuenta;
		#region Constructor

		public CRMCuentasContactosViewModel()
		{
            objCrmCuenta = new CrmCuentas();
            Header = Translator.Translate("Contactos");
			ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
		}

		public void initGridContactos() {
			//Limpieza de Columnas
			GrdMgr.ClearColumns();
			GrdMgr.Autosave = false;
			GrdMgr.AllowRecordFilter = true;
			GrdMgr.AllowSumary = true;
			GrdMgr.AllowSorting = true;
			GrdMgr.AllowGroupBy = true;
			GrdMgr.AllowDelete = true;
			GrdMgr.UseAddRowFeature = true;

			GrdMgr.addTextSearchColumn(CONTACTO, string.Empty, string.Empty, Translator.Translate("Contacto"), "CrmContacto", 
				true, false, 125, null);
			GrdMgr.addColumn(CONTACTO_TELEFONO, string.Empty, string.Empty, Translator.Translate("Teléfono Fijo"), false, true, 15, 120);
			GrdMgr.addColumn(CONTACTO_TELEFONOMOVIL, string.Empty, string.Empty, Translator.Translate("Teléfono Movil"), false, true, 15, 120);
			GrdMgr.addHyperLinkColumn(CONTACTO_EMAIL, string.Empty, string.Empty, Translator.Translate(CONTACTO_EMAIL), CONTACTO_EMAIL, false, true, 50, 120,true);
			GrdMgr.addColumn(CONTACTO_DPTO, string.Empty, string.Empty, Translator.Translate(CONTACTO_DPTO), false, true, 15, 120);
			GrdMgr.addColumn(CONTACTO_CARGO, string.Empty, string.Empty, Translator.Translate(CONTACTO_CARGO), false, true, 20, 120);
			GrdMgr.addColumn(CONTACTO_IDIOMA, string.Empty, string.Empty, Translator.Translate(CONTACTO_IDIOMA), false, true, 20, 120);
			GrdMgr.addCheckColumn(CONTACTO_PPAL, string.Empty, string.Empty, Translator.Translate("Principal"), false, 120);

			GrdMgr.Start();

		}

		public void LoadGridContactos(CrmCuentas cuenta) {
			try
			{
				objCrmCuenta = cuenta;
				// A null account or a null Contactos list still gets an empty typed container, so
				// the grid shows no rows instead of keeping the previous account's contacts.
				if (objCrmCuenta != null && objCrmCuenta.Contactos != null)
				{
					GrdMgr.SetSource(typeof(CrmCuentasContactos), objCrmCuenta.Contactos);
				}
				else
				{
                    GrdMgr.SetSource(typeof(CrmCuentasContactos), new BusinessContainer<CrmCuentasContactos>());
				}
				GrdMgr.Refresh();
			}
			catch (Exception ex) {
				IsBusy = false;
				MsgException = Translator.Translate("Error al cargar contactos de la cuenta");
			}
		}

		/// <summary>
		/// Does exactly what LoadGridContactos does with the same account.
		/// </summary>
		public void ResetGridContactos(CrmCuentas cuenta) {
			LoadGridContactos(cuenta);
		}

		public bool HasDataError() {
            return GrdMgr.HasDataError;
		}

		public bool HasDataChanged() {
			return GrdMgr.HasDataChanged;
		}

		protected override void OnDispose() {
			base.OnDispose();
		}

		/// <summary>
		/// Expects a selected row of type CrmCuentasContactos, a non-null contacto and a loaded
		/// objCrmCuenta. The row is edited in place, and Idioma takes the contact's NombreIdioma
		/// display text.
		/// </summary>
		public void setValoresContacto(CrmContacto contacto) {

			CrmCuentasContactos cuentaContacto = GrdMgr.GetSelectedObject() as CrmCuentasContactos;
			cuentaContacto.IdCuenta = objCrmCuenta.Codigo;
			cuentaContacto.IdContacto = contacto.Codigo;
			cuentaContacto.NombreCompuesto = contacto.NombreCompuesto;
			cuentaContacto.Telefono = contacto.Telefono;
            cuentaContacto.TelMovil = contacto.TelMovil;
			cuentaContacto.Mail = contacto.Mail;
            cuentaContacto.Departamento = contacto.Departamento;
            cuentaContacto.Idioma = contacto.NombreIdioma;
            cuentaContacto.Cargo = contacto.Cargo;
		}

		/// <summary>
		/// Counts principal rows but skips those marked Deleted or New. Two saved rows flagged
		/// principal give 2 and return false. One saved and one newly added both flagged give 1 and
		/// return true.
		/// </summary>
		public bool IsValidaContactoPrincipal() {
			int principal = 0;
			foreach (BusinessObject bo in GrdMgr.DataSource)
			{
				CrmCuentasContactos rlabCliente = (CrmCuentasContactos)bo;
                if (rlabCliente.PersistenceState != PersistenceStateEnum.Deleted && rlabCliente.PersistenceState != PersistenceStateEnum.New
                       && rlabCliente.PrincipalContacto)
				{
					principal++;
				}
			}

			return (principal < 2);
		}

		/// <summary>
		/// Makes only rows whose IdContacto equals codigo principal and clears the flag on all
		/// others. With rows 3 and 7 and codigo 7, row 7 becomes principal and row 3 does not; a
		/// codigo matching no row clears every flag.
		/// </summary>
		public void actualizarGrid(Int64 codigo)
		{
			foreach (Row row in GrdMgr.Grid.Rows)
			{
				CrmCuentasContactos cuentaContacto = row.Data as CrmCuentasContactos;
				if (cuentaContacto.IdContacto != codigo)
				{
					cuentaContacto.PrincipalContacto = false;
				}
				else
				{
					cuentaContacto.PrincipalContacto = true;
				}

			}
		}


		#region WCFCalls

		public void CargarContacto()
		{
			try
			{
				IsBusy = true;

				// Sends the selected row's IdContacto and returns at once; IsBusy stays true until
				// readCrmContactoCallback clears it.
				BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", new EventHandler
					<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readCrmContactoCallback), null,
					(GrdMgr.GetSelectedObject() as CrmCuentasContactos).IdContacto);
			}
			catch (Exception ex)
			{
				IsBusy = false;
				InformException = ex;
			}
		}

		void readCrmContactoCallback(object sender,
			ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			// The service callback may arrive off the UI thread, so all property changes and the
			// event are marshalled through UiThread.
			UiThread.BeginInvoke(() =>
			{
				try
				{
					IsBusy = false;
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						CrmContacto contacto = clientEventArgs.LoadResult<CrmContacto>();

						if (ehCargarContacto != null)
						{
							ehCargarContacto(contacto, clientEventArgs);
						}
					}
					else
					{
						// Error results are rethrown so the catch below reports them through
						// InformException.
						throw clientEventArgs.ReturnValue as FaultException;
					}
				}
				catch (Exception ex)
				{
					IsBusy = false;
					InformException = ex;
				}
			});
		}


		#endregion
		#endregion
	}
}
