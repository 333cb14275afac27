/*
 * Lets the user pick where an expense is imputed: either a project with a chapter, decomposed unit
 * and unit price below it, or a warehouse. When a chooser's selection is confirmed, its codes go
 * into the shared UcCodeDescription.Session dictionary under keys listed in the next chooser's
 * comma-separated RelatedTo. Editing a higher level's text removes those keys and clears the
 * levels below. Handlers are attached in UserControl_Loaded, not in the constructors. Accepting
 * runs datosOK, then nivelesOk when outside warehouse mode and respetarNivelImputacion is set,
 * before the view model raises Aceptar and the ChildWindow closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos
{
    public partial class UcImputacionObraCodeDes : UserControl
    {
        /// <summary>
        /// The instance declared in the XAML resources, shared with the bindings. The cast throws
        /// if that resource is another type.
        /// </summary>
        private ImputacionObraViewModelCodeDes vm;
        /// <summary>
        /// When false, accepting skips nivelesOk, so levels the view model lists as required are
        /// not enforced. Warehouse mode never checks them either way.
        /// </summary>
        private bool respetarNivelImputacion;

        /// <summary>
        /// Level enforcement is on by default. Selection and text handlers are attached later in
        /// UserControl_Loaded, so nothing reacts to input before the control loads.
        /// </summary>
        public UcImputacionObraCodeDes()
        {
            InitializeComponent();
            vm = (ImputacionObraViewModelCodeDes)Resources["ViewModel"];
            vm.init(Dispatcher);

            respetarNivelImputacion = true;
            Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Passing false makes accept need only a valid project, as long as typed lower-level text
        /// still matches existing codes.
        /// </summary>
        public UcImputacionObraCodeDes(Boolean respetarNivelImputacion)
        {
            InitializeComponent();
            vm = (ImputacionObraViewModelCodeDes)Resources["ViewModel"];
            vm.init(Dispatcher);

            this.respetarNivelImputacion = respetarNivelImputacion;
            Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Establece la visibilidad del check de impuitacion a almacen como visible
        /// </summary>
        public void setImpAlmacenVisible()
        {
            // Starts unchecked, so datosOK keeps validating the chapter, decomposed and unit
            // choosers until the user opts into warehouse mode.
            vm.AlmacenChecked = false;
            vm.AlmacenVisibility = Visibility.Visible;
        }
        public event EventHandler Aceptar;

        /// <summary>
        /// The value is read once in UserControl_Loaded and copied into the view model. The change
        /// callback does nothing, so a later change reaches the view model only if Loaded runs
        /// again.
        /// </summary>
        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Id.
        public static readonly DependencyProperty IdProperty =
            DependencyProperty.Register("Id", typeof(string), typeof(UcImputacionObraCodeDes), new PropertyMetadata(new PropertyChangedCallback(IdChangedCallback)));

        private static void IdChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }      

        /// <summary>
        /// Returns false when no existing project is selected. Outside warehouse mode it also
        /// returns false when the chapter, decomposed or unit box holds text that doesn't match an
        /// existing code. Empty boxes pass here, and whether a level is required is left to
        /// nivelesOk. Every check runs even after one fails, so each existsSelectedCode call is
        /// still made.
        /// </summary>
        private bool datosOK()
        {
            bool ok = true;
            if (!ucCodeDescriptionObra.existsSelectedCode())
            {                
                ok = false;
            }

            // Comprobaciones de existencia en codedescription si no es imputacion a almacen
            if (!vm.AlmacenChecked)
            {
                // For example, typed text with no matching selection fails, while an empty chapter
                // box is skipped.
                if (!ucCodeDescriptionCapitulo.AutoCompleteBoxControl.Text.Equals(String.Empty) && !ucCodeDescriptionCapitulo.existsSelectedCode())
                {                    
                    ok = false;
                }

                if (!ucCodeDescriptionDescompuesto.AutoCompleteBoxControl.Text.Equals(String.Empty) && !ucCodeDescriptionDescompuesto.existsSelectedCode())
                {                    
                    ok = false;
                }

                if (!ucCodeDescriptionUnitario.AutoCompleteBoxControl.Text.Equals(String.Empty) && !ucCodeDescriptionUnitario.existsSelectedCode())
                {                    
                    ok = false;
                }
            }

            return ok;
        }

        /// <summary>
        /// An empty project code fails at once. Otherwise a missing budget code is filled from the
        /// first of the project's budgets flagged ObrTPreCos, and it fails if none is flagged. Each
        /// level listed in vm._niveles then needs a non-blank code. Failures don't return early, so
        /// every missing level's chooser gets its existsSelectedCode call. Because PresuCod may be
        /// filled here, this has a side effect on the view model before aceptar runs.
        /// </summary>
        private bool nivelesOk()
        {            
            if (vm.ObraCod.Trim().Equals(String.Empty))
            {
                ucCodeDescriptionObra.existsSelectedCode();
                return false;
            }

            bool ok = true;

            if (vm.PresuCod.Equals(String.Empty))
            {
                if (!vm.ObraCod.Trim().Equals(String.Empty))
                {
                    foreach (Presupuesto presu in vm.ObraSelected.Presupuestos)
                    {
                        if (presu.ObrTPreCos == true)
                        {
                            vm.PresuCod = presu.TPreCod;
                            break;
                        }
                    }
                    if (vm.PresuCod.Equals(String.Empty)) ok = false;
                }
                else
                    ok = false;
            }


            // Comprobacion de obligatoriedad de relleno
            if (vm._niveles.Contains("C"))
            {
                // A null or whitespace-only chapter code counts as missing. For example, with C
                // and U listed, a chosen chapter and a blank unit still return false and touch
                // only the unit chooser.
                if (vm.CapituloCod == null || vm.CapituloCod.Trim().Equals(String.Empty))
                {
                    ucCodeDescriptionCapitulo.existsSelectedCode();
                    ok = false;
                }
            }

            if (vm._niveles.Contains("D"))
            {
                // Same rule for the decomposed unit when D is listed.
                if (vm.DescompCod == null || vm.DescompCod.Trim().Equals(String.Empty))
                {
                    ucCodeDescriptionDescompuesto.existsSelectedCode();
                    ok = false;
                }
            }

            if (vm._niveles.Contains("U"))
            {
                // Same rule for the unit price when U is listed.
                if (vm.UnitarioCod == null || vm.UnitarioCod.Trim().Equals(String.Empty))
                {
                    ucCodeDescriptionUnitario.existsSelectedCode();
                    ok = false;
                }
            }


            return ok;
        }

        /// <summary>
        /// Resets the view model, gives it this control's Id, then calls init again with the
        /// dispatcher. Afterwards it attaches the Escape, warehouse checkbox, selection,
        /// text-change and project text-input handlers. Any failure during setup is shown in a
        /// message box instead of propagating.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.clean();

                vm.Id = Id;
                vm.init(Dispatcher);

                KeyDown += new KeyEventHandler(UcImputacionObraCodeDes_KeyDown);

                checkBoxAlmacen.Checked += new RoutedEventHandler(checkBoxAlmacen_Checked);
                ucCodeDescriptionObra.OnSelect += new EventHandler(ucCodeDescriptionObra_OnSelect);
                ucCodeDescriptionCapitulo.OnSelect += new EventHandler(ucCodeDescriptionCapitulo_OnSelect);
                ucCodeDescriptionDescompuesto.OnSelect += new EventHandler(ucCodeDescriptionDescompuesto_OnSelect);

                ucCodeDescriptionObra.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlObra_TextChanged);
                ucCodeDescriptionCapitulo.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlCapitulo_TextChanged);
                ucCodeDescriptionDescompuesto.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlDescompuesto_TextChanged);

                // Registers a text-input-update handler on the project chooser, so a selected
                // chapter is cleared as soon as project text is being entered.
                TextCompositionManager.AddTextInputUpdateHandler(ucCodeDescriptionObra, new TextCompositionEventHandler(ucCodeDescriptionObra_TextInputUpdate)); 
            }
            catch (Exception exc)
            {
                ChWinZalvovexMessageBox chw = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Exception, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                chw.Show();
            }
        }

        void UcImputacionObraCodeDes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                ((ChildWindow)Parent).Close();
        }

        /// <summary>
        /// Entering warehouse mode drops the chapter, decomposed and unit selections along with
        /// their session keys. Only Checked is handled, so unchecking restores nothing.
        /// </summary>
        void checkBoxAlmacen_Checked(object sender, RoutedEventArgs e)
        {
            // Se eliminan los valores ya seleccionados.
            clearCapitulo();
            clearUnidadObra();
            clearUnitarios();
        }

        // Se elimina la seleccion del codigo y descripcion del capitulo cuando se empiece a editar el texto de la obra.
        void ucCodeDescriptionObra_TextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            // Only a chooser with a selected code is cleared, so typing in the project box with no
            // chapter chosen does nothing.
            if (!String.IsNullOrEmpty(ucCodeDescriptionCapitulo.SelectedCode))
            {
                ucCodeDescriptionCapitulo.clear();
            }
        }
        

        /// <summary>
        /// Acts only when a project item is still selected but the box text no longer equals that
        /// item's text, meaning the user edited a chosen project. It then removes the project and
        /// budget keys, the first two entries of the chapter chooser's RelatedTo, and clears all
        /// three lower levels.
        /// </summary>
        void AutoCompleteBoxControlObra_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionObra.AutoCompleteBoxControl.SelectedItem != null)
                {
                    if (ucCodeDescriptionObra.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionObra.AutoCompleteBoxControl.Text)
                    {
                        // Eliminacion de variables de sesion
                        String[] diccionario = ucCodeDescriptionCapitulo.RelatedTo.Split(',');
                        // Keys are removed only if present, so repeated edits are harmless.
                        // RelatedTo with fewer than two entries would throw here and land in the
                        // catch.
                        if (UcCodeDescription.Session.ContainsKey(diccionario[0]))
                            UcCodeDescription.Session.Remove(diccionario[0]);

                        if (UcCodeDescription.Session.ContainsKey(diccionario[1]))
                            UcCodeDescription.Session.Remove(diccionario[1]);

                        // Se eliminan los valores ya seleccionados.
                        clearCapitulo();
                        clearUnidadObra();
                        clearUnitarios();
                    }
                }                
            }
            catch
            {
                // Any failure, such as a RelatedTo with too few entries, is reported through the
                // view model's MsgException rather than a dialog.
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Mirrors the project handler one level down. Editing a chosen chapter removes the chapter
        /// key, the third entry of the decomposed chooser's RelatedTo, and clears the decomposed
        /// and unit levels while keeping the project.
        /// </summary>
        void AutoCompleteBoxControlCapitulo_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionCapitulo.AutoCompleteBoxControl.SelectedItem != null)
                {
                    if (ucCodeDescriptionCapitulo.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionCapitulo.AutoCompleteBoxControl.Text)
                    {
                        // Eliminacion de variables de sesion
                        String[] diccionario = ucCodeDescriptionDescompuesto.RelatedTo.Split(',');
                        if (UcCodeDescription.Session.ContainsKey(diccionario[2]))
                            UcCodeDescription.Session.Remove(diccionario[2]);

                        // Se eliminan los valores ya seleccionados.
                        clearUnidadObra();
                        clearUnitarios();
                    }
                }                
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Editing a chosen decomposed unit removes its code and contract keys, the fourth and
        /// fifth entries of the unit chooser's RelatedTo, and clears only the unit level. The unit
        /// chooser's RelatedTo must therefore list at least five entries.
        /// </summary>
        void AutoCompleteBoxControlDescompuesto_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionDescompuesto.AutoCompleteBoxControl.SelectedItem != null)
                {
                    if (ucCodeDescriptionDescompuesto.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionDescompuesto.AutoCompleteBoxControl.Text)
                    {
                        // Eliminacion de variables de sesion
                        String[] diccionario = ucCodeDescriptionUnitario.RelatedTo.Split(',');
                        if (UcCodeDescription.Session.ContainsKey(diccionario[3]))
                            UcCodeDescription.Session.Remove(diccionario[3]);

                        if (UcCodeDescription.Session.ContainsKey(diccionario[4]))
                            UcCodeDescription.Session.Remove(diccionario[4]);

                        // Se eliminan los valores ya seleccionados.
                        clearUnitarios();
                    }
                }
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        


        /// <summary>
        /// The work is queued on the view model's UiThread dispatcher. This catch covers only the
        /// BeginInvoke call itself, not code that runs later inside the delegate.
        /// </summary>
        void ucCodeDescriptionObra_OnSelect(object sender, EventArgs e)
        {
            try
            {
                vm.UiThread.BeginInvoke((Action)delegate()
                {
                    if (!String.IsNullOrEmpty(ucCodeDescriptionObra.SelectedDescription))
                    {
                        if (ucCodeDescriptionObra.existsSelectedCode())
                        {
                            // SelectedObject must be an ObraBCtl for this cast. Code, ObrCodM and
                            // the budget are copied into the view model before the levels are
                            // refreshed.
                            this.vm.ObraSelected = (Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl)(ucCodeDescriptionObra.SelectedObject);
                            vm.ObraCod = vm.ObraSelected.Codigo;
                            vm.ObraCodM = vm.ObraSelected.ObrCodM;
                            // The first budget flagged ObrTPreCos becomes PresuCod. If none is
                            // flagged, PresuCod keeps whatever value it had before.
                            foreach (Presupuesto presu in vm.ObraSelected.Presupuestos)
                            {
                                if (presu.ObrTPreCos == true)
                                {
                                    vm.PresuCod = presu.TPreCod;
                                    break;
                                }
                            }
                            vm.ActualizarNiveles();

                            // Publishes the project code and the project's PresupCod under the
                            // chapter chooser's first two RelatedTo keys, adding them or
                            // overwriting. The budget key uses ObraSelected.PresupCod, not the
                            // PresuCod taken from the loop above.
                            String[] diccionario = ucCodeDescriptionCapitulo.RelatedTo.Split(',');
                            if (!UcCodeDescription.Session.ContainsKey(diccionario[0]))
                            {
                                UcCodeDescription.Session.Add(diccionario[0], vm.ObraSelected.Codigo);
                            }
                            else
                            {
                                UcCodeDescription.Session[diccionario[0]] = vm.ObraSelected.Codigo;
                            }

                            if (!UcCodeDescription.Session.ContainsKey(diccionario[1]))
                            {
                                UcCodeDescription.Session.Add(diccionario[1], vm.ObraSelected.PresupCod);
                            }
                            else
                            {
                                UcCodeDescription.Session[diccionario[1]] = vm.ObraSelected.PresupCod;
                            }
                            
                        }
                    }
                });
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al cargar Proyecto");
            }
        }

        void ucCodeDescriptionCapitulo_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // Runs on the UI dispatcher and ignores selections that are empty, no longer
                // existing, or not a Capitulo.
                vm.UiThread.BeginInvoke((Action)delegate()
                {
                    if (!String.IsNullOrEmpty(ucCodeDescriptionCapitulo.SelectedDescription))
                    {
                        if (ucCodeDescriptionCapitulo.existsSelectedCode())
                        {
                            if (ucCodeDescriptionCapitulo.SelectedObject is Capitulo)
                            {
                                Capitulo capitulo = (Capitulo)(ucCodeDescriptionCapitulo.SelectedObject);

                                // The chapter code is stored under the third entry of the
                                // decomposed chooser's RelatedTo. This is the same key
                                // clearCapitulo and the chapter text handler remove.
                                String[] diccionario = this.ucCodeDescriptionDescompuesto.RelatedTo.Split(',');
                                if (!UcCodeDescription.Session.ContainsKey(diccionario[2]))
                                {
                                    UcCodeDescription.Session.Add(diccionario[2], capitulo.Codigo);
                                }
                                else
                                {
                                    UcCodeDescription.Session[diccionario[2]] = capitulo.Codigo;
                                }
                            }
                        }
                    }
                });
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al cargar Proyecto");
            }
        }

        void ucCodeDescriptionDescompuesto_OnSelect(object sender, EventArgs e)
        {
            try
            {
                vm.UiThread.BeginInvoke((Action)delegate()
                {
                    if (!String.IsNullOrEmpty(ucCodeDescriptionDescompuesto.SelectedDescription))
                    {
                        if (ucCodeDescriptionDescompuesto.existsSelectedCode())
                        {
                            // Only a Descompuesto selection is handled; anything else is ignored.
                            if (ucCodeDescriptionDescompuesto.SelectedObject is Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Descompuesto)
                            {
                                Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Descompuesto descompuesto =
                                    (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Descompuesto)ucCodeDescriptionDescompuesto.SelectedObject;

                                // Code and contract go under the fourth and fifth entries of the
                                // unit chooser's RelatedTo. These are the keys clearUnidadObra
                                // removes.
                                String[] diccionario = this.ucCodeDescriptionUnitario.RelatedTo.Split(',');
                                if (!UcCodeDescription.Session.ContainsKey(diccionario[3]))
                                {
                                    UcCodeDescription.Session.Add(diccionario[3], descompuesto.Codigo);
                                }
                                else
                                {
                                    UcCodeDescription.Session[diccionario[3]] = descompuesto.Codigo;
                                }

                                if (!UcCodeDescription.Session.ContainsKey(diccionario[4]))
                                {
                                    UcCodeDescription.Session.Add(diccionario[4], descompuesto.Contrato);
                                }
                                else
                                {
                                    UcCodeDescription.Session[diccionario[4]] = descompuesto.Contrato;
                                }

                                // Unlike the chapter handler, this one also copies code,
                                // description and contract into the view model, which
                                // clearUnidadObra later resets to empty and 0.
                                vm.DescompCod = ucCodeDescriptionDescompuesto.SelectedCode;
                                vm.DescompDesc = ucCodeDescriptionDescompuesto.SelectedDescription;
                                vm.ContratoCod = ((Descompuesto)ucCodeDescriptionDescompuesto.SelectedObject).Contrato;
                            }
                        }
                    }
                });
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al cargar Proyecto");
            }
        }

        /// <summary>
        /// Warehouse mode accepts after datosOK alone. Otherwise nivelesOk must also pass unless
        /// enforcement is off. When no branch accepts, the dialog stays open with no message.
        /// </summary>
        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (datosOK())
                {
                    if (vm.AlmacenChecked)
                    {
                        vm.aceptar(Aceptar);
                        ((ChildWindow)Parent).DialogResult = true;
                    }
                    else
                    {
                        // && binds tighter than ||, so this reads !respetar || (respetar &&
                        // nivelesOk()), and nivelesOk isn't called at all when enforcement is off.
                        // For example, with enforcement off and the chapter blank, accept still
                        // succeeds.
                        if (!respetarNivelImputacion || respetarNivelImputacion && nivelesOk())
                        {
                            vm.aceptar(Aceptar);
                            ((ChildWindow)Parent).DialogResult = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ChWinZalvovexMessageBox chw = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Exception, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                chw.Show();
            }
        }

        #region Métodos auxiliares

        private void clearCapitulo()
        {
            // View-model fields and the chooser's internal selection state are reset only when a
            // chapter code is selected. The chooser itself is cleared and its session key removed
            // in every case.
            if (!String.IsNullOrEmpty(this.ucCodeDescriptionCapitulo.SelectedCode))
            {
                this.vm.CapituloCod = String.Empty;
                this.vm.CapituloDesc = String.Empty;
                this.ucCodeDescriptionCapitulo.vm.setCodeDescriptionAutoSelected(null);
                this.ucCodeDescriptionCapitulo.vm.setExistsCodeDescription(false);
                this.ucCodeDescriptionCapitulo.vm.IsSelectedCodeNew = false;
            }
            this.ucCodeDescriptionCapitulo.clear();

            // Removes the chapter code published by the chapter selection handler, so the
            // decomposed chooser no longer sees a chapter in Session.
            String[] diccionario = this.ucCodeDescriptionDescompuesto.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(diccionario[2]))
                UcCodeDescription.Session.Remove(diccionario[2]);
        }

        private void clearUnidadObra()
        {
            // Same pattern as clearCapitulo one level down. ContratoCod goes back to 0 along with
            // the code and description.
            if (!String.IsNullOrEmpty(this.ucCodeDescriptionDescompuesto.SelectedCode))
            {
                this.vm.DescompCod = String.Empty;
                this.vm.DescompDesc = String.Empty;
                this.vm.ContratoCod = 0;
                this.ucCodeDescriptionDescompuesto.vm.setCodeDescriptionAutoSelected(null);
                this.ucCodeDescriptionDescompuesto.vm.setExistsCodeDescription(false);
                this.ucCodeDescriptionDescompuesto.vm.IsSelectedCodeNew = false;
            }
            this.ucCodeDescriptionDescompuesto.clear();

            // Removes both the decomposed code and contract keys that the decomposed selection
            // handler published for the unit chooser.
            String[] diccionario = this.ucCodeDescriptionUnitario.RelatedTo.Split(',');
            if (UcCodeDescription.Session.ContainsKey(diccionario[3]))
                UcCodeDescription.Session.Remove(diccionario[3]);

            if (UcCodeDescription.Session.ContainsKey(diccionario[4]))
                UcCodeDescription.Session.Remove(diccionario[4]);
        }

        private void clearUnitarios()
        {
            // The lowest level, so no session keys need removing. Only the view-model fields and
            // the chooser are reset.
            if (!String.IsNullOrEmpty(this.ucCodeDescriptionUnitario.SelectedCode))
            {
                this.vm.UnitarioCod = String.Empty;
                this.vm.UnitarioDesc = String.Empty;
                this.ucCodeDescriptionUnitario.vm.setCodeDescriptionAutoSelected(null);
                this.ucCodeDescriptionUnitario.vm.setExistsCodeDescription(false);
                this.ucCodeDescriptionUnitario.vm.IsSelectedCodeNew = false;
            }
            this.ucCodeDescriptionUnitario.clear();
        }

        #endregion
    }
}
