/*
 * Runs a certification screen built around a XamGrid of NodoMedicionCertificacion rows and a view
 * model taken from the control's resources. The first Loaded event looks up named controls inside
 * the dock's first document pane and wires grid, GridManager and view-model events before showing
 * the initial view. Opening a certification stores the chosen result in the view model and asks it
 * to verify the measurement. Edits to the certified quantity or percentage columns are compared
 * with values saved when editing began, and then passed to the view model, sometimes after a
 * Yes/No box. When the detail toggle sets vm.UseAuxPanes, moving to another row by click or arrow
 * key refills the long-description, certification, progress and project side panes.
 */
using System;
using System.ComponentModel;
using Infragistics.Controls.Grids;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using Infragistics.Controls.Interactions;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
	public partial class UcCertificacion : UserControl, IUserControlManager
	{
		/// <summary>
		/// Grid_CellClicked stores the index of the row it last handled here, so clicks on the same
		/// row don't refill the panes. Setting -1 makes the next click refresh the panes whatever
		/// the row; row 0's initialization and arrow-key moves both do this.
		/// </summary>
		private int oldIndex = -1;
		private CertificacionViewModel vm; // This object is the View Model
		/// <summary>
		/// regionalizar checks this flag. It becomes true just before regionalizar is called in the
		/// Loaded handler, so that call does its work.
		/// </summary>
		private bool loaded; // This flag is used to know if Load event has already done its work.
		/// <summary>
		/// Set to true when any of the adjustment dialogs reports completion, just before the view
		/// model refreshes.
		/// </summary>
		private bool ajuste;

		/// <summary>
		/// Toggle added as the navigator's fixed item. SetViewInicial finds it again at fixed
		/// position 0 to uncheck it.
		/// </summary>
		private ZalvovexToggleButtonTNav buttonDetalles;

		/// <summary>
		/// The node and value under edit are kept here between Grid_CellExitedEditMode and
		/// msgBoxSustituirLineasMedicion_OnClosedEvent. The confirmation box reports its answer
		/// through a later callback, not on return from Show.
		/// </summary>
		private NodoMedicionCertificacion nodoMedicion;
		private decimal nuevoValorIntroducidoLineaMedicion;
		/// <summary>
		/// The export window is kept so ucExportar_InitExportar can close it when an export format
		/// is chosen.
		/// </summary>
		private ZalvovexChildWindow windowExportar;

		public Infragistics.Controls.Grids.XamGrid Grid
		{
			get
			{
				return grid;
			}
		}

		/// <summary>
		/// Created once in the Loaded handler. It is handed to vm.crearDatosPantalla both then and
		/// after a deletion, so the same manager and its event subscriptions survive a delete.
		/// </summary>
		private GridManager GridMgr{ get; set; }

		/// <summary>
		/// The view model comes from the XAML resource "ViewModel", so XAML bindings and this
		/// code-behind share one instance.
		/// </summary>
		public UcCertificacion()
		{
			InitializeComponent();
			loaded = false;
			
			vm = (CertificacionViewModel)this.Resources["ViewModel"];
		}

		// When the screen appears ...
		private void PresupuestosDock_Loaded(object sender, RoutedEventArgs e)
		{
			// Any exception during setup goes to vm.InformException. Because loaded is already
			// true by then, a later Loaded event does not retry the setup.
			try
			{
				// Loaded can fire again when the control re-enters the visual tree. The guard
				// keeps the handlers below from being attached twice.
				if (!loaded)
				{
					loaded = true;

					// This has to run first, because every later line uses fields it fills
					// (Navegador, grid, zalvovexToolBar, panels).
					initMainReferences(sender as XamDockManager);

					buttonDetalles = new ZalvovexToggleButtonTNav();
					buttonDetalles.Width = 140;
					buttonDetalles.Content = Utility.Translator.Translate("Ver Detalle");
					buttonDetalles.Tag = "Detalle";
					buttonDetalles.IsThreeState = false;
					buttonDetalles.IsChecked = false;
					buttonDetalles.Checked += buttonDetalles_Checked;
					
					Navegador.addItemFijo(buttonDetalles);

					PresupuestosDock.HidePanes();

					// Localization
					regionalizar();

					// Tutorial
					if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
					{
						vm.TutorialAvailable = true;
						vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
					}
					else
					{
						vm.TutorialAvailable = false;
						vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
					}
					vm.init(Dispatcher, "B050106");

					// The GridManager wraps the grid found above. Its double-click, delete and
					// confirm events drive the busy flag and navigation below.
					GridMgr = new GridManager(Grid);
					Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
					Grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
					Grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
					Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
					Grid.KeyUp += new KeyEventHandler(Grid_KeyUp);
					Grid.SelectedRowsCollectionChanged +=new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
					GridMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GridMgr_GridDoubleClickRow);
					GridMgr.BeforeRowsDeleted += new GridManager.BeforeRowsDeleteEventHandler(GridMgr_BeforeRowsDeleted);
					GridMgr.ConfirmDone += new System.EventHandler(GridMgr_ConfirmDone);

					// The view model gets the toolbar before crearDatosPantalla runs.
					vm.ToolBar = zalvovexToolBar;

					vm.crearDatosPantalla(GridMgr);
					vm.EndEliminar += vm_EndEliminar;
					vm.EndInsertManualLineasMedicion += vm_EndInsertManualLineasMedicion;
					UcLineasDeCertificacion.Aceptar += ucMedicionesDeCertificacion_Aceptar;
					
					// Filled by Grid_SelectedRowsCollectionChanged and replaced by vm_EndEliminar.
					SelectedNodos = new BusinessContainer<NodoMedicionCertificacion>();
					vm.SubtituloMoneda = " ";

					SetViewInicial();
				}
			}
			catch (Exception ex)
			{
				vm.InformException = ex;
			}
		}

		/// <summary>
		/// Each control is found by name inside the first content pane of the first tab group in
		/// the document host. A missing name or a different type leaves that field null, because of
		/// the as casts.
		/// </summary>
		private void initMainReferences(XamDockManager xamDockManager)
		{
			PanelDocumento = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelDocumento") as ContentPane;
			TopGrid = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("TopGrid") as Grid;
			gridToolbarTradicional = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("gridToolbarTradicional") as Grid;
			zalvovexToolBar = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("zalvovexToolBar") as ZalvovexControlToolBar;
			menuOpciones = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuOpciones") as ZalvovexMenuBoton;
			ajustesPVentaItem = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("ajustesPVentaItem") as XamMenuItem;
			menuNivel = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuNivel") as XamMenuItem;
			menuNivelInferior = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuNivelInferior") as XamMenuItem;
			menuTodo = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuTodo") as XamMenuItem;
			buttonAyuda = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("buttonAyuda") as Button;
			gridNavegador = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("gridNavegador") as Grid;
			Navegador = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("Navegador") as ZalvovexControlToolBarNavegacion;
			gridXamWebGrids = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("gridXamWebGrids") as Grid;
			grid = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("grid") as XamGrid;
			splitPaneInf = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("splitPaneInf") as SplitPane;
			PanelLineasDeMedicion = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelLineasDeMedicion") as ContentPane;
			UcLineasDeCertificacion = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("UcLineasDeCertificacion") as UcLineasDeCertificacion;
			PanelLineasDeProduccion = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelLineasDeProduccion") as ContentPane;
			UcLineasDeProduccion = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("UcLineasDeProduccion") as UcLineasDeProduccion;
			PanelLineasDeProyecto = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelLineasDeProyecto") as ContentPane;
			UcLineasDeProyecto = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("UcLineasDeProyecto") as UcLineasDeProyecto;
			PanelDescripcionLarga = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelDescripcionLarga") as ContentPane;
			ucEdicionDescripcionLarga = ((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("ucEdicionDescripcionLarga") as UcEdicionDescripcionLarga;
		}

		/// <summary>
		/// Floating is always cancelled, so panes stay docked.
		/// </summary>
		private void PresupuestosDock_PaneFloating(object sender, CancellablePaneEventArgs e)
		{
			e.Cancel = true;
		}

		/// <summary>
		/// Only document panes refuse to close. Other content panes close normally.
		/// </summary>
		private void PresupuestosDock_PaneClosing(object sender, CancellablePaneEventArgs e)
		{
			if (e.Pane is ContentPane && (e.Pane as ContentPane).IsDocumentPane)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Replaced on every selection change by the rows currently selected. The view model is not
		/// involved.
		/// </summary>
		public BusinessContainer<NodoMedicionCertificacion> SelectedNodos { get; set; }
		private decimal OldMedicionPorcentajeValue { get; set; } // Used to know the column old value
		private decimal OldMedicionCertificadaValue { get; set; } // Used to know the column old value
		/// <summary>
		/// The row whose old values were captured. The No answer of the certified-quantity
		/// confirmation restores its MedidasCertificadas from OldMedicionCertificadaValue.
		/// </summary>
		private NodoMedicionCertificacion OldUnidadesNodo { get; set; }

		// Sets hte initial view
		private void SetViewInicial()
		{
			// Turns off the auxiliary panes and resets every pane header to its plain title. If
			// the fixed toggle is checked, it is relabelled and unchecked so the view matches
			// UseAuxPanes being false.
			gridToolbarTradicional.Visibility = Visibility.Visible;
			grid.Visibility = Visibility.Visible;
			vm.UseAuxPanes = false;
			
			PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
			PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación");
			PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance");
			PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición Proyecto");

			ZalvovexToggleButtonTNav button = Navegador.getItemFijoAt(0);
			if (button != null)
			{
				if (button.IsChecked == true)
				{
					button.Content = Utility.Translator.Translate("Ver Detalle");
					button.IsChecked = false;
				}
			}
		}

		/// <summary>
		/// Unlike SetViewInicial, this collapses splitPaneInf and leaves UseAuxPanes and the toggle
		/// as they are.
		/// </summary>
		private void SetViewHome()
		{
			gridToolbarTradicional.Visibility = Visibility.Visible;
			grid.Visibility = Visibility.Visible;
			splitPaneInf.Visibility = Visibility.Collapsed;

			PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
			PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación");
			PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance");
			PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición Proyecto");
		}
		#region Events handling methods

		/// <summary>
		/// Does nothing until a certification is open. The sender's type chooses the action: a
		/// plain Button returns to the top node, a RadioButton navigates to the node held in its
		/// Tag, and anything else is treated as the detail toggle.
		/// </summary>
		private void Navegador_ButtonClick(object sender, RoutedEventArgs e)
		{
			try
			{
				if (vm.ResultadoAbrirCertificacion != null)
				{
					if (sender is Button)
					{
						SetViewHome();
						vm.navegarNodoCertificacionInit();
					}
					else
					{
						if (sender is RadioButton)
						{
							RadioButton rb = sender as RadioButton;
							vm.navegarNodoMedicionCertificacion((NodoMedicionCertificacion)rb.Tag);
						}
						else
						{
							ZalvovexToggleButtonTNav tb = sender as ZalvovexToggleButtonTNav;
							// The toggle's checked state drives UseAuxPanes. Both labels keep the
							// Tag "Detalle".
							if (tb.IsChecked == false)
							{
								tb.Content = Utility.Translator.Translate("Ver Detalle");
								tb.Tag = "Detalle";
								vm.UseAuxPanes = false;
							}
							else
							{
								tb.Content = Utility.Translator.Translate("Ocultar Detalle");
								tb.Tag = "Detalle";
								vm.UseAuxPanes = true;
								// The progress pane is pinned only when the certification reports
								// PresupuestosIguales.
								if (vm.ResultadoAbrirCertificacion.PresupuestosIguales)
								{
									PanelLineasDeProduccion.IsPinned = true;
								}
								else
								{
									PanelLineasDeProduccion.IsPinned = false;
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
			}
		}

		private void toolbarItemClicked(object sender, RoutedEventArgs e)
		{
			try
			{
				// The delete buttons sit at toolbar positions 7 and 8. Their enabled state is
				// refreshed from vm.IsDeleteEnabled on every toolbar click, before the clicked
				// item is dispatched.
				Button buttonEliminar = zalvovexToolBar.getChildrenAt(7) as Button;
				Button buttonEliminarPres = zalvovexToolBar.getChildrenAt(8) as Button;
				buttonEliminar.IsEnabled = vm.IsDeleteEnabled;
				buttonEliminarPres.IsEnabled = vm.IsDeleteEnabled;

				// The action is picked by the clicked button's Tag. "ayuda" and unknown tags do
				// nothing, and a button without a Tag throws into the catch below.
				string tag = (e.OriginalSource as Button).Tag.ToString();
				switch (tag)
				{
					case "abrir":
						// The dialog's Aceptar event leads to ucAbrirCertificacion_Aceptar, which
						// calls abrir with the selected result.
						UcAbrirCertificacion ucBuscarMedicion = new UcAbrirCertificacion(false);
						ucBuscarMedicion.Aceptar += ucAbrirCertificacion_Aceptar;
						ZalvovexChildWindow zalvovexWindowAbrirCertificacion = new ZalvovexChildWindow(Utility.Translator.Translate("Abrir certificación de proyecto"), ucBuscarMedicion);
						zalvovexWindowAbrirCertificacion.Show();
						break;
					case "actualizar":
						vm.refrescar();
						break;
					case "hfinal":
						if (vm.ResultadoAbrirCertificacion != null)
						{
							UcHojaFinalCertificacionSimple ucHojaFinalCertificacion = new UcHojaFinalCertificacionSimple() { Width = 805, Height = 500 };
							ucHojaFinalCertificacion.load(vm.DatosLocales.Obra, vm.DatosLocales.Presupuesto, vm.DatosLocales.Certificacion, vm.DatosLocales.DigitosCalculoVenta);
							ZalvovexChildWindow windowHojaFinal = new ZalvovexChildWindow(Utility.Translator.Translate("Hoja Final de Certificación"), ucHojaFinalCertificacion);
							// The Closing handler can veto the close while the final sheet has
							// pending changes.
							windowHojaFinal.Closing += new EventHandler<CancelEventArgs>(windowHojaFinal_Closing);
							windowHojaFinal.Show();
						}
						break;
					case "imprimir":
						UcImprimirPlantillas ucImprimirPlantillas = new UcImprimirPlantillas();
						ucImprimirPlantillas.initCertificacion(vm.DatosLocales.Obra, vm.DatosLocales.Presupuesto, vm.DatosLocales.Certificacion, vm.DatosLocales.MedicionCertificacionFecha);
						new ZalvovexChildWindow(Utility.Translator.Translate("Imprimir Certificación de Proyecto"), ucImprimirPlantillas).Show();
						break;
					case "eliminar":
						// Deletion needs a Yes in msgBoxQuestion_OnClosedEvent, and only when a
						// certification is open.
						if (vm.ResultadoAbrirCertificacion != null)
						{
							ChWinZalvovexMessageBox msgBoxQuestion = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Atención"), Utility.Translator.Translate("¿Desea eliminar la certificación de proyecto?"), Constantes.InformMessageType.Info, Constantes.InformMessageButton.YesNo);
							msgBoxQuestion.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxQuestion_OnClosedEvent);
							msgBoxQuestion.Show();
						}
						break;
					case "sincronizar":
						// Both answers synchronize. The answer only decides whether the final
						// sheet is included.
						if (vm.ResultadoAbrirCertificacion != null)
						{
							ChWinZalvovexMessageBox msgBoxQuestion2 = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("¿Desea sincronizar también la Hoja Final?"), Constantes.InformMessageType.Info, Constantes.InformMessageButton.YesNo);
							msgBoxQuestion2.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxQuestion2_OnClosedEvent);
							msgBoxQuestion2.Show();
						}
						break;
					case "exportar":
						if (vm.ResultadoAbrirCertificacion != null)
						{
							exportar();
						}
						break;
					case "delegaciones":
						UcAjusteFechaCertificacion ucAjusteFechaCertificacion = new UcAjusteFechaCertificacion();
						ucAjusteFechaCertificacion.load(vm.DatosLocales);
						new ZalvovexChildWindow(Utility.Translator.Translate("Cambiar fecha de Certificación"), ucAjusteFechaCertificacion).Show();
						break;
					case "ayuda":
						break;
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
			}
		}

		/// <summary>
		/// The close is cancelled only when the sheet has changed data and IsSave returns true. In
		/// that case the sheet shows its changes message and the window stays open.
		/// </summary>
		private void windowHojaFinal_Closing(object sender, CancelEventArgs e)
		{
			UcHojaFinalCertificacionSimple window = (sender as ZalvovexChildWindow).Content as UcHojaFinalCertificacionSimple;

			if (window.hasDataChanged() && window.IsSave())
			{
				e.Cancel = true;
				window.mesajeCambios();
			}
		}

		/// <summary>
		/// All three adjustment dialogs share this handler, so any finished adjustment refreshes
		/// the view model.
		/// </summary>
		private void ajusteTotales_EndAjusteNivel(object sender, EventArgs e)
		{
			ajuste = true;
			vm.refrescar();
		}

		/// <summary>
		/// The three entries differ only in the starting node (the current parent for the first
		/// two, the root for the whole certification) and in the TipoAjuste passed to the dialog.
		/// </summary>
		private void menuOpciones_ItemClicked(object sender, ItemClickedEventArgs e)
		{
			switch (e.Item.Name)
			{
				case "menuNivel":
					UcAjusteNivelCertificacion ucAjusteNivelCertificacion1 = new UcAjusteNivelCertificacion();
					ucAjusteNivelCertificacion1.EndAjusteTotal += ajusteTotales_EndAjusteNivel;
					ucAjusteNivelCertificacion1.load(vm.DatosLocales.NodoPadre, vm.ResultadoAbrirCertificacion, TipoAjuste.NivelActual);
					new ZalvovexChildWindow(Utility.Translator.Translate("Ajustar sólo en el nivel actual"), ucAjusteNivelCertificacion1).Show();
					break;
				case "menuNivelInferior":
					UcAjusteNivelCertificacion ucAjusteNivelCertificacion2 = new UcAjusteNivelCertificacion();
					ucAjusteNivelCertificacion2.EndAjusteTotal += ajusteTotales_EndAjusteNivel;
					ucAjusteNivelCertificacion2.load(vm.DatosLocales.NodoPadre, vm.ResultadoAbrirCertificacion, TipoAjuste.NivelActualInferior);
					new ZalvovexChildWindow(Utility.Translator.Translate("Ajustar en este nivel y en los inferiores"), ucAjusteNivelCertificacion2).Show();
					break;
				case "menuTodo":
					UcAjusteNivelCertificacion ucAjusteNivelCertificacion3 = new UcAjusteNivelCertificacion();
					ucAjusteNivelCertificacion3.EndAjusteTotal += ajusteTotales_EndAjusteNivel;
					ucAjusteNivelCertificacion3.load(vm.DatosLocales.NodoRaiz, vm.ResultadoAbrirCertificacion, TipoAjuste.Todo);
					new ZalvovexChildWindow(Utility.Translator.Translate("Ajustar en toda la certificación"), ucAjusteNivelCertificacion3).Show();
					break;
			}
		}

		/// <summary>
		/// All three adjustment entries are re-enabled each time the submenu opens.
		/// </summary>
		private void ajustesPVentaItem_SubmenuOpened(object sender, EventArgs e)
		{
			menuNivel.IsEnabled = true;
			menuNivelInferior.IsEnabled = true;
			menuTodo.IsEnabled = true;
		}

		// Question message result from toolbar item click event handler
		private void msgBoxQuestion_OnClosedEvent(MessageBoxResult result)
		{
			// Only Yes calls vm.eliminar. No closes the question with no further action.
			try
			{
				switch (result)
				{
					case MessageBoxResult.Yes:
						vm.eliminar();
						break;
					case MessageBoxResult.No:
						break;
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al abrir certificación");
			}
		}

		private void msgBoxQuestion2_OnClosedEvent(MessageBoxResult result)
		{
			try
			{
				switch (result)
				{
					case MessageBoxResult.Yes:
						vm.sincronizar(true);
						break;
					case MessageBoxResult.No:
						vm.sincronizar(false);
						break;
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al abrir certificación");
			}
		}

		// Grid click event handler
		private void GridMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
		{
			// Double clicks are ignored while vm.IsBusy is set between BeforeRowsDeleted and
			// ConfirmDone. When navigation returns a node, a checked navigator button is added
			// with that node in its Tag, the same value Navegador_ButtonClick later casts from a
			// RadioButton's Tag.
			try
			{
				if (!vm.IsBusy)
				{
					NodoMedicionCertificacion nmc = vm.navegarNodoMedicionCertificacionSeleccionado();
					if (nmc != null)
					{
						ZalvovexRadioButtonTNav radioButton = new ZalvovexRadioButtonTNav();
						radioButton.IsChecked = true;
						radioButton.Tag = nmc;
						radioButton.Content = nmc.Descripcion;
						// Example: Codigo "C01" and Descripcion "Walls" give the tooltip "[C01]:
						// Walls".
						radioButton.setToolTip("["+nmc.Codigo+"]: "+nmc.Descripcion);
						radioButton.Width = 150;
						Navegador.addItemNavegacion(radioButton);
					}
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
			}
		}

		private void ucAbrirCertificacion_Aceptar(object sender, EventArgs e)
		{
			try
			{
				// The open dialog raises Aceptar with the chosen ResultadoAbrirCertificacion as
				// sender, not with itself.
				ResultadoAbrirCertificacion res = (ResultadoAbrirCertificacion)sender;
				abrir(res);
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al abrir Certificación");
			}
		}

		#region <XamGrid event handlers>

		#region <Grid main events>

		// Initialize Row event (custom styles and default values)
		private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// Runs once per row as the grid builds it: it sets the row's image, selects and
			// activates row 0, and picks a cell style from the node type. Any exception becomes a
			// generic load-error message.
			try
			{
				NodoMedicionCertificacion nmc = (NodoMedicionCertificacion)e.Row.Data;
				nmc.Imagen = vm.getSourceImagenNodo(nmc.ElementoPresupuesto);
				if (e.Row.Index == 0)
				{
					// Row 0 initializing means the grid is being filled again, so the click
					// tracker is reset and the auxiliary panes are filled for the first row.
					oldIndex = -1;
					e.Row.IsSelected = true;
					e.Row.Cells[0].IsActive = true;
					if (vm.UseAuxPanes)
					{
						EditLineasDeMedicion(nmc);
						EditLineasDeMedicionProduccion(nmc);
						EditLineasDeMedicionProyecto(nmc);
						EditDescripcionLarga(nmc);
					}
				}

				switch (nmc.ElementoPresupuesto.TipoNodo)
				{
					case TipoNodoPres.Capitulo:
						e.Row.CellStyle = Application.Current.Resources["CellStyleCapitulo"] as Style;
						break;
					case TipoNodoPres.Descompuesto:
						// Descompuesto rows with Tipo "1" get the unit style. Other Descompuesto
						// rows look disabled when their parent is a partida or disabled. Node
						// types other than Capitulo and Descompuesto keep the grid's default
						// style.
						if ((nmc.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
						{
							e.Row.CellStyle = Application.Current.Resources["CellStyleUnidadObra"] as Style;
						}
						else
						{
							if (nmc.Padre.IsPartida || nmc.Padre.Disabled)
							{
								e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuestoDisabled"] as Style;
							}
							else
							{
								e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuesto"] as Style;
							}
						}
						break;
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
			}
		}
		#endregion
		#region <Editing events>

		/// <summary>
		/// Decides per node type and column whether a cell may be edited. It also saves the
		/// starting value that Grid_CellExitedEditMode compares against.
		/// </summary>
		private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
		{
			if (e.Cell == null)
			{
				return;
			}
			NodoMedicionCertificacion nodoMedicionCertificacion = (NodoMedicionCertificacion)e.Cell.Row.Data;
			if (nodoMedicionCertificacion == null)
			{
				return;
			}

			// Under a partida or disabled parent, no cell can be edited, and the element is also
			// flagged Disabled.
			if (nodoMedicionCertificacion.Padre.IsPartida || nodoMedicionCertificacion.Padre.Disabled)
			{
				nodoMedicionCertificacion.ElementoPresupuesto.Disabled = true;
				e.Cancel = true;
			}
			else
			{
				switch (nodoMedicionCertificacion.ElementoPresupuesto.TipoNodo)
				{
					case TipoNodoPres.Capitulo:
						// On chapter rows, only columns not listed here stay editable.
						switch (e.Cell.Column.Key)
						{
							case "Codigo":
							case "Descripcion":
							case "Contrato":
							case "NumeroLinea":
							case "TotalAOrigen":
							case "Imagen":
							case "UnidadMedida":
							case "MedidasPorEjecutar":
							case "MedidasPorcentaje":
							case "MedidasCertificadas":
							case "MedidasProyectadas":
								e.Cancel = true;
								break;
						}
						break;
					case TipoNodoPres.Descompuesto:
						// New Descompuesto rows skip the column checks entirely, so all their
						// columns are editable and no old value is saved.
						if (nodoMedicionCertificacion.PersistenceState != PersistenceStateEnum.New)
						{
							switch (e.Cell.Column.Key)
							{
								case "Codigo":
								case "Contrato":
								case "NumeroLinea":
								case "TotalAOrigen":
								case "Imagen":
								case "MedidasCertificadasAnterior":
								case "MedidasPorEjecutar":
									e.Cancel = true;
									break;
								case "MedidasPorcentaje":
									// The percentage and certified columns stay editable. Their
									// current values are saved so the exit handler can tell
									// whether they changed.
									OldUnidadesNodo = e.Cell.Row.Data as NodoMedicionCertificacion;
									OldMedicionPorcentajeValue = OldUnidadesNodo.MedidasPorcentaje;
									break;
								case "MedidasCertificadas":
									OldUnidadesNodo = e.Cell.Row.Data as NodoMedicionCertificacion;
									OldMedicionCertificadaValue = OldUnidadesNodo.MedidasCertificadas;
									break;
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Sends changed certified quantities or percentages to the view model. The node used for
		/// the checks comes from the grid manager's selected object rather than from the edited
		/// cell's row.
		/// </summary>
		private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
		{
			if (e.Cell == null)
			{
				return;
			}

			NodoMedicionCertificacion nodoCertificacion = (NodoMedicionCertificacion)e.Cell.Row.Data;
			if (nodoCertificacion == null)
			{
				return;
			}
			switch (e.Cell.Column.Key)
			{
				case "MedidasCertificadas":

					// Check if MedidasCertificadas needs to be updated
					OldUnidadesNodo = vm.DatosLocales.GridManagerCertificacion.GetSelectedObject() as NodoMedicionCertificacion;
					// Acts only on persisted Descompuesto nodes with Tipo "1" whose value differs
					// from the one saved on entering edit mode.
					if (OldUnidadesNodo.PersistenceState != PersistenceStateEnum.New && OldUnidadesNodo.ElementoPresupuesto.Elemento is Descompuesto && (decimal)e.Cell.Value != OldMedicionCertificadaValue && (OldUnidadesNodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
					{
						nuevoValorIntroducidoLineaMedicion = (decimal)e.Cell.Value;
						nodoMedicion = nodoCertificacion;
						BusinessContainer<LineaMedicionCertificacion> medicionLineas = UcLineasDeCertificacion.LineasMedicion;
						// Confirmation is asked when the node has more than one measurement line,
						// or exactly one line that has dimensions. Example: old 10, new 12 with
						// three lines opens the box. With one line and no dimensions, no lines, or
						// a null collection, the update runs directly.
						if ((nuevoValorIntroducidoLineaMedicion != OldMedicionCertificadaValue && medicionLineas != null && medicionLineas.Count > 1) ||
										(medicionLineas != null && medicionLineas.Count == 1 && medicionLineas[0].tieneDimensiones()))
						{
							ChWinZalvovexMessageBox msgBoxQuestion = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("La cantidad introducida no coincide\ncon la almacenada.\n¿Desea confirmar el cambio?"),
									Constantes.InformMessageType.Info, Constantes.InformMessageButton.YesNo);
							msgBoxQuestion.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxSustituirLineasMedicion_OnClosedEvent);
							msgBoxQuestion.Show();
						}
						else
						{
							vm.actualizaMedicionCertificacionConLineas(nodoMedicion);
						}
					}
					break;
				case "MedidasPorcentaje":
					OldUnidadesNodo = vm.DatosLocales.GridManagerCertificacion.GetSelectedObject() as NodoMedicionCertificacion;
					// Check if MedidasPorcentajeCert needs to be updated
					if (OldUnidadesNodo.PersistenceState != PersistenceStateEnum.New && OldUnidadesNodo.ElementoPresupuesto.Elemento is Descompuesto && (decimal)e.Cell.Value != OldMedicionPorcentajeValue)
					{
						// The percentage before the edit is copied to MedidasPorcentajeAnterior
						// before the view model recalculates. After that call, the node's current
						// MedidasCertificadas becomes the new baseline for later
						// certified-quantity edits.
						nodoCertificacion.ElementoMedicionCertificacion.MedidasPorcentajeAnterior = OldMedicionPorcentajeValue;
						vm.actualizaMedicionPorcentaje(nodoCertificacion);
						OldMedicionCertificadaValue = OldUnidadesNodo.MedidasCertificadas;
					}
					break;
			}
		}

		/// <summary>
		/// Yes applies the new certified quantity through the measurement lines. No puts back the
		/// saved quantity, marks the node unchanged so it is not persisted, and refreshes the grid
		/// to show the old value.
		/// </summary>
		private void msgBoxSustituirLineasMedicion_OnClosedEvent(MessageBoxResult result)
		{
			if (result == MessageBoxResult.Yes)
			{
				vm.actualizaMedicionCertificacionConLineas(nodoMedicion);
			}
			else
			{
				OldUnidadesNodo.MedidasCertificadas = OldMedicionCertificadaValue;
				OldUnidadesNodo.setUnchanged();
				vm.DatosLocales.GridManagerCertificacion.Refresh();
			}
		}
		#endregion

		private void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
		{
			// The collection is cleared first, so it holds only the rows of the latest selection,
			// not a running total.
			SelectedNodos.Clear();
			foreach (Infragistics.Controls.Grids.Row r in e.NewSelectedItems)
			{
				SelectedNodos.Add((NodoMedicionCertificacion)r.Data);
			}
		}

		private void Grid_CellClicked(object sender, CellClickedEventArgs e)
		{
			// Fires only for a data row other than the one last handled. Clicking within the same
			// row does not reload the panes.
			if (e.Cell != null && oldIndex != e.Cell.Row.Index && e.Cell.Row.Data != null)
			{
				oldIndex = e.Cell.Row.Index;
				vm.NodoActivo = (NodoMedicionCertificacion)e.Cell.Row.Data;

				if (vm.UseAuxPanes)
				{
					EditLineasDeMedicion(vm.NodoActivo);
					EditLineasDeMedicionProduccion(vm.NodoActivo);
					EditLineasDeMedicionProyecto(vm.NodoActivo);
					EditDescripcionLarga(vm.NodoActivo);
				}
			}
		}

		private void Grid_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				// Arrow keys are handled on key-up, after the selection has moved, so the grid
				// manager's selected object is the new row. Without auxiliary panes, arrow keys
				// change nothing here.
				if (vm.UseAuxPanes)
				{
					if (e.Key == Key.Down || e.Key == Key.Up)
					{
						NodoMedicionCertificacion activo = vm.DatosLocales.GridManagerCertificacion.GetSelectedObject() as NodoMedicionCertificacion;
						vm.NodoActivo = activo;
						// Reset so that the next mouse click refreshes the panes even when it
						// lands on this row.
						oldIndex = -1;

						EditDescripcionLarga(vm.NodoActivo);
						EditLineasDeMedicion(vm.NodoActivo);
						EditLineasDeMedicionProduccion(vm.NodoActivo);
						EditLineasDeMedicionProyecto(vm.NodoActivo);
					}
				}
			}
			catch (Exception ex) { vm.InformException = ex; }
		}

		#endregion
		private void buttonDetalles_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				// Fills the side panes for the selected row when the detail toggle is checked. The
				// progress pane is shown, pinned and filled only when PresupuestosIguales holds;
				// otherwise it is collapsed.
				if (vm.ResultadoAbrirCertificacion != null)
				{
					NodoMedicionCertificacion selected = vm.DatosLocales.GridManagerCertificacion.GetSelectedObject() as NodoMedicionCertificacion;

					EditDescripcionLarga(selected);
					EditLineasDeMedicion(selected);
					if (vm.ResultadoAbrirCertificacion.PresupuestosIguales)
					{
						PanelLineasDeProduccion.Visibility = Visibility.Visible;
						PanelLineasDeProduccion.IsPinned = true;
						EditLineasDeMedicionProduccion(selected);
					}
					else
					{
						PanelLineasDeProduccion.Visibility = Visibility.Collapsed;
						PanelLineasDeProduccion.IsPinned = false;
					}

					EditLineasDeMedicionProyecto(selected);
				}
			}
			catch (Exception ex) { vm.InformException = ex; }
		}

		private void GridMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
		{
			// The busy flag raised here blocks double-click navigation until GridMgr_ConfirmDone
			// clears it.
			vm.IsBusy = true;
		}

		private void GridMgr_ConfirmDone(object sender, System.EventArgs e)
		{
			vm.IsBusy = false;
		}
		
		#endregion

		public void abrir(ResultadoAbrirCertificacion resultado)
		{
			// Clears earlier navigation and panes before storing the new result. The screen
			// tooltip is then built from the result. Example: "<translated title> : Block A [12] |
			// Phase 1 [3] | <measurement> | <date>".
			try
			{
				Navegador.resetItemsNavegacion();
				SetViewInicial();
				PresupuestosDock.HidePanes();
				vm.ResultadoAbrirCertificacion = resultado;
				ScreenManager.Instance.setTooltipPantalla(Utility.Translator.Translate("Certificación de Proyecto") +
						" : " + vm.ResultadoAbrirCertificacion.ObraDescripcion + " [" + vm.ResultadoAbrirCertificacion.ObraM + "]" +
						" | " + vm.ResultadoAbrirCertificacion.PresupuestoDescripcion + " [" + vm.ResultadoAbrirCertificacion.Presupuesto + "]" +
						" | " + vm.ResultadoAbrirCertificacion.MedicionCertificacion + " | " + vm.ResultadoAbrirCertificacion.MedicionCertificacionFecha, ScreenId);
				vm.verificarMedicion();
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error al abrir Certificación");
			}
		}

		// Clears View Model at the end of the ELIMINAR process
		private void vm_EndEliminar(object sender, EventArgs e)
		{
			// Resets the selection, the saved edit values and the view model. OldUnidadesNodo
			// becomes an empty node rather than the deleted one. The screen data is then rebuilt
			// with the same GridMgr.
			SelectedNodos = new BusinessContainer<NodoMedicionCertificacion>();
			OldUnidadesNodo = new NodoMedicionCertificacion(null, null, false);
			OldMedicionPorcentajeValue = 0;
			OldMedicionCertificadaValue = 0;

			vm.clear();

			Navegador.resetItemsNavegacion();

			ScreenManager.Instance.setTooltipPantalla(Utility.Translator.Translate("Certificación de Proyecto"), ScreenId);
			SetViewInicial();
			PresupuestosDock.HidePanes();
			vm.crearDatosPantalla(GridMgr);
		}

		public void EditDescripcionLarga(NodoMedicionCertificacion nodo)
		{
			// Any Descompuesto node fills this pane, whatever its Tipo. Example header:
			// "Descripción Larga: [D01]Brick wall" (no space after the bracket). Other nodes, or
			// null, clear and disable the editor.
			if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto)
			{
				Descompuesto d = (Descompuesto)nodo.ElementoPresupuesto.Elemento;
				PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga") + ": [" + d.Codigo + "]" + d.Descripcion;
				ucEdicionDescripcionLarga.setNodoMedicionCertificacion(nodo);
			}
			else
			{
				PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
				ucEdicionDescripcionLarga.cleanAndDisable();
			}
		}

		public void EditLineasDeMedicion(NodoMedicionCertificacion nodo)
		{
			// Only Descompuesto nodes with Tipo "1" get certification lines. Anything else,
			// including null, clears the control using the view model's quantity digit count.
			if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
			{
				PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación") + ": [" + nodo.ElementoMedicionCertificacion.Descompuesto + "] " + nodo.ElementoMedicionCertificacion.Descripcion;
				UcLineasDeCertificacion.setNodoMedicionCertificacion(nodo,vm.DatosLocales.DigitosCantidad);
			}
			else
			{
				PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación");
				UcLineasDeCertificacion.cleanAndDisable(vm.DatosLocales.DigitosCantidad);
			}
		}

		// Método manejador del evento Aceptar del TC UCMedicionesDeCertificacion.
		private void ucMedicionesDeCertificacion_Aceptar(object sender, EventArgs e)
		{
			// The lines control raises Aceptar with the edited node as sender. Its certification
			// element is passed to the view model for update.
			NodoMedicionCertificacion nodoMedicionCert = (NodoMedicionCertificacion)sender;
			
			vm.updateMedicionCertificacion(nodoMedicionCert.ElementoMedicionCertificacion);
		}
		
		private void vm_EndInsertManualLineasMedicion(object sender, EventArgs e)
		{
			// Reloads the certification lines for the node sent by the view model, but only while
			// the progress lines control is visible.
			if (UcLineasDeProduccion.Visibility == Visibility.Visible)
			{
				EditLineasDeMedicion(sender as NodoMedicionCertificacion);
			}
		}
		
		public void EditLineasDeMedicionProduccion(NodoMedicionCertificacion nodo)
		{
			// Uses the same Tipo "1" rule as the certification pane. The progress date is the
			// opened certification's MedicionProdu date, or DateUtil.MinValue when there is no
			// progress measurement.
			if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
			{
				PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance") + ": [" + nodo.ElementoMedicionCertificacion.Descompuesto + "] " + nodo.ElementoMedicionCertificacion.Descripcion;
				DateTime fecha = DateUtil.MinValue;
				if (vm.ResultadoAbrirCertificacion.MedicionProdu != null){
					fecha = vm.ResultadoAbrirCertificacion.MedicionProdu.Fecha;
				}
				UcLineasDeProduccion.setNodoMedicionProduccion(nodo, fecha, vm.DatosLocales.DigitosCantidad, false);
			}
			else
			{
				PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance");
				UcLineasDeProduccion.cleanAndDisable(vm.DatosLocales.DigitosCantidad);
			}
		}

		public void EditLineasDeMedicionProyecto(NodoMedicionCertificacion nodo)
		{
			// Uses the same Tipo "1" rule as the other measurement panes. The fallback header uses
			// its own translation key.
			if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
			{
				PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición Proyecto") + ": [" + nodo.ElementoMedicionCertificacion.Descompuesto + "] " + nodo.ElementoMedicionCertificacion.Descripcion;
				UcLineasDeProyecto.setNodoMedicionProyecto(nodo, vm.DatosLocales.DigitosCantidad, false);
			}
			else
			{
				PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición de Proyecto");
				UcLineasDeProyecto.cleanAndDisable(vm.DatosLocales.DigitosCantidad);
			}
		}

		private void buttonAyuda_Click(object sender, RoutedEventArgs e)
		{
			// Opens the screen's video link in a new browser window through a hyperlink control.
			// Errors, such as a malformed link string making the Uri constructor throw, are shown
			// in an error box rather than passed to the view model.
			try
			{
				if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
				{
					ZalvovexHyperlinkButton hlb = new ZalvovexHyperlinkButton { NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]), TargetName = "_blank" };
					hlb.OnClickPublic();
				}
			}
			catch (Exception ex)
			{
				ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
						Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
				msgBox.Show();
			}
		}
		//-----------------------
		//IUserControlManager
		//-----------------------
		public bool Dispose()
		{
			return true;
		}

		/// <summary>
		/// Gives the screen's display name, translated on each call.
		/// </summary>
		public string getName()
		{
			return Utility.Translator.Translate("Certificación de Proyecto");
		}

		// Localization
		public void regionalizar()
		{
			// Before the first Loaded has run, this does nothing. After that, it walks the
			// control's Content through Estilizar.recorrerControles.
			try
			{
				if (loaded)
				{
					Estilizar.recorrerControles(Content);
				}
			}
			catch (Exception)
			{
				vm.MsgException = Utility.Translator.Translate("Error de pantalla");
			}
		}

		/// <summary>
		/// Key into the user's video map and target of the screen tooltip. A null value means no
		/// tutorial.
		/// </summary>
		public String ScreenId { get; set; }

		private void exportar()
		{
			// The window is stored in windowExportar before it is shown, so the format-chosen
			// handler can close it.
			UcExportar ucExportar = new UcExportar();
			ucExportar.InitExportar += new EventHandler<ExportarEventArgs>(ucExportar_InitExportar);
			windowExportar = new ZalvovexChildWindow(Utility.Translator.Translate("Exportar Medición de Certificación"), ucExportar);
			windowExportar.Show();
		}

		private void ucExportar_InitExportar(object sender, ExportarEventArgs e)
		{
			// The window closes before the export starts. Only the BC3 format triggers an export;
			// any other format just closes the window.
			windowExportar.Close();
			FormatoArchivo formato = e.Formato;

			switch (formato)
			{
				case FormatoArchivo.BC3:
					vm.exportarBC3();break;
			}
		}
	}
}
