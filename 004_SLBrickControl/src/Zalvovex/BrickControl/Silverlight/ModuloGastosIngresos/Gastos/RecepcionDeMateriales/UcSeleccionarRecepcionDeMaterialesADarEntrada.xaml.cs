using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Utility;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcSeleccionarRecepcionDeMaterialesADarEntrada : UserControl
    {
        /// <summary>
        /// Guards UserControl_Loaded so styling and initFiltros run only on the first Loaded event,
        /// even if the control later re-enters the visual tree.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Raised only from Aceptar_Click, and only after the checks for the current destination
        /// pass; Cancel never raises it.
        /// </summary>
        public event EventHandler<EntradasalidaArgs> OnAceptar;
        /// <summary>
        /// Taken from the XAML resource "ViewModel" rather than created here, so the XAML bindings
        /// and this code-behind work on the same instance.
        /// </summary>
        private SeleccionarRecepcionDeMaterialesADarEntradaViewModel vm;
        
        /// <summary>
        /// empresa gives both the origin and the destination company code, codDelegacion and
        /// codProyecto seed the destination, and moneda sets the origin currency. A failure inside
        /// the try is shown in a message box and not rethrown, so the control can end up only
        /// partly wired.
        /// </summary>
        public UcSeleccionarRecepcionDeMaterialesADarEntrada(EmpresaBCtl empresa, int codDelegacion, string codProyecto, string moneda)
        {
            this.InitializeComponent();
            
			// The blank first item gives the movement-class combo an empty choice; the stored keys
			// are "E" and "S", and only the labels are translated.
			comboBoxClaseMovimiento.Items.Add(new KeyValuePair<string, string>(string.Empty, " "));
            comboBoxClaseMovimiento.Items.Add(new KeyValuePair<string, string>("E", Translator.Translate("Entrada")));
            comboBoxClaseMovimiento.Items.Add(new KeyValuePair<string, string>("S", Translator.Translate("Salida")));
			
			// Re-evaluates whether Buscar may be enabled each time the date picker loses focus.
			datePickerFechaRecepcion.LostFocus += new RoutedEventHandler(this.DatePickerFechaRecepcion_LostFocus);
			
            try
            {
                // If the resource is missing or of another type, the cast throws and control jumps
                // to the catch below with vm still null, although every later handler dereferences
                // vm.
                vm = (SeleccionarRecepcionDeMaterialesADarEntradaViewModel)Resources["ViewModel"];
                vm.init(this.Dispatcher, this.ScreenId);
                isLoaded = false;

                // All three destination-type buttons share one handler, which recomputes every
                // panel and vm.Destino from the current radio states, so it does not matter which
                // button raised the event.
                radioButtonAlmacenDest.Checked += radioButtonTipoDestino_Checked;
                radioButtonProyectoDest.Checked += radioButtonTipoDestino_Checked;
                radioButtonPersonalDest.Checked += radioButtonTipoDestino_Checked;
                // The warehouse sub-type buttons share a handler that shows or hides the company,
                // branch and project pickers and sets their mandatory validation.
                radioButtonAlmacenDeEmpresaDest.Checked += radioButtonTipoAlmacenDest_Checked;
                radioButtonAlmacenDeDelegacionDest.Checked += radioButtonTipoAlmacenDest_Checked;
                radioButtonAlmacenDeProyectoDest.Checked += radioButtonTipoAlmacenDest_Checked;
                cmbDelegaciones.SelectionChanged += CmbDelegaciones_SelectionChanged;
                ucCodeDescriptionProyectoDest.OnSelect += ucCodeDescriptionProyectoDest_OnSelect;
                ucCodeDescriptionObraDest.OnSelect += ucCodeDescriptionObraDest_OnSelect;
                // Uses TextChanged on the inner AutoCompleteBox, not OnSelect, to notice when the
                // user types over an already chosen work and the pickers below it must be reset.
                ucCodeDescriptionObraDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(this.ucCodeDescriptionObraDest_TextChanged);
                ucCodeDescriptionCapituloDest.OnSelect += ucCodeDescriptionCapituloDest_OnSelect;
                ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(this.ucCodeDescriptionCapituloDest_TextChanged);
                ucCodeDescriptionUnidadObraDest.OnSelect += ucCodeDescriptionUnidadObraDest_OnSelect;
                ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(this.ucCodeDescriptionUnidadObraDest_TextChanged);
                ucCodeDescriptionTrabajadorDest.OnSelect += UcCodeDescriptionTrabajadorDest_OnSelect;
                // Both codes start as the company warehouse; initFiltros later overwrites Origen
                // with vm.DestinoInicial and reads Destino to set the radio buttons.
                vm.Origen = "almacen_de_empresa";
                vm.Destino = "almacen_de_empresa";
                // Removes chapter, work-unit and unit keys left in the static Session by earlier
                // use of these pickers, because Session is shared by every instance.
                this.clearCodeDescriptionDestino();
				// Origin and destination share the same company; the company picker is disabled
				// further down so the user cannot change it.
				vm.EmpresaOriCodigo = empresa.CodEmpresa;
                vm.EmpresaDestCodigo = empresa.CodEmpresa;
				vm.MonedaOrigen = moneda;
				vm.DelegacionDestCodigo = codDelegacion;
                vm.setDelegacionInfo(empresa, codDelegacion);
				vm.ProyectoDestCodigo = codProyecto;
				ucCodeDescriptionEmpresas.IsEnabled = false;
            }
            catch (Exception x)
            {
                NotifyErrorsHelper.NotifyException(x);
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), x.Message, InformMessageType.Alert, InformMessageButton.Ok).Show();
            }
        }
		
		/// <summary>
		/// Copies vm.EmpresaDelegacion.Codigo into DelegacionDestCodigo through Convert.ToInt16. A
		/// code that is not numeric, or that lies outside the Int16 range (above 32767), throws, as
		/// does a null EmpresaDelegacion; the error is reported through vm.InformException.
		/// </summary>
		private void CmbDelegaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                vm.DelegacionDestCodigo = Convert.ToInt16(vm.EmpresaDelegacion.Codigo);
                // Destino switches to branch warehouse only when that sub-type is checked;
                // changing the branch while another destination is active leaves Destino as it
                // was.
                if (radioButtonAlmacenDeDelegacionDest.IsChecked == true)
                {
                    vm.Destino = "almacen_de_delegacion";
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// A null or non-Trabajador selection is ignored and keeps the previous name; a valid
        /// worker also forces Destino to "personal".
        /// </summary>
        private void UcCodeDescriptionTrabajadorDest_OnSelect(object sender, EventArgs e)
        {
            try
            {
                Trabajador trab = ucCodeDescriptionTrabajadorDest.SelectedObject as Trabajador;
                if (trab != null)
                {
                    vm.NombreTrabajador = trab.NombreCompleto;
					vm.Destino = "personal";
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }
		
		/// <summary>
		/// A missing date, or DateTime.MinValue (1/1/0001), disables Buscar. Otherwise the button
		/// follows vm.EnableBotonBuscar, so a valid date alone does not enable it.
		/// </summary>
		private void DatePickerFechaRecepcion_LostFocus(object sender, RoutedEventArgs e)
		{
			if (!datePickerFechaRecepcion.SelectedDate.HasValue || datePickerFechaRecepcion.SelectedDate.Equals(new DateTime(1, 1, 1)))
			{
				btnBuscar.IsEnabled = false;
				return;
			}
				
			btnBuscar.IsEnabled = vm.EnableBotonBuscar;
		}

        /// <summary>
        /// Runs its body once, guarded by isLoaded; any error is shown in a child-window message
        /// box instead of vm.InformException.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isLoaded)
                {
                    return;
                }

                this.isLoaded = true;

                this.regionalizar();
                this.initFiltros();
            }
            catch (Exception x)
            {
                new UcZalvovexMessageBox().showChildWindow(x.Message);
            }
        }

        /// <summary>
        /// The RelatedTo lists are read at fixed positions: the chapter picker uses 0 and 1, the
        /// work-unit picker uses 2, and the unit picker uses 3 and 4. Each list must therefore have
        /// enough comma-separated entries, or indexing throws; during construction that error ends
        /// in the constructor's catch.
        /// </summary>
        private void clearCodeDescriptionDestino()
        {
            string[] array = ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(array[0]))
            {
                UcCodeDescription.Session.Remove(array[0]);
            }

            if (UcCodeDescription.Session.ContainsKey(array[1]))
            {
                UcCodeDescription.Session.Remove(array[1]);
            }

            array = ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(array[2]))
            {
                UcCodeDescription.Session.Remove(array[2]);
            }

            array = ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(array[3]))
            {
                UcCodeDescription.Session.Remove(array[3]);
            }

            if (UcCodeDescription.Session.ContainsKey(array[4]))
            {
                UcCodeDescription.Session.Remove(array[4]);
            }
        }
		
		/// <summary>
		/// Copies DestinoInicial into Origen, then sets radio buttons from Destino, which normally
		/// still holds the constructor's "almacen_de_empresa". Setting IsChecked fires the Checked
		/// handlers, and checking the sub-type second leaves Destino at the matching warehouse
		/// value. The company and branch cases also disable the alternative option and pickers,
		/// locking that choice; "proyecto", "personal" and other values leave the radios untouched.
		/// </summary>
		private void initFiltros()
		{
			vm.Origen = vm.DestinoInicial;

			switch (vm.Destino)
		    {
				case "almacen_de_empresa":
					radioButtonAlmacenDest.IsChecked = true;
					radioButtonAlmacenDeEmpresaDest.IsChecked = true;
					this.radioButtonAlmacenDeDelegacionDest.IsEnabled = false;
					this.ucCodeDescriptionEmpresaDest.IsEnabled = false;
				    break;
				case "almacen_de_delegacion":
					radioButtonAlmacenDest.IsChecked = true;
					radioButtonAlmacenDeDelegacionDest.IsChecked = true;
					this.radioButtonAlmacenDeEmpresaDest.IsEnabled = false;
					this.ucCodeDescriptionEmpresaDest.IsEnabled = false;
					this.cmbDelegaciones.IsEnabled = false;
				    break;
				case "almacen_de_proyecto":
					radioButtonAlmacenDest.IsChecked = true;
					radioButtonAlmacenDeProyectoDest.IsChecked = true;
				    break;
			}
		}

        /// <summary>
        /// Later blocks override earlier ones, because the warehouse sub-type radios keep their
        /// state while hidden. For example, with the branch sub-type checked, choosing Personal
        /// first sets Destino to "almacen_de_delegacion" and then to "personal". If no sub-type and
        /// no other type is checked, Destino keeps its value.
        /// </summary>
        private void radioButtonTipoDestino_Checked(object sender, RoutedEventArgs e)
        {
            this.AlmacenDestino.Visibility = (radioButtonAlmacenDest.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            if (this.radioButtonAlmacenDeEmpresaDest.IsChecked == true)
            {
                vm.Destino = "almacen_de_empresa";
            }
            else if (this.radioButtonAlmacenDeDelegacionDest.IsChecked == true)
            {
                vm.Destino = "almacen_de_delegacion";
			}
			else if (this.radioButtonAlmacenDeProyectoDest.IsChecked == true)
            {
                vm.Destino = "almacen_de_proyecto";
            }

            this.ProyectoDestino.Visibility = (radioButtonProyectoDest.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            if (this.radioButtonProyectoDest.IsChecked == true)
            {
                vm.Destino = "proyecto";
            }

            this.PersonalDestino.Visibility = (radioButtonPersonalDest.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            if (this.radioButtonPersonalDest.IsChecked == true)
            {
                vm.Destino = "personal";
            }
        }

        /// <summary>
        /// The company picker is shown and mandatory for both company and branch warehouses, the
        /// branch combo is shown only for branch, and the project picker only for project
        /// warehouse. A hidden picker gets an empty ValidationType instead of "Obligatorio".
        /// </summary>
        private void radioButtonTipoAlmacenDest_Checked(object sender, RoutedEventArgs e)
        {
            this.ucCodeDescriptionEmpresaDest.Visibility = (radioButtonAlmacenDeEmpresaDest.IsChecked == true || radioButtonAlmacenDeDelegacionDest.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionEmpresaDest.ValidationType = (radioButtonAlmacenDeEmpresaDest.IsChecked == true || radioButtonAlmacenDeDelegacionDest.IsChecked == true) ? "Obligatorio" : "";
            this.cmbDelegaciones.Visibility = (radioButtonAlmacenDeDelegacionDest.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionProyectoDest.Visibility = (radioButtonAlmacenDeProyectoDest.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionProyectoDest.ValidationType = (radioButtonAlmacenDeProyectoDest.IsChecked == true) ? "Obligatorio" : "";

            if (this.radioButtonAlmacenDeEmpresaDest.IsChecked == true)
            {
                vm.Destino = "almacen_de_empresa";
            }
            else if (this.radioButtonAlmacenDeDelegacionDest.IsChecked == true)
            {
                vm.Destino = "almacen_de_delegacion";
            }
            else if (this.radioButtonAlmacenDeProyectoDest.IsChecked == true)
            {
                vm.Destino = "almacen_de_proyecto";
            }
        }
        
        /// <summary>
        /// Stores the chosen work as ObraDestSeleccionada and fixes Destino to project warehouse;
        /// unlike the project-destination picker, it writes nothing to Session.
        /// </summary>
        private void ucCodeDescriptionProyectoDest_OnSelect(object sender, EventArgs e)
        {
            try
            {
                ObraBCtl obra = ucCodeDescriptionProyectoDest.SelectedObject as ObraBCtl;
                if (obra != null)
                {
                    // ...actualizar los datos de proyecto destino
                    vm.ObraDestSeleccionada = obra;
					vm.Destino = "almacen_de_proyecto";
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// Writes the work code and its budget code into Session under entries 0 and 1 of the
        /// chapter picker's RelatedTo list. It then has the view model recompute NivelDest, whose
        /// letters make pickers mandatory: for example, "CD" makes chapter and work unit mandatory
        /// and unit optional. When NivelDest is blank, the pickers keep their previous
        /// ValidationType.
        /// </summary>
        private void ucCodeDescriptionObraDest_OnSelect(object sender, EventArgs e)
        {
            try
            {
                ObraBCtl obra = ucCodeDescriptionObraDest.SelectedObject as ObraBCtl;
                if (obra != null)
                {
                    // Actualizar pueden cambiar en Obra... por organización, o en presupuesto por selección
                    // ...pasado obra capítulo
                    string[] array = ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(array[0]))
                    {
                        UcCodeDescription.Session.Add(array[0], obra.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[array[0]] = obra.Codigo;
                    }

                    if (!UcCodeDescription.Session.ContainsKey(array[1]))
                    {
                        UcCodeDescription.Session.Add(array[1], obra.PresupCod);
                    }
                    else
                    {
                        UcCodeDescription.Session[array[1]] = obra.PresupCod;
                    }

                    // ...actualizar los datos de proyecto destino
                    vm.ObraDestSeleccionada = obra;
					vm.Destino = "proyecto";

                    vm.actualizarNivelAsignacion("Destino");
                    if (!string.IsNullOrWhiteSpace(vm.NivelDest))
                    {
                        ucCodeDescriptionCapituloDest.ValidationType = vm.NivelDest.Contains("C") ? "Obligatorio" : string.Empty;
                        ucCodeDescriptionUnidadObraDest.ValidationType = vm.NivelDest.Contains("D") ? "Obligatorio" : string.Empty;
                        ucCodeDescriptionUnitarioDest.ValidationType = vm.NivelDest.Contains("U") ? "Obligatorio" : string.Empty;
                    }
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// Fires on every keystroke, but acts only when a selected item exists and its text no
        /// longer matches the box, meaning the user edited away from the chosen work. It then
        /// clears everything below the work: keys 0 and 1 plus NivelDest, chapter key 2, and unit
        /// keys 3 and 4, and empties each child picker. ObraDestSeleccionada and Destino keep their
        /// values.
        /// </summary>
        private void ucCodeDescriptionObraDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionObraDest.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionObraDest.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionObraDest.AutoCompleteBoxControl.Text)
                {
                    // Borrar Session
                    string[] array = ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(array[0]))
                    {
                        UcCodeDescription.Session.Remove(array[0]);
                    }

                    if (UcCodeDescription.Session.ContainsKey(array[1]))
                    {
                        UcCodeDescription.Session.Remove(array[1]);
                    }

					vm.NivelDest = null;

                    // Borrar SelectedItem
                    this.ucCodeDescriptionCapituloDest.clear();

                    // Borrar Session
                    array = ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(array[2]))
                    {
                        UcCodeDescription.Session.Remove(array[2]);
                    }

                    // Borrar SelectedItem
                    this.ucCodeDescriptionUnidadObraDest.clear();

                    // Borrar Session
                    array = ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(array[3]))
                    {
                        UcCodeDescription.Session.Remove(array[3]);
                    }

                    if (UcCodeDescription.Session.ContainsKey(array[4]))
                    {
                        UcCodeDescription.Session.Remove(array[4]);
                    }

                    // Borrar SelectedItem
                    this.ucCodeDescriptionUnitarioDest.clear();
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// Writes the chapter code under entry 2 of the work-unit picker's RelatedTo list; the unit
        /// keys are not touched.
        /// </summary>
        private void ucCodeDescriptionCapituloDest_OnSelect(object sender, EventArgs e)
        {
            try
            {
                Capitulo cap = ucCodeDescriptionCapituloDest.SelectedObject as Capitulo;
                if (cap != null)
                {
                    // Actualizar pueden cambiar en Obra... por organización, o en presupuesto por selección
                    // ...pasado obra capítulo a la unidad de obra
                    string[] array = ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(array[2]))
                    {
                        UcCodeDescription.Session.Add(array[2], cap.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[array[2]] = cap.Codigo;
                    }
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// Uses the same edit test as the work picker, but clears only the levels below chapter
        /// (key 2 and keys 3 and 4), so the work and budget keys survive.
        /// </summary>
        private void ucCodeDescriptionCapituloDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.Text)
                {
                    // Borrar Session
                    string[] array = ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(array[2]))
                    {
                        UcCodeDescription.Session.Remove(array[2]);
                    }

                    // Borrar SelectedItem
                    this.ucCodeDescriptionUnidadObraDest.clear();

                    // Borrar Session
                    array = ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(array[3]))
                    {
                        UcCodeDescription.Session.Remove(array[3]);
                    }

                    if (UcCodeDescription.Session.ContainsKey(array[4]))
                    {
                        UcCodeDescription.Session.Remove(array[4]);
                    }

                    // Borrar SelectedItem
                    this.ucCodeDescriptionUnitarioDest.clear();
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// Writes the work-unit code and contract under the unit picker's entries 3 and 4, and
        /// copies the contract into vm.ContratoDestCodigo.
        /// </summary>
        private void ucCodeDescriptionUnidadObraDest_OnSelect(object sender, EventArgs e)
        {
            try
            {
                Descompuesto des = ucCodeDescriptionUnidadObraDest.SelectedObject as Descompuesto;
                if (des != null)
                {
                    // Actualizar unitario
                    string[] array = ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(array[3]))
                    {
                        UcCodeDescription.Session.Add(array[3], des.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[array[3]] = des.Codigo;
                    }

                    if (!UcCodeDescription.Session.ContainsKey(array[4]))
                    {
                        UcCodeDescription.Session.Add(array[4], des.Contrato);
                    }
                    else
                    {
                        UcCodeDescription.Session[array[4]] = des.Contrato;
                    }

					vm.ContratoDestCodigo = des.Contrato;
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }
		
		/// <summary>
		/// Undoes what the work-unit OnSelect stored, removing keys 3 and 4, clearing the unit
		/// picker and resetting the contract code to 0.
		/// </summary>
		private void ucCodeDescriptionUnidadObraDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.Text)
                {
                    // Borrar Session
                    string[] array = ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(array[3]))
                    {
                        UcCodeDescription.Session.Remove(array[3]);
                    }

                    if (UcCodeDescription.Session.ContainsKey(array[4]))
                    {
                        UcCodeDescription.Session.Remove(array[4]);
                    }

                    // Borrar SelectedItem
                    this.ucCodeDescriptionUnitarioDest.clear();
					
					vm.ContratoDestCodigo = 0;
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        // Eventos asociados a los botones superiores
        private void Buscarr_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order supplier, number, date, and the first failure throws a
            // translated message. The catch also clears IsBusy and disables Buscar, which the date
            // LostFocus handler can enable again. An exception from editRecepcionDeMaterialesSel
            // lands in the same catch.
            try
            {
				if (!this.ucCodeDescriptionProveedores.existsSelectedCode())
				{
					throw new Exception(Translator.Translate("Proveedor no es válido"));
				}
                
				if (string.IsNullOrEmpty(this.textBoxNumeroRecepcion.Text))
				{
                    throw new Exception(Translator.Translate("Número de factura no es válido"));
				}
				
				// The same empty or DateTime.MinValue rule as the date LostFocus handler.
				if (!datePickerFechaRecepcion.SelectedDate.HasValue || datePickerFechaRecepcion.SelectedDate.Equals(new DateTime(1, 1, 1)))
				{
                    throw new Exception(Translator.Translate("Fecha no es válida"));
				}
				else
				{
					vm.editRecepcionDeMaterialesSel();
				}
            }
            catch (Exception x)
            {
				vm.IsBusy = false;
				this.btnBuscar.IsEnabled = false;
                vm.InformException = x;
            }
        }
		
        private void Aceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {				
				// A picker that fails returns without raising OnAceptar or closing the window,
				// while the branch and level failures throw a message shown through
				// InformException. validate() runs before isValidUcCodeDescription, which only
				// reads the picker's vm.ErrorType. A Destino value outside the five listed skips
				// validation entirely.
				if (vm.Destino == "almacen_de_empresa")
				{
					this.ucCodeDescriptionEmpresaDest.validate();
					if (!this.isValidUcCodeDescription(ucCodeDescriptionEmpresaDest)) { return; }
				}
				else if (vm.Destino == "almacen_de_delegacion")
				{
					// A null SelectedValue, or one whose text is empty, counts as no branch.
					if (this.cmbDelegaciones.SelectedValue == null || string.IsNullOrEmpty(this.cmbDelegaciones.SelectedValue.ToString()))
					{
						throw new Exception(Translator.Translate("Delegación no es válida"));
					}
				}
				else if (vm.Destino == "almacen_de_proyecto")
				{
					this.ucCodeDescriptionProyectoDest.validate();
					if (!this.isValidUcCodeDescription(ucCodeDescriptionProyectoDest)) { return; }
				}
				else if (vm.Destino == "proyecto")
				{
					this.ucCodeDescriptionObraDest.validate();
					if (!this.isValidUcCodeDescription(ucCodeDescriptionObraDest)) { return; }
					
					// When IgnorarNivelImputacion returns true, only the work picker is checked
					// for a project destination.
					if (!vm.IgnorarNivelImputacion())
					{
						string nivel = vm.NivelDest;
						string presupuestoDest = vm.PresupuestoDestCodigo;
						string obraDest = vm.ObraDestCodigo;
						ObraBCtl obraDestSeleccionada = vm.ObraDestSeleccionada;
						
						// With no destination budget but a work code, the first budget in the
						// selected work's Presupuestos with ObrTPreCos true is used and also
						// written back to the view model. For example, budgets A(false), B(true)
						// and C(true) give B. If none matches, or there is no work code, the check
						// throws.
						if (string.IsNullOrWhiteSpace(presupuestoDest))
						{
							if (!string.IsNullOrWhiteSpace(obraDest))
							{
								// ...recuperar el presupuesto de la obra
								foreach (Presupuesto presupuesto in obraDestSeleccionada.Presupuestos)
								{
									if (presupuesto.ObrTPreCos)
									{
										presupuestoDest = vm.PresupuestoDestCodigo = presupuesto.TPreCod;
										break;
									}
								}

								// Comprobar si definido nivel de asignación
								if (string.IsNullOrWhiteSpace(presupuestoDest))
								{
									throw new Exception(Translator.Translate("Nivel de asignación no es válido"));
								}
							}
							else
							{
								throw new Exception(Translator.Translate("Nivel de asignación no es válido"));
							}
						}

						// Uses the same letters as the work OnSelect handler: C requires a
						// chapter, D a work unit, and U a unit. The first failing picker returns
						// at once, so lower levels are not checked.
						if (nivel.Contains("C"))
						{
							this.ucCodeDescriptionCapituloDest.validate();
							if (!this.isValidUcCodeDescription(ucCodeDescriptionCapituloDest))
							{
								return;
							}
						}

						if (nivel.Contains("D"))
						{
							this.ucCodeDescriptionUnidadObraDest.validate();
							if (!this.isValidUcCodeDescription(ucCodeDescriptionUnidadObraDest))
							{
								return;
							}
						}

						if (nivel.Contains("U"))
						{
							this.ucCodeDescriptionUnitarioDest.validate();
							if (!this.isValidUcCodeDescription(this.ucCodeDescriptionUnitarioDest))
							{
								return;
							}
						}
					}
				}
				else if (vm.Destino == "personal")
				{
					this.ucCodeDescriptionTrabajadorDest.validate();
					if (!this.isValidUcCodeDescription(ucCodeDescriptionTrabajadorDest))
					{
						return;
					}
				}
				
                // Reached only when every check for the current Destino passed; the event fires
                // before the dialog closes, while the control is still parented.
                if (this.OnAceptar != null)
                {
                    this.OnAceptar(this, new EntradasalidaArgs() { LineasEntradaSalidaSeleccionadas = vm.LineasEntradaSalidaSeleccionadas });
                }

                // Setting DialogResult closes the hosting ChildWindow; under any other parent, the
                // control stays open.
                if (this.Parent is ChildWindow)
                {
                    (this.Parent as ChildWindow).DialogResult = true;
                }
            }
            catch (Exception x)
            {
                vm.InformException = x;
            }
        }

        /// <summary>
        /// Closes a hosting ChildWindow with a false result; no event is raised and nothing is
        /// validated.
        /// </summary>
        private void Cancelar_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is ChildWindow)
            {
                (this.Parent as ChildWindow).DialogResult = false;
            }
        }
		
		/// <summary>
		/// A picker is valid when its view model's ErrorType is null, empty or "Ok"; any other
		/// value is invalid. The parameter shadows the type name, so inside this method
		/// UcCodeDescription means the argument.
		/// </summary>
		private bool isValidUcCodeDescription(Busquedas.UcCodeDescription UcCodeDescription)
        {
            bool valido = true;
            if (!string.IsNullOrEmpty(UcCodeDescription.vm.ErrorType) && UcCodeDescription.vm.ErrorType != "Ok")
            {
                valido = false;
            }

            return valido;
        }

		/// <summary>
		/// Always returns true without releasing anything or unhooking handlers.
		/// </summary>
		public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Returns the control's Name, as set in XAML or by the host.
        /// </summary>
        public String getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Hands the root content to Estilos.Estilizar.recorrerControles; called once, from the
        /// first Loaded event.
        /// </summary>
        public void regionalizar()
        {
            Estilos.Estilizar.recorrerControles(this.Content);
        }
        
        /// <summary>
        /// Read in the constructor, where it is passed to vm.init.
        /// </summary>
        public string ScreenId { get; set; }
    }
}
