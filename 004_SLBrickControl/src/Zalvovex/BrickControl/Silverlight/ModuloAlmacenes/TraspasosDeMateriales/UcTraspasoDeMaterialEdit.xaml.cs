using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;


namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
	/// <summary>
	/// Edición de los traspasos de materiales
	/// </summary>
	public partial class UcTraspasoDeMaterialEdit : UserControl, IUserControlManager
	{
		/// <summary>
		/// ViewModel como recurso
		/// </summary>
		private TraspasoDeMaterialEditViewModel vm;

		/// <summary>
		/// Control de usuario con la cabecera del traspaso de materiales.
		/// </summary>
		private UcTraspasoDeMaterialEditCab ucTraspasoDeMaterialEditCab;

		/// <summary>
		/// Control de usuario con los traspasos de materiales recientes.
		/// </summary>
		private UcTraspasoDeMaterialEditLin ucTraspasoDeMaterialEditLin;

		/// <summary>
		/// Control de usuario que contiene los tabs que pueden cambiar con la edicion del traspaso de materiales.
		/// </summary>
		private UcTabTransitionControl ucTabTransitionControl;

		/// <summary>
		/// Indica si el control ya se ha cargado.
		/// </summary>
		private bool loaded = false;

		/// <summary>
		/// Estado de la edicion
		/// </summary>
		private enum EditState { Normal, Closing, Restarting, Refreshing, SaveAndNew, SaveAndEditLin };

		/// <summary>
		/// Estado de la edición
		/// </summary>
		private EditState editState;

		/// <summary>
		/// evento de guardar
		/// </summary>
		public event EventHandler<EventArgs> OnSaved;
		/// <summary>
		/// evento de crear
		/// </summary>
		public event EventHandler<RoutedEventArgs> OnCreateNew;
		/// <summary>
		/// evento de borrar
		/// </summary>
		public event EventHandler<EventArgs> OnDeleted;
		/// <summary>
		/// Evento de cerrar
		/// </summary>
		public event EventHandler<RoutedEventArgs> OnClosed;

        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string TITLE_ERROR = Utility.Translator.Translate("Error");

        #region Mesages
        private string MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");
        private string MESSAGE_DELETE = Utility.Translator.Translate("¿Desea eliminar la información del traspaso?");

        #endregion Mesages

		/// <summary>
		/// Constructor de la clase UcTraspasoDeMaterialEdit
		/// </summary>
		public UcTraspasoDeMaterialEdit()
		{
			InitializeComponent();

			vm = (TraspasoDeMaterialEditViewModel)Resources["ViewModel"];
			vm.init(this.Dispatcher, ScreenId);
			vm.OnSaved += ViewModel_OnSaved;
			vm.OnReaded += ViewModel_OnReaded;
			vm.OnReadedRecientes += ViewModel_OnReadedRecientes;
			vm.OnDeleted += ViewModel_OnDeleted;
			vm.OnInvalidTransfer += ViewModel_OnInvalidTransfer;

			ucTraspasoDeMaterialEditCab = new UcTraspasoDeMaterialEditCab();
			ucTraspasoDeMaterialEditCab.regionalizar();
			ucTraspasoDeMaterialEditLin = new UcTraspasoDeMaterialEditLin();
			ucTraspasoDeMaterialEditLin.OnEditSelected += ucTraspasoDeMaterialEditLin_OnEditSelected;
			ucTraspasoDeMaterialEditLin.regionalizar();

			initTabTransitionControl();
			ucTraspasoDeMaterialEditCab.OnRefreshPrice += ViewModel_OnRefreshPrice;
			ucTraspasoDeMaterialEditCab.apagarBotonRecalcularPrecio();
			editState = EditState.Normal;
		}

		#region Eventos

		/// <summary>
		/// Evento de invalid transfer
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void ViewModel_OnInvalidTransfer(object sender, EventArgs e)
		{
			BusinessResult result = sender as BusinessResult;
			string message = String.Empty;
			if (result != null)
			{
				// Almacen solo de salida
				if (result.Other is String)
				{
					string[] monedas = (result.Other as String).Split(';');
					if (monedas.Length == 2)
					{
						ucTraspasoDeMaterialEditCab.setMonedasTraspaso(monedas[0], monedas[1]);
					}
				}

				// Mensaje de error
				message = result.getMessageErrors();
			}
			else
			{
				message = Translator.Translate("Error en el Traspaso de Materiales");
			}

			// Mensaje de error al propietario
			new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), message, InformMessageType.INFORM_MESSAGE, InformMessageButton.Ok).Show();
		}

		/// <summary>
		/// Inicializa el tabcontrol
		/// </summary>
		public void initTabTransitionControl()
		{
			try
			{
				ucTabTransitionControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo, ScreenManager.Instance.AnimacionEdicionTabsTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

				//
				// DATOS GENERALES
				//
				Grid datosGenerales = new Grid();
				RowDefinition row0 = new RowDefinition();
				RowDefinition row1 = new RowDefinition();
				RowDefinition row2 = new RowDefinition();
				row0.Height = new GridLength(1, GridUnitType.Auto);
				row1.Height = new GridLength(1, GridUnitType.Auto);
				row1.MinHeight = 5;
				row2.Height = new GridLength(1, GridUnitType.Star);
				datosGenerales.RowDefinitions.Add(row0);
				datosGenerales.RowDefinitions.Add(row1);
				datosGenerales.RowDefinitions.Add(row2);

				Grid grid = new Grid();
				RowDefinition gridRow0 = new RowDefinition();
				RowDefinition gridRow1 = new RowDefinition();
				gridRow0.Height = new GridLength(1, GridUnitType.Auto);
				gridRow1.Height = new GridLength(1, GridUnitType.Auto);
				grid.RowDefinitions.Add(gridRow0);
				grid.RowDefinitions.Add(gridRow1);
				ZalvovexButton saveAndNew = new ZalvovexButton();
				saveAndNew.Name = "buttonSaveAndCreate";
				saveAndNew.Content = Translator.Translate("Guardar y crear nuevo");
				saveAndNew.HorizontalAlignment = HorizontalAlignment.Left;
				saveAndNew.VerticalAlignment = VerticalAlignment.Top;
				saveAndNew.Height = 24;
				saveAndNew.Width = 200;
				saveAndNew.Margin = new Thickness(0, 5, 0, 0);
				saveAndNew.Click += buttonSaveAndNew_Click;
				Grid.SetRow(ucTraspasoDeMaterialEditCab, 0);
				Grid.SetRow(saveAndNew, 1);
				grid.Children.Add(ucTraspasoDeMaterialEditCab);
				grid.Children.Add(saveAndNew);

				ScrollViewer cabezal = new ScrollViewer();
				cabezal.Name = "Cabezal";
				cabezal.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
				cabezal.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
				cabezal.Content = grid;

				GridSplitter gridSplitter = new GridSplitter();
				gridSplitter.Name = "GridSplitter";
				gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;

				TabControl tabControlDetalles = new TabControl();
				tabControlDetalles.Name = "tabControlDetalles";
				TabItem Lineas = new TabItem();
				Lineas.Name = "Lineas";
				Lineas.Header = Translator.Translate("Recientes");
				Lineas.Content = ucTraspasoDeMaterialEditLin;
				tabControlDetalles.Items.Add(Lineas);

				Grid.SetRow(cabezal, 0);
				Grid.SetRow(gridSplitter, 1);
				Grid.SetRow(tabControlDetalles, 2);
				datosGenerales.Children.Add(cabezal);
				datosGenerales.Children.Add(gridSplitter);
				datosGenerales.Children.Add(tabControlDetalles);

				// añadimos al tabcontrol
				ucTabTransitionControl.addTab(Translator.Translate("Datos Generales"), "datosGenerales.png", datosGenerales);

				//
				// FIN DATOS GENERALES
				//

				//
				// CONTROL PRINCIPAL
				//
				Contenido.Children.Add(ucTabTransitionControl);
				//
				// FIN CONTROL PRINCIPAL
				//
			}
			catch (Exception ex)
			{
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR_MESSAGE, InformMessageButton.Ok).Show();
			}
		}

		#endregion Eventos

		#region Eventos de resources

		/// <summary>
		/// Evento de carga del usuario control
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (loaded)
				{
					return;
				}
				
				loaded = true;
				regionalizar();
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		#endregion Eventos de resources

		#region Eventos botones barra cabecera

		/// <summary>
		/// Evento de click en el botón grabar
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			try
			{ 
				if (isValidTraspasoDeMaterial() && existenCambiosPorConfirmar())
				{
					guardarTraspasoDeMaterial(EditState.Normal);
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de click en el botón grabar and new
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void buttonSaveAndNew_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (isValidTraspasoDeMaterial())
				{
					if (existenCambiosPorConfirmar())
					{
						guardarTraspasoDeMaterial(EditState.SaveAndNew);
					}
					else
					{
						habilitarEdicion(true);
						ucTraspasoDeMaterialEditCab.newTraspasoDeMaterial();
					}
				}
				ucTraspasoDeMaterialEditCab.apagarBotonRecalcularPrecio();
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Función para guardar el traspaso de materiales.
		/// </summary>
		/// <param name="editState">Estado de la edición</param>
		private void guardarTraspasoDeMaterial(EditState editState)
		{
			this.editState = editState;

			vm.guardarTraspasoDeMaterial(ucTraspasoDeMaterialEditCab.screenToObject(vm.TraspasoDeMaterialIni, vm.IsNuevoTraspaso));
		}

		/// <summary>
		/// Evento de guardado en el viewmodel
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void ViewModel_OnSaved(object sender, EventArgs e)
		{
			try
			{
				TraspasoDeMaterial albaranCompra = sender as TraspasoDeMaterial;

				if (editState != EditState.Restarting && editState != EditState.SaveAndNew && editState != EditState.SaveAndEditLin)
				{
					vm.IsBusy = false;
					vm.Descripcion = Translator.Translate("Número") + " " + albaranCompra.IdTraspaso;

					ucTraspasoDeMaterialEditCab.valorizacionToScreen(albaranCompra);
					ucTraspasoDeMaterialEditCab.encenderBotonRecalcularPrecio();
				}
				if (OnSaved != null)
				{
					OnSaved(albaranCompra, null);
				}

				switch (editState)
				{
					case (EditState.Normal):
					case (EditState.Refreshing):
						ucTraspasoDeMaterialEditLin.IsBusy = true;
						vm.loadTraspasosRecientes();
						break;
					case (EditState.Closing):
						closeTraspasoDeMaterialEdit();
						break;
					case (EditState.Restarting):
					case (EditState.SaveAndNew):
						habilitarEdicion(true);
						ucTraspasoDeMaterialEditCab.newTraspasoDeMaterial();
						break;
					case (EditState.SaveAndEditLin):
						editTraspasoDeMaterialReciente(ucTraspasoDeMaterialEditLin.Selected);
						break;
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de preguntar si el traspaso ha cambiado y se va a perder
		/// </summary>
		/// <returns>Boolean si el usuario ha cambiado el traspaso</returns>
		public bool existenCambiosPorConfirmar()
		{
			if (vm.TraspasoDeMaterialIni == null)
			{
				return false;
			}
			return ucTraspasoDeMaterialEditCab.existenCambiosPorConfirmar(vm.TraspasoDeMaterialIni, vm.IsNuevoTraspaso);
		}

		/// <summary>
		/// Evento de comprobación de que el tab es un traspaso de materiales válido
		/// </summary>
		/// <returns>Boolean si el tab es válido</returns>
		private bool isValidTraspasoDeMaterial()
		{
			ucTabTransitionControl.ClearTabErrors();
			bool correct = true;

			if (!ucTraspasoDeMaterialEditCab.isValidTraspasoDeMaterial())
			{
				ucTabTransitionControl.mostrarTab(0);
				ucTabTransitionControl.SetTabError(0);
				correct = false;
			}

			return correct;
		}

		/// <summary>
		/// Evento de click en el botón de refrescar
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void buttonRefresh_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ucTraspasoDeMaterialEditLin.IsBusy = true;
				vm.loadTraspasosRecientes();

				if (!vm.IsNuevoTraspaso)
				{
					// Si el traspaso no ha cambiado editamos directamente
					if (!existenCambiosPorConfirmar())
					{
						editTraspasoDeMaterial(vm.TraspasoDeMaterialIni);
					}
					// Si el traspaso está correcto y ha cambiado ofrecemos las opciones de confirmar los cambios y volver a editar
					else if (isValidTraspasoDeMaterial())
					{
						ChWinZalvovexMessageBox confirmRestartEdit = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, InformMessageType.CONFIRM_MESSAGE, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.SECONDARY, false);
						confirmRestartEdit.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedRefrescar;
						confirmRestartEdit.Show();
					}
					// Si el traspaso no es correcto y ha cambiado editamos el original
					else
					{
						editTraspasoDeMaterial(vm.TraspasoDeMaterialIni);
					}
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de cerrado del messagebox de restart edit
		/// </summary>
		/// <param name="result">Resultado de la seleccion</param>
		private void OnMessageBoxClosedRefrescar(MessageBoxResult result)
		{
			try
			{
				switch (result)
				{
					case (MessageBoxResult.Yes):
						guardarTraspasoDeMaterial(EditState.Refreshing);
						break;
					case (MessageBoxResult.No):
						editTraspasoDeMaterial(vm.TraspasoDeMaterialIni);
						break;
					case (MessageBoxResult.Cancel):
						Focus();
						break;
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de click en el botón de nuevo
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void buttonNuevo_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Si el traspaso no ha cambiado
				if (!existenCambiosPorConfirmar())
				{
                    if (!vm.IsNuevoTraspaso)
                    {
                        habilitarEdicion(true);
                        ucTraspasoDeMaterialEditCab.newTraspasoDeMaterial();
                    }
                    else
                    {
                        restartTraspasoDeMaterialEdit();
                    }
					ucTraspasoDeMaterialEditCab.apagarBotonRecalcularPrecio();
				}
				// Si el traspaso ha cambiado ofrecemos las opciones de confirmar los cambios y crear uno nuevo
				else
				{
					ChWinZalvovexMessageBox confirmRestartEdit = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, InformMessageType.CONFIRM_MESSAGE, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.SECONDARY, false);
					confirmRestartEdit.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedNuevo;
					confirmRestartEdit.Show();
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de cerrado del messagebox de restart edit
		/// </summary>
		/// <param name="result">Resultado de la seleccion</param>
		private void OnMessageBoxClosedNuevo(MessageBoxResult result)
		{
			try
			{
				switch (result)
				{
					case (MessageBoxResult.Yes):
						// Guaramos y creamos uno nuevo
						if (isValidTraspasoDeMaterial())
						{
							guardarTraspasoDeMaterial(EditState.Restarting);
						}
						break;
					case (MessageBoxResult.No):
						// Volvemos a empezar
                        if (!vm.IsNuevoTraspaso)
                        {
                            habilitarEdicion(true);
                            ucTraspasoDeMaterialEditCab.newTraspasoDeMaterial();
                        }
                        else
                        {
                            restartTraspasoDeMaterialEdit();
                        }
						break;
					case (MessageBoxResult.Cancel):
						Focus();
						break;
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Creamos un nuevo traspaso de materiales
		/// </summary>
		private void restartTraspasoDeMaterialEdit()
		{
			if (OnCreateNew != null)
			{
				OnCreateNew(null, null);
			}
		}

		/// <summary>
		/// Evento de click en el botón de eliminar
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void buttonEliminar_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (vm.IsNuevoTraspaso && !existenCambiosPorConfirmar())
				{
					closeTraspasoDeMaterialEdit();
				}
				else
				{
					ChWinZalvovexMessageBox confirmDelete = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_DELETE, InformMessageType.CONFIRM_MESSAGE, InformMessageButton.OkCancel, ChWinZalvovexMessageBox.FocusButton.TERTIARY, false);
					confirmDelete.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedEliminar;
					confirmDelete.Show();
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de cerrado del messagebox de eliminación
		/// </summary>
		/// <param name="result">Resultado de la seleccion</param>
		private void OnMessageBoxClosedEliminar(MessageBoxResult result)
		{
			try
			{
				switch (result)
				{
					case (MessageBoxResult.Yes):
						// Eliminamos el traspaso de materiales
						if (vm.IsNuevoTraspaso)
						{
							closeTraspasoDeMaterialEdit();
						}
						else
						{
							vm.eliminarTraspasoDeMaterial();
						}
						break;
					case (MessageBoxResult.No):
						Focus();
						break;
				}
				Focus();
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de borrado del viewmodel
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void ViewModel_OnDeleted(object sender, EventArgs e)
		{
			try
			{
				if (OnDeleted != null)
				{
					OnDeleted(sender as TraspasoDeMaterial, null);
				}
				closeTraspasoDeMaterialEdit();
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de click en el botón volver
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void buttonListado_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Si no se ha editado ni creado
				if (!existenCambiosPorConfirmar())
				{
					closeTraspasoDeMaterialEdit();
				}
				// Ofrecemos las opciones para confirma de haberse modificado
				else
				{
					ChWinZalvovexMessageBox confirmRestartEdit = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, InformMessageType.CONFIRM_MESSAGE, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.SECONDARY, false);
					confirmRestartEdit.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedVolver;
					confirmRestartEdit.Show();
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de cerrado del messagebox de confirm edit
		/// </summary>
		/// <param name="result">Resultado de la seleccion</param>
		private void OnMessageBoxClosedVolver(MessageBoxResult result)
		{
			try
			{
				switch (result)
				{
					case (MessageBoxResult.Yes):
						// Guardamos el traspaso y cerramos
						if (isValidTraspasoDeMaterial())
						{
							guardarTraspasoDeMaterial(EditState.Closing);
						}
						break;
					case (MessageBoxResult.No):
						// Nos vamos
						closeTraspasoDeMaterialEdit();
						break;
					case (MessageBoxResult.Cancel):
						Focus();
						break;
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Cerramos la ventana de edición
		/// </summary>
		private void closeTraspasoDeMaterialEdit()
		{
			if (OnClosed != null)
			{
				OnClosed(this, null);
			}
		}

		#endregion Eventos de botones barra cabecera

		#region Métodos para recargar los datos de edición

		/// <summary>
		/// Evento de doble click en una fila del componente de transpasos recientes
		/// </summary>
		/// <param name="sender">Objeto sender</param>
		/// <param name="e">Argumentos</param>
		private void ucTraspasoDeMaterialEditLin_OnEditSelected(object sender, EventArgs e)
		{
			try
			{
				if (ucTraspasoDeMaterialEditLin.Selected != null)
				{
					// Si no se ha editado, editamos
					if (!existenCambiosPorConfirmar())
					{
						editTraspasoDeMaterialReciente(ucTraspasoDeMaterialEditLin.Selected);
					}
					// Si se ha editado confirmamos 
					else
					{
						ChWinZalvovexMessageBox confirmRestartEdit = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, InformMessageType.CONFIRM_MESSAGE, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.SECONDARY, false);
						confirmRestartEdit.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedEditSelected;
						confirmRestartEdit.Show();
					}
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de cerrado del messagebox de refresh edit
		/// </summary>
		/// <param name="result">Resultado de la seleccion</param>
		private void OnMessageBoxClosedEditSelected(MessageBoxResult result)
		{
			try
			{
				switch (result)
				{
					case (MessageBoxResult.Yes):
						// Guardamos y editamos el seleccionado
						if (isValidTraspasoDeMaterial())
						{
							guardarTraspasoDeMaterial(EditState.SaveAndEditLin);
						}
						break;
					case (MessageBoxResult.No):
						// Editamos el nuevo seleccionado
						editTraspasoDeMaterialReciente(ucTraspasoDeMaterialEditLin.Selected);
						break;
					case (MessageBoxResult.Cancel):
						Focus();
						break;
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de editar un traspaso de materiales de la lista de recientes
		/// </summary>
		/// <param name="traspasoDeMaterial">Traspaso de materiales a editar</param>
		private void editTraspasoDeMaterialReciente(TraspasoDeMaterial traspasoDeMaterial)
		{
			habilitarEdicion(false);
			editTraspasoDeMaterial(traspasoDeMaterial);
		}

		/// <summary>
		/// Habilita la edición para el visualizado o para un nuevo traspasoDeMaterial.
		/// </summary>
		/// <param name="isNuevoTraspaso">Si es un traspaso de materiales nuevo</param>
		public void habilitarEdicion(bool isNuevoTraspaso)
		{
			vm.IsNuevoTraspaso = isNuevoTraspaso;

			if (isNuevoTraspaso)
			{
				ucTabTransitionControl.ClearTabErrors();
				vm.Descripcion = vm.DESCRIPCION_VACIA;
				vm.TraspasoDeMaterialIni = new TraspasoDeMaterial();
			}

			ucTraspasoDeMaterialEditLin.IsBusy = true;
			vm.loadTraspasosRecientes();
		}

		/// <summary>
		/// Edita el traspaso de materiales.
		/// </summary>
		/// <param name="traspasoDeMaterial">TraspasoDeMaterial a editar</param>
		public void editTraspasoDeMaterial(TraspasoDeMaterial traspasoDeMaterial)
		{
			vm.editTraspasoDeMaterial(traspasoDeMaterial.IdTraspaso);
			ucTraspasoDeMaterialEditCab.encenderBotonRecalcularPrecio();
		}

		/// <summary>
		/// Edita el traspaso de material por su id.
		/// </summary>
		/// <param name="idTraspaso">Id del traspaso de material</param>
		public void editTraspasoDeMaterial(long idTraspaso)
		{
			vm.editTraspasoDeMaterial(idTraspaso);
			ucTraspasoDeMaterialEditCab.encenderBotonRecalcularPrecio();
		}
		
		/// <summary>
		/// Evento de lectura del viewmodel
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void ViewModel_OnReaded(object sender, EventArgs e)
		{
			try
			{
				TraspasoDeMaterial traspasoDeMaterialOk = sender as TraspasoDeMaterial;

				if (traspasoDeMaterialOk != null)
				{
					vm.Descripcion = Translator.Translate("Número") + " " + traspasoDeMaterialOk.IdTraspaso;

					ucTraspasoDeMaterialEditCab.objectToScreen(traspasoDeMaterialOk);
				}
			}
			catch (Exception ex)
			{
				vm.IsBusy = false;
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Evento de lectura del viewmodel de los traspasos recientes
		/// </summary>
		/// <param name="sender">Objeto remitente</param>
		/// <param name="e">Argumentos</param>
		private void ViewModel_OnReadedRecientes(object sender, EventArgs e)
		{
			ucTraspasoDeMaterialEditLin.IsBusy = false;

			BusinessContainer<TraspasoDeMaterial> traspasoDeMaterialContainer = sender as BusinessContainer<TraspasoDeMaterial>;

			if (traspasoDeMaterialContainer != null)
			{
				ucTraspasoDeMaterialEditLin.setTraspasoDeMaterialContainer(traspasoDeMaterialContainer);
			}
		}
		#endregion Métodos para recargar los datos de edición

		#region Métodos de IUserControlManager

		/// <summary>
		/// Implementación de la interfaz para la edicion externa
		/// </summary>
		public void edicionExterna(string screenId)
		{
			ScreenId = screenId;
			vm.ScreenId = screenId;
			//No se permite crear un nuevo con edición externa.
			buttonNuevo.IsEnabled = false;
            //No se permite borrar un nuevo con edición externa.
            buttonEliminar.IsEnabled = false;
            //No se permite salir de la edición.
            buttonListado.IsEnabled = false;

		}

		/// <summary>
		/// Implementación de la interfaz para borrar el control.
		/// </summary>
		/// <returns>True si todo ha ido correctamente, false en caso contrario</returns>
		public bool Dispose()
		{
			return true;
		}

		/// <summary>
		/// Implementación de la interfaz para obtener el nombre del control.
		/// </summary>
		/// <returns>El nombre del control</returns>
		public string getName()
		{
			return Name;
		}

		///<summary>
		/// Implementación de IUserControlManager.regionalizar
		///</summary>
		public void regionalizar()
		{
			if(loaded)
                Estilizar.recorrerControles(Content);
		}
		
		/// <summary>
		/// Implementación de la interfaz para definir el id de la edición externa.
		/// </summary>
		public string ScreenId { get; set; }

		private void ViewModel_OnRefreshPrice(object sender, EventArgs e)
		{
			guardarTraspasoDeMaterial(EditState.Normal);
		}
		#endregion Métodos de IUserControlManager
	}
}
