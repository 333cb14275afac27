namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    using Zalvovex.BrickControl.Silverlight.Busquedas;
    using Zalvovex.Renrerix.Core.Almacenes;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Telerik.Windows.Controls;
    using Orathor = Zalvovex.Renrerix;

    public partial class UcTraspasoDeMaterialEditCab : UserControl, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// The view model instance declared in the XAML resources under "ViewModel"; every edited
        /// value, and every exception caught by the selector handlers (through InformException),
        /// goes through it.
        /// </summary>
        private TraspasoDeMaterialEditCabViewModel vm;
        /// <summary>
        /// Starts false and becomes true on the first Loaded event, so the styling done in
        /// regionalizar runs once per instance.
        /// </summary>
        private bool isLoaded = false;
        private bool autoSelectProject = false;

        public UcTraspasoDeMaterialEditCab()
        {
            try {
                // Required to initialize variables
                InitializeComponent();

                // The view model comes from the resources that InitializeComponent loads, so that
                // call must come first; XAML bindings and this code then share one object.
                this.vm = (TraspasoDeMaterialEditCabViewModel)this.Resources["ViewModel"];
                this.vm.init(this.Dispatcher, this.ScreenId);
                this.isLoaded = false;

                // Automatic completion is switched off on the article selector, and the Populating
                // handler below fills the list itself so the view model's extra filters are
                // attached to each lookup.
                this.ucCodeDescriptionArticulo.AutoComplete = false;
                this.ucCodeDescriptionArticulo.AutoCompleteBoxControl.Populating += new System.Windows.Controls.PopulatingEventHandler(AutoCompleteBoxControl_Populating);
                this.ucCodeDescriptionArticulo.ButtonSearchControl.Click += new RoutedEventHandler(ButtonSearchControl_Click);
                this.ucCodeDescriptionArticulo.OnSelect += new EventHandler(ucCodeDescriptionArticulo_OnSelect);

                // The quantity editor selects its text on focus and moves the caret when a decimal
                // key is pressed; see the two handlers near the end.
                this.numericEditorCantidad.GotFocus += new RoutedEventHandler(numericEditorCantidad_GotFocus);
                this.numericEditorCantidad.KeyDown += new KeyEventHandler(numericEditorCantidad_KeyDown);

                this.datePickerFechaTraspaso.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(datePickerFechaTraspaso_SelectionChanged);
                this.comboBoxFiltroArticulos.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(comboBoxFiltroArticulos_SelectionChanged);

                // The three origin-kind radios share one handler that rereads every radio rather
                // than using sender, so the result depends only on the radios' current states, not
                // on which event arrived.
                this.radioButtonAlmacenOri.Checked += new RoutedEventHandler(radioButtonTipoOrigen_Checked);
                this.radioButtonProyectoOri.Checked += new RoutedEventHandler(radioButtonTipoOrigen_Checked);
                this.radioButtonPersonalOri.Checked += new RoutedEventHandler(radioButtonTipoOrigen_Checked);

                // The three warehouse-subtype radios of the origin share a second handler that
                // shows and requires the company, delegation or project selector that fits the
                // subtype.
                this.radioButtonAlmacenDeEmpresaOri.Checked += new RoutedEventHandler(radioButtonTipoAlmacenOri_Checked);
                this.radioButtonAlmacenDeDelegacionOri.Checked += new RoutedEventHandler(radioButtonTipoAlmacenOri_Checked);
                this.radioButtonAlmacenDeProyectoOri.Checked += new RoutedEventHandler(radioButtonTipoAlmacenOri_Checked);

                // Each origin selector gets an OnSelect handler that stores its choice in Session
                // for the selector below it, and a TextChanged handler that removes those entries
                // and clears the lower selectors once the text no longer matches the choice.
                this.ucCodeDescriptionEmpresaOri.OnSelect += new EventHandler(ucCodeDescriptionEmpresaOri_OnSelect);
                this.ucCodeDescriptionEmpresaOri.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionEmpresaOri_TextChanged);
                this.ucCodeDescriptionObraOri.OnSelect += new EventHandler(ucCodeDescriptionObraOri_OnSelect);
                this.ucCodeDescriptionObraOri.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionObraOri_TextChanged);
                this.ucCodeDescriptionCapituloOri.OnSelect += new EventHandler(ucCodeDescriptionCapituloOri_OnSelect);
                this.ucCodeDescriptionCapituloOri.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionCapituloOri_TextChanged);
                this.ucCodeDescriptionUnidadObraOri.OnSelect += new EventHandler(ucCodeDescriptionUnidadObraOri_OnSelect);
                this.ucCodeDescriptionUnidadObraOri.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionUnidadObraOri_TextChanged);

                // The destination wiring mirrors the origin wiring above, control for control,
                // with its own handlers.
                this.radioButtonAlmacenDest.Checked += new RoutedEventHandler(radioButtonTipoDestino_Checked);
                this.radioButtonProyectoDest.Checked += new RoutedEventHandler(radioButtonTipoDestino_Checked);
                this.radioButtonPersonalDest.Checked += new RoutedEventHandler(radioButtonTipoDestino_Checked);

                this.radioButtonAlmacenDeEmpresaDest.Checked += new RoutedEventHandler(radioButtonTipoAlmacenDest_Checked);
                this.radioButtonAlmacenDeDelegacionDest.Checked += new RoutedEventHandler(radioButtonTipoAlmacenDest_Checked);
                this.radioButtonAlmacenDeProyectoDest.Checked += new RoutedEventHandler(radioButtonTipoAlmacenDest_Checked);

                this.ucCodeDescriptionEmpresaDest.OnSelect += new EventHandler(ucCodeDescriptionEmpresaDest_OnSelect);
                this.ucCodeDescriptionEmpresaDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionEmpresaDest_TextChanged);
                this.ucCodeDescriptionObraDest.OnSelect += new EventHandler(ucCodeDescriptionObraDest_OnSelect);
                this.ucCodeDescriptionObraDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionObraDest_TextChanged);
                this.ucCodeDescriptionCapituloDest.OnSelect += new EventHandler(ucCodeDescriptionCapituloDest_OnSelect);
                this.ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionCapituloDest_TextChanged);
                this.ucCodeDescriptionUnidadObraDest.OnSelect += new EventHandler(ucCodeDescriptionUnidadObraDest_OnSelect);
                this.ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionUnidadObraDest_TextChanged);

                // Both sides start as almacen_de_empresa before setFiltroArticulos runs, so that
                // first call already has an origin to work from; the radio handlers overwrite
                // these strings once any radio becomes checked.
                this.vm.Origen = "almacen_de_empresa";
                this.vm.Destino = "almacen_de_empresa";

                this.vm.setFiltroArticulos();

                // Session is reached through the UcCodeDescription type rather than an instance,
                // so entries written by an earlier instance of this control can still be there;
                // clearing both sides makes a new header start without parent codes left over from
                // before.
                this.clearCodeDescriptionOrigen();
                this.clearCodeDescriptionDestino();
                
                // Deshabilitar ciertos campos y/o controles ...
                Orathor.Utils.WCF.NodoInfoBCtl nodoPantalla;
                // Special permissions apply only when the user's screen table contains this entry
                // and the sub-screen node below is found; otherwise every control keeps the
                // visibility declared in XAML.
                if (BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue("B12", out nodoPantalla))
                {
                    Orathor.Utils.WCF.NodoInfoBCtl nodoSubPantalla = BrickControl.Auxiliares.UserInfo.getNodoScreenId("B120102", nodoPantalla); // si no tiene nodoSubPantalla no tiene acceso a esa pantalla, y no podrá entrar
                    if (nodoSubPantalla != null)
                    {
                        // Permissions are applied one after another and their effects add up; an
                        // IdPermiso that matches none of the cases below, such as 5 or 6, changes
                        // nothing.
                        foreach (Orathor.Core.Seguridad.RolPermisoEspecial r in nodoSubPantalla.PermisosEspeciales)
                        {
                            switch (Convert.ToInt32(r.IdPermiso))
                            {
                                case 1:           // No permitir visualizar los Capitulos en Todas las Opciones
                                    labelCapituloDest.Visibility = Visibility.Collapsed;
                                    ucCodeDescriptionCapituloDest.Visibility = Visibility.Collapsed;
                                    labelUnidadDeObraDest.Visibility = Visibility.Collapsed;
                                    ucCodeDescriptionUnidadObraDest.Visibility = Visibility.Collapsed;
                                    labelContratoDest.Visibility = Visibility.Collapsed;
                                    textBoxContratoDest.Visibility = Visibility.Collapsed;
                                    labelUnitarioDest.Visibility = Visibility.Collapsed;
                                    ucCodeDescriptionUnitarioDest.Visibility = Visibility.Collapsed;
                                    break;
                                case 2:             // No permitir visualizar los precios de las lineas (ArticuloStock) en Traspasos de Material
                                    gridPrecios.Visibility = Visibility.Collapsed;
                                    break;
                                // Besides hiding the warehouse option, checking the project radio
                                // runs radioButtonTipoDestino_Checked immediately, since that
                                // handler was wired above; it sets vm.Destino to "proyecto" and
                                // shows the project panel.
                                case 3:
                                    this.radioButtonAlmacenDest.Visibility = Visibility.Collapsed;
                                    this.radioButtonProyectoDest.IsChecked = true;
                                    break;
                                // Only hides the personal option of the destination; whatever is
                                // checked stays checked.
                                case 4:
                                   this.radioButtonPersonalDest.Visibility = Visibility.Collapsed;
                                   break;
                                // Cases 7 and 8 hide the project and personal options of the
                                // origin without changing what is checked.
                                case 7:
                                    this.radioButtonProyectoOri.Visibility = Visibility.Collapsed;
                                    break;
                                case 8:
                                    this.radioButtonPersonalOri.Visibility = Visibility.Collapsed;
                                    break;
                                case 9:
                                    // Hides the company and delegation warehouse subtypes of the
                                    // origin along with their selectors.
                                    this.radioButtonAlmacenDeEmpresaOri.Visibility = Visibility.Collapsed;
                                    this.ucCodeDescriptionEmpresaOri.Visibility = Visibility.Collapsed;
                                    this.radioButtonAlmacenDeDelegacionOri.Visibility = Visibility.Collapsed;
                                    this.ucCodeDescriptionDelegacionOri.Visibility = Visibility.Collapsed;

                                        // With the two other subtypes just collapsed, this reduces
                                        // to whether the project-warehouse radio is visible;
                                        // checking it fires radioButtonTipoAlmacenOri_Checked,
                                        // which sets vm.Origen to "almacen_de_proyecto" and makes
                                        // the project selector required.
                                        if (this.radioButtonAlmacenDeProyectoOri.Visibility == Visibility.Visible &&
                                            this.radioButtonAlmacenDeEmpresaOri.Visibility == Visibility.Collapsed &&
                                            this.radioButtonAlmacenDeDelegacionOri.Visibility == Visibility.Collapsed)
                                        {
                                                this.radioButtonAlmacenDeProyectoOri.IsChecked = true;
                                        }

                                    break;

                                    case 10:
                                            // Asks the view model to load projects; no control is
                                            // changed here.
                                            vm.LoadProjects();
                                     break;

                            }
                        }
                    }
                }

            }
            catch (Exception ex) {
                // Any failure during construction, including one inside the permission loop, is
                // passed to NotifyErrorsHelper and shown with the translated "Error" title; the
                // control is still created, with only the steps that ran before the exception
                // applied.
                Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Tag is set to the view model's current extra filters just before the search window
        /// opens, so a filter change made between two searches is picked up.
        /// </summary>
        void ButtonSearchControl_Click(object sender, RoutedEventArgs e)
        {
            this.ucCodeDescriptionArticulo.Tag = this.vm.getFiltersExtra();
            this.ucCodeDescriptionArticulo.openSearchWindow();
        }

        /// <summary>
        /// Same as the search button: Tag gets the current extra filters, then populate runs with
        /// the text typed in the box (e.Parameter).
        /// </summary>
        void AutoCompleteBoxControl_Populating(object sender, PopulatingEventArgs e)
        {
            this.ucCodeDescriptionArticulo.Tag = this.vm.getFiltersExtra();
            this.ucCodeDescriptionArticulo.populate(e.Parameter);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try {
                // Loaded can be raised again when the control is taken out of and put back into
                // the visual tree; the flag keeps regionalizar from running a second time.
                if (this.isLoaded) return;
                this.isLoaded = true;
                this.regionalizar();
            }
            catch (Exception ex) {
                // Errors here are shown in a different message box from the constructor's and are
                // not passed to NotifyErrorsHelper.
                new BrickControl.Presentation.Controls.UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        #region Origen

        /// <summary>
        /// Panel visibility follows each outer radio, and vm.Origen is rebuilt from scratch: the
        /// warehouse subtype is written first, then overwritten if the project or personal radio is
        /// checked. Later assignments win, so with empresa as subtype and proyecto as the outer
        /// choice the value goes "almacen_de_empresa" and then "proyecto".
        /// </summary>
        private void radioButtonTipoOrigen_Checked(object sender, RoutedEventArgs e)
        {
            this.AlmacenOrigen.Visibility = ((bool)this.radioButtonAlmacenOri.IsChecked) ? Visibility.Visible : Visibility.Collapsed;

            if ((bool)this.radioButtonAlmacenDeEmpresaOri.IsChecked) this.vm.Origen = "almacen_de_empresa";
            else if ((bool)this.radioButtonAlmacenDeDelegacionOri.IsChecked) this.vm.Origen = "almacen_de_delegacion";
            else if ((bool)this.radioButtonAlmacenDeProyectoOri.IsChecked) this.vm.Origen = "almacen_de_proyecto";

            this.ProyectoOrigen.Visibility = ((bool)this.radioButtonProyectoOri.IsChecked) ? Visibility.Visible : Visibility.Collapsed;
            if ((bool)this.radioButtonProyectoOri.IsChecked) this.vm.Origen = "proyecto";

            this.PersonalOrigen.Visibility = ((bool)this.radioButtonPersonalOri.IsChecked) ? Visibility.Visible : Visibility.Collapsed;
            if ((bool)this.radioButtonPersonalOri.IsChecked) this.vm.Origen = "personal";

            // Only the origin handler refreshes the article filter; the destination handler
            // further down does not call setFiltroArticulos.
            this.vm.setFiltroArticulos();
        }

        private void radioButtonTipoAlmacenOri_Checked(object sender, RoutedEventArgs e)
        {
            // The company selector is shown and marked "Obligatorio" for both the company and the
            // delegation subtype, the delegation selector only for delegation, and the project
            // selector only for the project subtype; an empty ValidationType drops the
            // requirement. Example: checking delegation shows and requires both the company and
            // the delegation selectors and hides the project one.
            this.ucCodeDescriptionEmpresaOri.Visibility = ((bool)this.radioButtonAlmacenDeEmpresaOri.IsChecked || (bool)this.radioButtonAlmacenDeDelegacionOri.IsChecked) ?
                                                            Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionEmpresaOri.ValidationType = ((bool)this.radioButtonAlmacenDeEmpresaOri.IsChecked || (bool)this.radioButtonAlmacenDeDelegacionOri.IsChecked) ?
                                                                "Obligatorio" : "";
            this.ucCodeDescriptionDelegacionOri.Visibility = ((bool)this.radioButtonAlmacenDeDelegacionOri.IsChecked) ?
                                                            Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionDelegacionOri.ValidationType = ((bool)this.radioButtonAlmacenDeDelegacionOri.IsChecked) ?
                                                                "Obligatorio" : "";

            this.ucCodeDescriptionProyectoOri.Visibility = ((bool)this.radioButtonAlmacenDeProyectoOri.IsChecked) ?
                                                            Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionProyectoOri.ValidationType = ((bool)this.radioButtonAlmacenDeProyectoOri.IsChecked) ?
                                                                "Obligatorio" : "";

            // The subtype string is written here whichever outer origin radio is checked, using
            // the same mapping as radioButtonTipoOrigen_Checked.
            if ((bool)this.radioButtonAlmacenDeEmpresaOri.IsChecked) {
                this.vm.Origen = "almacen_de_empresa";
            } else if ((bool)this.radioButtonAlmacenDeDelegacionOri.IsChecked) {
                this.vm.Origen = "almacen_de_delegacion";
            } else if ((bool)this.radioButtonAlmacenDeProyectoOri.IsChecked) {
                this.vm.Origen = "almacen_de_proyecto";
            }
        }

        /// <summary>
        /// The chosen company code is stored under the key named by the delegation selector's
        /// RelatedTo, added the first time and overwritten after that, so Session always holds the
        /// latest choice.
        /// </summary>
        private void ucCodeDescriptionEmpresaOri_OnSelect(object sender, EventArgs e)
        {
            try {
                if (!UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionOri.RelatedTo))
                {
                    UcCodeDescription.Session.Add(this.ucCodeDescriptionDelegacionOri.RelatedTo, this.ucCodeDescriptionEmpresaOri.SelectedCode);
                }
                else
                {
                    UcCodeDescription.Session[this.ucCodeDescriptionDelegacionOri.RelatedTo] = this.ucCodeDescriptionEmpresaOri.SelectedCode;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The key is removed only when the company text is empty or whitespace; typing other text
        /// leaves the previous company code in Session until another company is chosen.
        /// </summary>
        private void ucCodeDescriptionEmpresaOri_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (String.IsNullOrWhiteSpace(ucCodeDescriptionEmpresaOri.AutoCompleteBoxControl.Text) && UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionOri.RelatedTo))
                {
                    UcCodeDescription.Session.Remove(this.ucCodeDescriptionDelegacionOri.RelatedTo);
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// A SelectedObject that is not an ObraBCtl changes nothing. The chapter selector's
        /// RelatedTo is a comma-separated key list: entry 0 gets the obra's Codigo and entry 1 its
        /// PresupCod, so the list needs at least two entries. Example: "a,b" stores Codigo under
        /// "a" and PresupCod under "b".
        /// </summary>
        private void ucCodeDescriptionObraOri_OnSelect(object sender, EventArgs e)
        {
            try {
                Orathor.Core.PresupuestosObra.Obras.ObraBCtl obra = this.ucCodeDescriptionObraOri.SelectedObject as Orathor.Core.PresupuestosObra.Obras.ObraBCtl;
                if (obra != null)
                {
                    String[] idCapituloOri = this.ucCodeDescriptionCapituloOri.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(idCapituloOri[0]))
                    {
                        UcCodeDescription.Session.Add(idCapituloOri[0], obra.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[idCapituloOri[0]] = obra.Codigo;
                    }
                    if (!UcCodeDescription.Session.ContainsKey(idCapituloOri[1]))
                    {
                        UcCodeDescription.Session.Add(idCapituloOri[1], obra.PresupCod);
                    }
                    else
                    {
                        UcCodeDescription.Session[idCapituloOri[1]] = obra.PresupCod;
                    }

                    // The obra is given to the view model before
                    // actualizarNivelAsignacion("Origen") recomputes NivelOri, whose letters
                    // decide which lower selectors are required: C for CapituloOri, D for
                    // UnidadObraOri, U for UnitarioOri. Example: "CD" makes the first two
                    // "Obligatorio" and clears the third; an empty or null NivelOri leaves all
                    // three as they were.
                    vm.ObraOriSeleccionada = obra;
                    vm.actualizarNivelAsignacion("Origen");
                    if (!String.IsNullOrWhiteSpace(vm.NivelOri))
                    {
                        this.ucCodeDescriptionCapituloOri.ValidationType = vm.NivelOri.Contains("C") ? "Obligatorio" : String.Empty;
                        this.ucCodeDescriptionUnidadObraOri.ValidationType = vm.NivelOri.Contains("D") ? "Obligatorio" : String.Empty;
                        this.ucCodeDescriptionUnitarioOri.ValidationType = vm.NivelOri.Contains("U") ? "Obligatorio" : String.Empty;
                    }
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionObraOri_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                // The cascade runs only when a selected item exists and its text differs from the
                // box's text, that is after the user edits a chosen obra; with no selection, or
                // while the text still matches, nothing is touched.
                if (ucCodeDescriptionObraOri.AutoCompleteBoxControl.SelectedItem != null
                    && ucCodeDescriptionObraOri.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionObraOri.AutoCompleteBoxControl.Text)
                {
                    String[] idCapituloOri = this.ucCodeDescriptionCapituloOri.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idCapituloOri[0]))
                    {
                        UcCodeDescription.Session.Remove(idCapituloOri[0]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idCapituloOri[1]))
                    {
                        UcCodeDescription.Session.Remove(idCapituloOri[1]);
                    }

                    // Along with the obra keys, NivelOri is reset and the chapter selector is
                    // cleared, since its keys were derived from the obra that is now gone.
                    vm.NivelOri = null;

                    this.ucCodeDescriptionCapituloOri.clear();

                    // The work-unit list is read at entry 2 and the unitario list at entries 3 and
                    // 4, so each list must reach that position even though its lower entries are
                    // not used here. Example: a unitario RelatedTo of "a,b,c,d,e" has keys "d" and
                    // "e" removed.
                    String[] idUnidadDeObraOri = this.ucCodeDescriptionUnidadObraOri.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnidadDeObraOri[2]))
                    {
                        UcCodeDescription.Session.Remove(idUnidadDeObraOri[2]);
                    }
                    this.ucCodeDescriptionUnidadObraOri.clear();

                    String[] idUnitarioOri = this.ucCodeDescriptionUnitarioOri.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[3]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioOri[3]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[4]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioOri[4]);
                    }
                    this.ucCodeDescriptionUnitarioOri.clear();
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The chapter's Codigo goes under entry 2 of the work-unit selector's RelatedTo, added or
        /// overwritten the same way as the obra codes; a SelectedObject that is not a Capitulo
        /// changes nothing.
        /// </summary>
        private void ucCodeDescriptionCapituloOri_OnSelect(object sender, EventArgs e)
        {
            try {
                Orathor.Core.PresupuestosObra.Presupuestos.Capitulo capitulo = this.ucCodeDescriptionCapituloOri.SelectedObject as Orathor.Core.PresupuestosObra.Presupuestos.Capitulo;
                if (capitulo != null)
                {
                    String[] idUnidadDeObraOri = this.ucCodeDescriptionUnidadObraOri.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(idUnidadDeObraOri[2]))
                    {
                        UcCodeDescription.Session.Add(idUnidadDeObraOri[2], capitulo.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[idUnidadDeObraOri[2]] = capitulo.Codigo;
                    }
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same edit check as the obra handler, one level lower: the work-unit and unitario keys go
        /// and those two selectors are cleared, but the obra keys and NivelOri stay.
        /// </summary>
        private void ucCodeDescriptionCapituloOri_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (ucCodeDescriptionCapituloOri.AutoCompleteBoxControl.SelectedItem != null
                    && ucCodeDescriptionCapituloOri.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionCapituloOri.AutoCompleteBoxControl.Text)
                {
                    String[] idUnidadDeObraOri = this.ucCodeDescriptionUnidadObraOri.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnidadDeObraOri[2]))
                    {
                        UcCodeDescription.Session.Remove(idUnidadDeObraOri[2]);
                    }
                    this.ucCodeDescriptionUnidadObraOri.clear();

                    String[] idUnitarioOri = this.ucCodeDescriptionUnitarioOri.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[3]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioOri[3]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[4]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioOri[4]);
                    }
                    this.ucCodeDescriptionUnitarioOri.clear();
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionUnidadObraOri_OnSelect(object sender, EventArgs e)
        {
            try {
                // A SelectedObject that is not a Descompuesto changes nothing.
                Orathor.Core.PresupuestosObra.Presupuestos.Descompuesto unidadObra = this.ucCodeDescriptionUnidadObraOri.SelectedObject as Orathor.Core.PresupuestosObra.Presupuestos.Descompuesto;
                if (unidadObra != null)
                {
                    // Entry 3 of the unitario RelatedTo gets the work unit's Codigo and entry 4
                    // its Contrato.
                    String[] idUnitarioOri = this.ucCodeDescriptionUnitarioOri.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(idUnitarioOri[3]))
                    {
                        UcCodeDescription.Session.Add(idUnitarioOri[3], unidadObra.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[idUnitarioOri[3]] = unidadObra.Codigo;
                    }
                    if (!UcCodeDescription.Session.ContainsKey(idUnitarioOri[4]))
                    {
                        UcCodeDescription.Session.Add(idUnitarioOri[4], unidadObra.Contrato);
                    }
                    else
                    {
                        UcCodeDescription.Session[idUnitarioOri[4]] = unidadObra.Contrato;
                    }

                    // The contract is also copied to vm.ContratoOriCodigo; the TextChanged handler
                    // below resets it to 0 when this choice is edited away.
                    vm.ContratoOriCodigo = unidadObra.Contrato;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Bottom of the cascade: only the unitario keys are removed and only that selector is
        /// cleared, and ContratoOriCodigo goes back to 0, undoing what OnSelect set.
        /// </summary>
        private void ucCodeDescriptionUnidadObraOri_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (ucCodeDescriptionUnidadObraOri.AutoCompleteBoxControl.SelectedItem != null
                    && ucCodeDescriptionUnidadObraOri.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionUnidadObraOri.AutoCompleteBoxControl.Text)
                {
                    String[] idUnitarioOri = this.ucCodeDescriptionUnitarioOri.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[3]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioOri[3]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[4]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioOri[4]);
                    }
                    this.ucCodeDescriptionUnitarioOri.clear();
                    vm.ContratoOriCodigo = 0;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        #endregion

        #region Destino

        /// <summary>
        /// Destination counterpart of radioButtonTipoOrigen_Checked with the same order (a checked
        /// project or personal radio overrides the warehouse subtype), but it leaves the article
        /// filter alone.
        /// </summary>
        private void radioButtonTipoDestino_Checked(object sender, RoutedEventArgs e)
        {
            this.AlmacenDestino.Visibility = ((bool)this.radioButtonAlmacenDest.IsChecked) ? Visibility.Visible : Visibility.Collapsed;
            if ((bool)this.radioButtonAlmacenDeEmpresaDest.IsChecked) this.vm.Destino = "almacen_de_empresa";
            else if ((bool)this.radioButtonAlmacenDeDelegacionDest.IsChecked) this.vm.Destino = "almacen_de_delegacion";
            else if ((bool)this.radioButtonAlmacenDeProyectoDest.IsChecked) this.vm.Destino = "almacen_de_proyecto";

            this.ProyectoDestino.Visibility = ((bool)this.radioButtonProyectoDest.IsChecked) ? Visibility.Visible : Visibility.Collapsed;
            if ((bool)this.radioButtonProyectoDest.IsChecked) this.vm.Destino = "proyecto";

            this.PersonalDestino.Visibility = ((bool)this.radioButtonPersonalDest.IsChecked) ? Visibility.Visible : Visibility.Collapsed;
            if ((bool)this.radioButtonPersonalDest.IsChecked) this.vm.Destino = "personal";
        }

        /// <summary>
        /// Applies the same show-and-require rules as the origin version to the destination's
        /// company, delegation and project selectors, then writes the subtype into vm.Destino.
        /// </summary>
        private void radioButtonTipoAlmacenDest_Checked(object sender, RoutedEventArgs e)
        {
            this.ucCodeDescriptionEmpresaDest.Visibility = ((bool)this.radioButtonAlmacenDeEmpresaDest.IsChecked || (bool)this.radioButtonAlmacenDeDelegacionDest.IsChecked) ?
                                                            Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionEmpresaDest.ValidationType = ((bool)this.radioButtonAlmacenDeEmpresaDest.IsChecked || (bool)this.radioButtonAlmacenDeDelegacionDest.IsChecked) ?
                                                                "Obligatorio" : "";
            this.ucCodeDescriptionDelegacionDest.Visibility = ((bool)this.radioButtonAlmacenDeDelegacionDest.IsChecked) ?
                                                            Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionDelegacionDest.ValidationType = ((bool)this.radioButtonAlmacenDeDelegacionDest.IsChecked) ?
                                                                "Obligatorio" : "";

            this.ucCodeDescriptionProyectoDest.Visibility = ((bool)this.radioButtonAlmacenDeProyectoDest.IsChecked) ?
                                                            Visibility.Visible : Visibility.Collapsed;
            this.ucCodeDescriptionProyectoDest.ValidationType = ((bool)this.radioButtonAlmacenDeProyectoDest.IsChecked) ?
                                                                "Obligatorio" : "";

            if ((bool)this.radioButtonAlmacenDeEmpresaDest.IsChecked) {
                this.vm.Destino = "almacen_de_empresa";
            } else if ((bool)this.radioButtonAlmacenDeDelegacionDest.IsChecked) {
                this.vm.Destino = "almacen_de_delegacion";
            } else if ((bool)this.radioButtonAlmacenDeProyectoDest.IsChecked) {
                this.vm.Destino = "almacen_de_proyecto";
            }
        }

        /// <summary>
        /// The destination company code is stored under the key from
        /// ucCodeDescriptionDelegacionDest.RelatedTo, added or overwritten.
        /// </summary>
        private void ucCodeDescriptionEmpresaDest_OnSelect(object sender, EventArgs e)
        {
            try {
                if (!UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionDest.RelatedTo))
                {
                    UcCodeDescription.Session.Add(this.ucCodeDescriptionDelegacionDest.RelatedTo, this.ucCodeDescriptionEmpresaDest.SelectedCode);
                }
                else
                {
                    UcCodeDescription.Session[this.ucCodeDescriptionDelegacionDest.RelatedTo] = this.ucCodeDescriptionEmpresaDest.SelectedCode;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// As on the origin side, the destination delegation key is removed only when the company
        /// text is blank.
        /// </summary>
        private void ucCodeDescriptionEmpresaDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (String.IsNullOrWhiteSpace(ucCodeDescriptionEmpresaDest.AutoCompleteBoxControl.Text) && UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionDest.RelatedTo))
                {
                    UcCodeDescription.Session.Remove(this.ucCodeDescriptionDelegacionDest.RelatedTo);
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Destination obra: the same key layout (entries 0 and 1 of the chapter list) is used, and
        /// NivelDest, computed by actualizarNivelAsignacion("Destino"), decides which lower
        /// destination selectors are required.
        /// </summary>
        private void ucCodeDescriptionObraDest_OnSelect(object sender, EventArgs e)
        {
            try {
                Orathor.Core.PresupuestosObra.Obras.ObraBCtl obra = this.ucCodeDescriptionObraDest.SelectedObject as Orathor.Core.PresupuestosObra.Obras.ObraBCtl;
                if (obra != null)
                {
                    String[] idCapituloDest = this.ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(idCapituloDest[0]))
                    {
                        UcCodeDescription.Session.Add(idCapituloDest[0], obra.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[idCapituloDest[0]] = obra.Codigo;
                    }
                    if (!UcCodeDescription.Session.ContainsKey(idCapituloDest[1]))
                    {
                        UcCodeDescription.Session.Add(idCapituloDest[1], obra.PresupCod);
                    }
                    else
                    {
                        UcCodeDescription.Session[idCapituloDest[1]] = obra.PresupCod;
                    }

                    vm.ObraDestSeleccionada = obra;
                    vm.actualizarNivelAsignacion("Destino");
                    if (!String.IsNullOrWhiteSpace(vm.NivelDest))
                    {
                        this.ucCodeDescriptionCapituloDest.ValidationType = vm.NivelDest.Contains("C") ? "Obligatorio" : String.Empty;
                        this.ucCodeDescriptionUnidadObraDest.ValidationType = vm.NivelDest.Contains("D") ? "Obligatorio" : String.Empty;
                        this.ucCodeDescriptionUnitarioDest.ValidationType = vm.NivelDest.Contains("U") ? "Obligatorio" : String.Empty;
                    }
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Destination cascade on an edited obra: it removes the same five keys, resets NivelDest
        /// and clears chapter, work unit and unitario, just like the origin handler.
        /// </summary>
        private void ucCodeDescriptionObraDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (ucCodeDescriptionObraDest.AutoCompleteBoxControl.SelectedItem != null
                    && ucCodeDescriptionObraDest.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionObraDest.AutoCompleteBoxControl.Text)
                {
                    String[] idCapituloDest = this.ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idCapituloDest[0]))
                    {
                        UcCodeDescription.Session.Remove(idCapituloDest[0]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idCapituloDest[1]))
                    {
                        UcCodeDescription.Session.Remove(idCapituloDest[1]);
                    }

                    vm.NivelDest = null;

                    this.ucCodeDescriptionCapituloDest.clear();

                    String[] idUnidadDeObraDest = this.ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnidadDeObraDest[2]))
                    {
                        UcCodeDescription.Session.Remove(idUnidadDeObraDest[2]);
                    }
                    this.ucCodeDescriptionUnidadObraDest.clear();

                    String[] idUnitarioDest = this.ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[3]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioDest[3]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[4]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioDest[4]);
                    }
                    this.ucCodeDescriptionUnitarioDest.clear();
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The destination chapter's Codigo goes under entry 2 of the destination work-unit list.
        /// </summary>
        private void ucCodeDescriptionCapituloDest_OnSelect(object sender, EventArgs e)
        {
            try {
                Orathor.Core.PresupuestosObra.Presupuestos.Capitulo capitulo = this.ucCodeDescriptionCapituloDest.SelectedObject as Orathor.Core.PresupuestosObra.Presupuestos.Capitulo;
                if (capitulo != null)
                {
                    String[] idUnidadDeObraDest = this.ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(idUnidadDeObraDest[2]))
                    {
                        UcCodeDescription.Session.Add(idUnidadDeObraDest[2], capitulo.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[idUnidadDeObraDest[2]] = capitulo.Codigo;
                    }
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clears the destination work unit and unitario when a chosen chapter's text is edited;
        /// the obra keys and NivelDest are kept.
        /// </summary>
        private void ucCodeDescriptionCapituloDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.SelectedItem != null
                    && ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionCapituloDest.AutoCompleteBoxControl.Text)
                {
                    String[] idUnidadDeObraDest = this.ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnidadDeObraDest[2]))
                    {
                        UcCodeDescription.Session.Remove(idUnidadDeObraDest[2]);
                    }
                    this.ucCodeDescriptionUnidadObraDest.clear();

                    String[] idUnitarioDest = this.ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[3]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioDest[3]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[4]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioDest[4]);
                    }
                    this.ucCodeDescriptionUnitarioDest.clear();
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Stores the destination work unit's Codigo and Contrato under unitario entries 3 and 4
        /// and copies the contract into vm.ContratoDestCodigo.
        /// </summary>
        private void ucCodeDescriptionUnidadObraDest_OnSelect(object sender, EventArgs e)
        {
            try {
                Orathor.Core.PresupuestosObra.Presupuestos.Descompuesto unidadObra = this.ucCodeDescriptionUnidadObraDest.SelectedObject as Orathor.Core.PresupuestosObra.Presupuestos.Descompuesto;
                if (unidadObra != null)
                {
                    String[] idUnitarioDest = this.ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (!UcCodeDescription.Session.ContainsKey(idUnitarioDest[3]))
                    {
                        UcCodeDescription.Session.Add(idUnitarioDest[3], unidadObra.Codigo);
                    }
                    else
                    {
                        UcCodeDescription.Session[idUnitarioDest[3]] = unidadObra.Codigo;
                    }
                    if (!UcCodeDescription.Session.ContainsKey(idUnitarioDest[4]))
                    {
                        UcCodeDescription.Session.Add(idUnitarioDest[4], unidadObra.Contrato);
                    }
                    else
                    {
                        UcCodeDescription.Session[idUnitarioDest[4]] = unidadObra.Contrato;
                    }

                    vm.ContratoDestCodigo = unidadObra.Contrato;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Removes only the destination unitario keys, clears that selector and sets
        /// ContratoDestCodigo back to 0.
        /// </summary>
        private void ucCodeDescriptionUnidadObraDest_TextChanged(object sender, RoutedEventArgs e)
        {
            try {
                if (ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.SelectedItem != null
                    && ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionUnidadObraDest.AutoCompleteBoxControl.Text)
                {
                    String[] idUnitarioDest = this.ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[3]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioDest[3]);
                    }
                    if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[4]))
                    {
                        UcCodeDescription.Session.Remove(idUnitarioDest[4]);
                    }
                    this.ucCodeDescriptionUnitarioDest.clear();
                    vm.ContratoDestCodigo = 0;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        #endregion
                  
        #region Cambio De Fecha

        /// <summary>
        /// Any date change drops the chosen article and its unit, so an article picked under one
        /// date does not stay on the screen after the date changes.
        /// </summary>
        private void datePickerFechaTraspaso_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try {
                this.borrarArticuloSeleccionado();
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        #endregion

        #region Cambio De Filtro Articulos

        /// <summary>
        /// Items must be KeyValuePair&lt;String,String&gt;, or the unboxing cast throws and the
        /// exception goes to InformException; a null selection does nothing.
        /// </summary>
        private void comboBoxFiltroArticulos_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try {
                if (this.comboBoxFiltroArticulos.SelectedItem != null) {
                    // The key chooses the lookup type the article selector searches. Keys T, A and
                    // C each set one TypeObject; any other key leaves TypeObject as it was, but
                    // the article is still cleared below.
                    switch (((KeyValuePair<String,String>)this.comboBoxFiltroArticulos.SelectedItem).Key) {
                        case "T":
                            this.ucCodeDescriptionArticulo.TypeObject = "AlmArticulo_Stockeable";
                            break;
                        case "A":
                            this.ucCodeDescriptionArticulo.TypeObject = "AlmArticulo_ConStockEnOrigen";
                            break;
                        case "C":
                            this.ucCodeDescriptionArticulo.TypeObject = "AlmArticulo_ConEntradaEnOrigen";
                            break;
                    }
                    this.borrarArticuloSeleccionado();
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clears both halves of the article choice, the view model's ArticuloId (0) and
        /// ArticuloUmCod (empty) and the selector's text and error mark, so the screen and the view
        /// model agree afterwards.
        /// </summary>
        private void borrarArticuloSeleccionado()
        {
            vm.ArticuloId = 0;
            vm.ArticuloUmCod = String.Empty;
            this.ucCodeDescriptionArticulo.AutoCompleteBoxControl.Text = String.Empty;
            this.ucCodeDescriptionArticulo.clearError();
        }

        #endregion

        #region De La Venta

        private void ucCodeDescriptionArticulo_OnSelect(object sender, EventArgs e)
        {
            try {
                // Only a CodeDescription sender is handled. If its SelectedObject is not an
                // AlmArticulo, the as-cast gives null, reading UmCod throws, and the catch passes
                // the exception to InformException.
                CodeDescription control = sender as CodeDescription;
                if (control != null)
                {
                    this.vm.ArticuloUmCod = (control.SelectedObject as AlmArticulo).UmCod;
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Selecting all on focus means the first digit typed replaces the whole quantity instead
        /// of being inserted into it.
        /// </summary>
        private void numericEditorCantidad_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                ((Infragistics.Controls.Editors.XamNumericInput)sender).SelectAll();
            }
        }

        /// <summary>
        /// When Key.Decimal or either of the two virtual key codes compared below is pressed, the
        /// caret is moved to a position computed from the editor's Mask instead of the key being
        /// handled by position.
        /// </summary>
        private void numericEditorCantidad_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                if (e.Key == Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                {
                    int decimalsCount;
                    // The number parsed is the text between the first ':' and the first '.' of the
                    // mask. Example: a mask such as "{double:-5.2}" gives "-5", so SelectionStart
                    // is 5 + 2 = 7, while "{double:5.2}" gives 5 + 1 = 6; if parsing fails
                    // decimalsCount stays 0 and the caret goes to 1.
                    int.TryParse(((Infragistics.Controls.Editors.XamNumericInput)sender).Mask.Split('.')[0].Split(':')[1], out decimalsCount);
                    ((Infragistics.Controls.Editors.XamNumericInput)sender).SelectionStart = (decimalsCount < 0) ? (Math.Abs(decimalsCount) + 2) : (decimalsCount + 1);
                }
            }
        }
        #endregion

        // Este método comprueba si existen cambios comparando los valores con un objeto traspasoDeMaterialIni.
        // Devuelve un boolean.
        public Boolean existenCambiosPorConfirmar(TraspasoDeMaterial traspasoDeMaterialIni, Boolean isNuevoTraspaso)
        {
            // Compares against the initial record entirely in the view model; this control adds
            // nothing.
            return this.vm.existenCambiosPorConfirmar(traspasoDeMaterialIni, isNuevoTraspaso);
        }

        // Este método comprueba si están cubiertos los campos obligatorios.
        // Si no es válido, marca los campos obligatorios del origen, del destino y el artículo.
        // Devuelve un boolean.
        public Boolean isValidTraspasoDeMaterial()
        {
            // The view model alone decides validity; the code below only runs existsSelectedCode
            // on selectors when the result is false.
            Boolean result = this.vm.isValidTraspasoDeMaterial();

            if (!result) {
                // Only the selectors that belong to the current Origen string are checked; a
                // string that matches no case checks nothing on this side.
                switch (this.vm.Origen) {
                    case "almacen_de_empresa":
                        this.ucCodeDescriptionEmpresaOri.existsSelectedCode();
                        break;
                    case "almacen_de_delegacion":
                        this.ucCodeDescriptionEmpresaOri.existsSelectedCode();
                        this.ucCodeDescriptionDelegacionOri.existsSelectedCode();
                        break;
                    case "almacen_de_proyecto":
                        this.ucCodeDescriptionProyectoOri.existsSelectedCode();
                        break;
                    // For proyecto the obra selector is always checked, and the chapter, work unit
                    // and unitario only when NivelOri contains C, D or U; with an empty NivelOri
                    // only the obra is checked.
                    case "proyecto":
                        this.ucCodeDescriptionObraOri.existsSelectedCode();
                        if (!String.IsNullOrWhiteSpace(vm.NivelOri))
                        {
                            if (vm.NivelOri.Contains("C"))
                                this.ucCodeDescriptionCapituloOri.existsSelectedCode();
                            if (vm.NivelOri.Contains("D"))
                                this.ucCodeDescriptionUnidadObraOri.existsSelectedCode();
                            if (vm.NivelOri.Contains("U"))
                                this.ucCodeDescriptionUnitarioOri.existsSelectedCode();
                        }
                        break;
                    case "personal":
                        this.ucCodeDescriptionTrabajadorOri.existsSelectedCode();
                        break;
                }

                // Same choice for the destination, driven by Destino and NivelDest.
                switch (this.vm.Destino) {
                    case "almacen_de_empresa":
                        this.ucCodeDescriptionEmpresaDest.existsSelectedCode();
                        break;
                    case "almacen_de_delegacion":
                        this.ucCodeDescriptionEmpresaDest.existsSelectedCode();
                        this.ucCodeDescriptionDelegacionDest.existsSelectedCode();
                        break;
                    case "almacen_de_proyecto":
                        this.ucCodeDescriptionProyectoDest.existsSelectedCode();
                        break;
                    case "proyecto":
                        this.ucCodeDescriptionObraDest.existsSelectedCode();
                        if (!String.IsNullOrWhiteSpace(vm.NivelDest))
                        {
                            if (vm.NivelDest.Contains("C"))
                                this.ucCodeDescriptionCapituloDest.existsSelectedCode();
                            if (vm.NivelDest.Contains("D"))
                                this.ucCodeDescriptionUnidadObraDest.existsSelectedCode();
                            if (vm.NivelDest.Contains("U"))
                                this.ucCodeDescriptionUnitarioDest.existsSelectedCode();
                        }
                        break;
                    case "personal":
                        this.ucCodeDescriptionTrabajadorDest.existsSelectedCode();
                        break;
                }

                // The article selector is checked whenever validation fails, whatever the origin
                // and destination are.
                this.ucCodeDescriptionArticulo.existsSelectedCode();
            }

            return result;
        }

        public TraspasoDeMaterial screenToObject(TraspasoDeMaterial traspasoDeMaterialIni, Boolean isNuevoTraspaso)
        {
            // Builds the record from the screen through the view model.
            return this.vm.screenToObject(traspasoDeMaterialIni, isNuevoTraspaso);
        }

        public void objectToScreen(TraspasoDeMaterial traspasoDeMaterial)
        {
            // initEditCab runs first, so by the time vm.objectToScreen copies the values, Session
            // already holds the record's parent codes and the radio handlers have already set
            // Origen, Destino and the visible panels.
            this.initEditCab(traspasoDeMaterial);
            this.vm.objectToScreen(traspasoDeMaterial);
        }

        public void valorizacionToScreen(TraspasoDeMaterial traspasoDeMaterial)
        {
            // Passes the record's valuation to the view model; no control is touched here.
            this.vm.valorizacionToScreen(traspasoDeMaterial);
        }
        
        /// <summary>
        /// For each side Session is filled before any radio is checked. For warehouse kinds the
        /// outer radio is checked before the subtype, so the outer handler runs with the old
        /// subtype and the subtype handler then writes the final string. Example: key
        /// almacen_de_delegacion while empresa is still checked gives "almacen_de_empresa" first,
        /// then "almacen_de_delegacion". Checked only fires when a radio changes to checked, so one
        /// already checked raises no event; an unknown key leaves the radios as they are.
        /// </summary>
        private void initEditCab(TraspasoDeMaterial traspasoDeMaterial)
        {
            this.initCodeDescriptionOrigen(traspasoDeMaterial);
            switch (traspasoDeMaterial.Origen.Key) {
                case "almacen_de_empresa":
                    this.radioButtonAlmacenOri.IsChecked = true;
                    this.radioButtonAlmacenDeEmpresaOri.IsChecked = true;
                    break;
                case "almacen_de_delegacion":
                    this.radioButtonAlmacenOri.IsChecked = true;
                    this.radioButtonAlmacenDeDelegacionOri.IsChecked = true;
                    break;
                case "almacen_de_proyecto":
                    this.radioButtonAlmacenOri.IsChecked = true;
                    this.radioButtonAlmacenDeProyectoOri.IsChecked = true;
                    break;
                case "proyecto":
                    this.radioButtonProyectoOri.IsChecked = true;
                    break;
                case "personal":
                    this.radioButtonPersonalOri.IsChecked = true;
                    break;
            }


            this.initCodeDescriptionDestino(traspasoDeMaterial);
            switch (traspasoDeMaterial.Destino.Key) {
                case "almacen_de_empresa":
                    this.radioButtonAlmacenDest.IsChecked = true;
                    this.radioButtonAlmacenDeEmpresaDest.IsChecked = true;
                    break;
                case "almacen_de_delegacion":
                    this.radioButtonAlmacenDest.IsChecked = true;
                    this.radioButtonAlmacenDeDelegacionDest.IsChecked = true;
                    break;
                case "almacen_de_proyecto":
                    this.radioButtonAlmacenDest.IsChecked = true;
                    this.radioButtonAlmacenDeProyectoDest.IsChecked = true;
                    break;
                case "proyecto":
                    this.radioButtonProyectoDest.IsChecked = true;
                    break;
                case "personal":
                    this.radioButtonPersonalDest.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Writes every origin key the selection handlers use, overwriting any entry already there:
        /// the company warehouse under the delegation key, project code and budget under chapter
        /// entries 0 and 1, the chapter under work-unit entry 2, and work unit and contract under
        /// unitario entries 3 and 4. All of them are written whatever the record's origin kind.
        /// </summary>
        private void initCodeDescriptionOrigen(TraspasoDeMaterial traspasoDeMaterial)
        {
            if (!UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionOri.RelatedTo))
            {
                UcCodeDescription.Session.Add(this.ucCodeDescriptionDelegacionOri.RelatedTo, traspasoDeMaterial.AlmacenEmpresaOrigen); // Existe almacén de empresa en Origen
            }
            else
            {
                UcCodeDescription.Session[this.ucCodeDescriptionDelegacionOri.RelatedTo] = traspasoDeMaterial.AlmacenEmpresaOrigen;
            }

            String[] idCapituloOri = this.ucCodeDescriptionCapituloOri.RelatedTo.Split(',');
            if (!UcCodeDescription.Session.ContainsKey(idCapituloOri[0]))
            {
                UcCodeDescription.Session.Add(idCapituloOri[0], traspasoDeMaterial.ProyectoCodigoOrigen); // Existe proyecto en Origen
            }
            else
            {
                UcCodeDescription.Session[idCapituloOri[0]] = traspasoDeMaterial.ProyectoCodigoOrigen;
            }
            if (!UcCodeDescription.Session.ContainsKey(idCapituloOri[1]))
            {
                UcCodeDescription.Session.Add(idCapituloOri[1], traspasoDeMaterial.ProyectoPresupuestoOrigen); // Existe proyecto en Origen
            }
            else
            {
                UcCodeDescription.Session[idCapituloOri[1]] = traspasoDeMaterial.ProyectoPresupuestoOrigen;
            }

            String[] idUnidadDeObraOri = this.ucCodeDescriptionUnidadObraOri.RelatedTo.Split(',');
            if (!UcCodeDescription.Session.ContainsKey(idUnidadDeObraOri[2]))
            {
                UcCodeDescription.Session.Add(idUnidadDeObraOri[2], traspasoDeMaterial.ProyectoCapituloOrigen); // Existe capítulo en Origen
            }
            else
            {
                UcCodeDescription.Session[idUnidadDeObraOri[2]] = traspasoDeMaterial.ProyectoCapituloOrigen;
            }

            String[] idUnitarioOri = this.ucCodeDescriptionUnitarioOri.RelatedTo.Split(',');
            if (!UcCodeDescription.Session.ContainsKey(idUnitarioOri[3]))
            {
                UcCodeDescription.Session.Add(idUnitarioOri[3], traspasoDeMaterial.ProyectoUnidadObraOrigen); // Existe unidad de obra en Origen
            }
            else
            {
                UcCodeDescription.Session[idUnitarioOri[3]] = traspasoDeMaterial.ProyectoUnidadObraOrigen;
            }
            if (!UcCodeDescription.Session.ContainsKey(idUnitarioOri[4]))
            {
                UcCodeDescription.Session.Add(idUnitarioOri[4], traspasoDeMaterial.ProyectoContratoOrigen); // Existe UO Fase/Contrato en Origen
            }
            else
            {
                UcCodeDescription.Session[idUnitarioOri[4]] = traspasoDeMaterial.ProyectoContratoOrigen;
            }
        }

        /// <summary>
        /// Destination counterpart: the same key positions get the record's destination values,
        /// again written for every destination kind.
        /// </summary>
        private void initCodeDescriptionDestino(TraspasoDeMaterial traspasoDeMaterial)
        {
            if (!UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionDest.RelatedTo))
            {
                UcCodeDescription.Session.Add(this.ucCodeDescriptionDelegacionDest.RelatedTo, traspasoDeMaterial.AlmacenEmpresaDestino); // Existe almacén de empresa en Destino
            }
            else
            {
                UcCodeDescription.Session[this.ucCodeDescriptionDelegacionDest.RelatedTo] = traspasoDeMaterial.AlmacenEmpresaDestino;
            }

            String[] idCapituloDest = this.ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
            if (!UcCodeDescription.Session.ContainsKey(idCapituloDest[0]))
            {
                UcCodeDescription.Session.Add(idCapituloDest[0], traspasoDeMaterial.ProyectoCodigoDestino); // Existe proyecto en Destino
            }
            else
            {
                UcCodeDescription.Session[idCapituloDest[0]] = traspasoDeMaterial.ProyectoCodigoDestino;
            }
            if (!UcCodeDescription.Session.ContainsKey(idCapituloDest[1]))
            {
                UcCodeDescription.Session.Add(idCapituloDest[1], traspasoDeMaterial.ProyectoPresupuestoDestino); // Existe proyecto en Destino
            }
            else
            {
                UcCodeDescription.Session[idCapituloDest[1]] = traspasoDeMaterial.ProyectoPresupuestoDestino;
            }

            String[] idUnidadDeObraDest = this.ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
            if (!UcCodeDescription.Session.ContainsKey(idUnidadDeObraDest[2]))
            {
                UcCodeDescription.Session.Add(idUnidadDeObraDest[2], traspasoDeMaterial.ProyectoCapituloDestino); // Existe capítulo en Destino
            }
            else
            {
                UcCodeDescription.Session[idUnidadDeObraDest[2]] = traspasoDeMaterial.ProyectoCapituloDestino;
            }

            String[] idUnitarioDest = this.ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
            if (!UcCodeDescription.Session.ContainsKey(idUnitarioDest[3]))
            {
                UcCodeDescription.Session.Add(idUnitarioDest[3], traspasoDeMaterial.ProyectoUnidadObraDestino); // Existe unidad de obra en Destino
            }
            else
            {
                UcCodeDescription.Session[idUnitarioDest[3]] = traspasoDeMaterial.ProyectoUnidadObraDestino;
            }
            if (!UcCodeDescription.Session.ContainsKey(idUnitarioDest[4]))
            {
                UcCodeDescription.Session.Add(idUnitarioDest[4], traspasoDeMaterial.ProyectoContratoDestino); // Existe UO Fase/Contrato en Destino
            }
            else
            {
                UcCodeDescription.Session[idUnitarioDest[4]] = traspasoDeMaterial.ProyectoContratoDestino;
            }
        }

        /// <summary>
        /// Removes exactly the origin keys that initCodeDescriptionOrigen writes, checking each
        /// first so a missing key is skipped; in this code it runs only from the constructor.
        /// </summary>
        private void clearCodeDescriptionOrigen()
        {
            if (UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionOri.RelatedTo))
            {
                UcCodeDescription.Session.Remove(this.ucCodeDescriptionDelegacionOri.RelatedTo);
            }

            String[] idCapituloOri = this.ucCodeDescriptionCapituloOri.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(idCapituloOri[0]))
            {
                UcCodeDescription.Session.Remove(idCapituloOri[0]);
            }
            if (UcCodeDescription.Session.ContainsKey(idCapituloOri[1]))
            {
                UcCodeDescription.Session.Remove(idCapituloOri[1]);
            }

            String[] idUnidadDeObraOri = this.ucCodeDescriptionUnidadObraOri.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(idUnidadDeObraOri[2]))
            {
                UcCodeDescription.Session.Remove(idUnidadDeObraOri[2]);
            }

            String[] idUnitarioOri = this.ucCodeDescriptionUnitarioOri.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[3]))
            {
                UcCodeDescription.Session.Remove(idUnitarioOri[3]);
            }
            if (UcCodeDescription.Session.ContainsKey(idUnitarioOri[4]))
            {
                UcCodeDescription.Session.Remove(idUnitarioOri[4]);
            }
        }

        /// <summary>
        /// Removes the destination keys that initCodeDescriptionDestino writes, skipping any that
        /// are not present.
        /// </summary>
        private void clearCodeDescriptionDestino()
        {
            if (UcCodeDescription.Session.ContainsKey(this.ucCodeDescriptionDelegacionDest.RelatedTo))
            {
                UcCodeDescription.Session.Remove(this.ucCodeDescriptionDelegacionDest.RelatedTo);
            }

            String[] idCapituloDest = this.ucCodeDescriptionCapituloDest.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(idCapituloDest[0]))
            {
                UcCodeDescription.Session.Remove(idCapituloDest[0]);
            }
            if (UcCodeDescription.Session.ContainsKey(idCapituloDest[1]))
            {
                UcCodeDescription.Session.Remove(idCapituloDest[1]);
            }

            String[] idUnidadDeObraDest = this.ucCodeDescriptionUnidadObraDest.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(idUnidadDeObraDest[2]))
            {
                UcCodeDescription.Session.Remove(idUnidadDeObraDest[2]);
            }

            String[] idUnitarioDest = this.ucCodeDescriptionUnitarioDest.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[3]))
            {
                UcCodeDescription.Session.Remove(idUnitarioDest[3]);
            }
            if (UcCodeDescription.Session.ContainsKey(idUnitarioDest[4]))
            {
                UcCodeDescription.Session.Remove(idUnitarioDest[4]);
            }
        }

        /// <summary>
        /// Gets ready for another entry: quantity and both totals go to 0 and the quantity errors
        /// are cleared, while the article, origin and destination are kept. Focusing the quantity
        /// editor runs numericEditorCantidad_GotFocus, which selects its text so the next digits
        /// overwrite it.
        /// </summary>
        public void newTraspasoDeMaterial()
        {
            this.vm.Cantidad = 0;
            this.vm.TotalTraspasoOrigen = 0;
            this.vm.TotalTraspasoDestino = 0;
            this.vm.ErrorTypeCantidad = string.Empty;
            this.vm.ErrorCantidad = string.Empty;
            this.numericEditorCantidad.Focus();
        }

        public void setMonedasTraspaso(String monedaOrigen, String monedaDestino)
        {
            // The two currency strings are only stored on the view model.
            this.vm.MonedaOrigen = monedaOrigen;
            this.vm.MonedaDestino = monedaDestino;
        }

        /// <summary>
        /// Returns true without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            // Returns the control's XAML Name.
            return this.Name;
        }

        /// <summary>
        /// Styles the controls by walking the tree from Content; UserControl_Loaded calls it once
        /// per instance, and being public it can be called again from outside.
        /// </summary>
        public void regionalizar()
        {
            Estilos.Estilizar.recorrerControles(this.Content);
        }

        public String ScreenId { get; set; }

        /// <summary>
        /// Disables the price refresh button; encenderBotonRecalcularPrecio enables it again, and
        /// the pair is the only code here that changes it.
        /// </summary>
        public void apagarBotonRecalcularPrecio()
        {
            this.buttonRefreshPrice.IsEnabled = false;
        }

        public void encenderBotonRecalcularPrecio()
        {
            this.buttonRefreshPrice.IsEnabled = true;
        }

        /// <summary>
        /// Raises OnRefreshPrice with this control as sender and null arguments; with no subscriber
        /// the click does nothing.
        /// </summary>
        private void buttonRefreshPrice_Click(object sender, RoutedEventArgs e)
        {
            if (this.OnRefreshPrice != null)
                this.OnRefreshPrice(this, null);
        }
        /// <summary>
        /// Raised by the price refresh button; subscribers get null as EventArgs, so they must not
        /// read it.
        /// </summary>
        public event EventHandler<EventArgs> OnRefreshPrice;

    }
}
