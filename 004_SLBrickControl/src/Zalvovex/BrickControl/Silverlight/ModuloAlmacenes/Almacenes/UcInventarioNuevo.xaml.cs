/*
 * Form inside a dialog that creates a new inventory for the warehouse it is given. Its view model
 * comes from the XAML resources. The constructor connects the view model's success and failure
 * events and three pairs of autocomplete pickers: family, general class and classification, each
 * with a sub-picker. Picking a main value writes its id and name into the static
 * UcCodeDescription.Session under fixed keys and resets the matching sub id. Blanking a main
 * picker removes both keys and zeroes the main and sub ids, and blanking a sub-picker zeroes only
 * the sub id. Generar copies the description and asks the view model to generate; the result is
 * relayed to the owner through InventarioGenerado.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public partial class UcInventarioNuevo : UserControl
    {
        /// <summary>
        /// View model taken from the XAML resources under "ViewModel".
        /// </summary>
        private InventarioNuevoViewModel vm;

        /// <summary>
        /// Raised with the view model's result as the sender; UcAlmacenInventarios reloads its list
        /// when that sender is not an Inventario.
        /// </summary>
        public event EventHandler<EventArgs> InventarioGenerado;


        public UcInventarioNuevo(AlmacenInfo almacenInfo)
        {
            InitializeComponent();

            //Enlazar ViewModel
            vm = (InventarioNuevoViewModel)Resources["ViewModel"];
            // The Dispatcher is handed over before the events and the warehouse are set.
            vm.init(this.Dispatcher);

            // Success and failure reach this control as events, in addition to the boolean
            // returned by generarInventario.
            vm.InventarioGenerado += ViewModel_InventarioGenerado;
            vm.ErrorAlGenerar += ViewModel_ErrorAlGenerar;
            //

            vm.AlmacenSeleccionado = almacenInfo;

            // Only the three main pickers get OnSelect; the sub-pickers are watched only for being
            // cleared.
            ucCodeDescriptionFamilia.OnSelect += ucCodeDescriptionFamilia_OnSelect;
            ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionFamilia_TextChanged;
            ucCodeDescriptionFamiliaSub.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionFamiliaSub_TextChanged;

            ucCodeDescriptionClase.OnSelect += ucCodeDescriptionClase_OnSelect;
            ucCodeDescriptionClase.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionClase_TextChanged;
            ucCodeDescriptionClaseSub.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionClaseGeneralSub_TextChanged;

            ucCodeDescriptionClasificacion.OnSelect += ucCodeDescriptionClasificacion_OnSelect;
            ucCodeDescriptionClasificacion.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionClasificacion_TextChanged;
            ucCodeDescriptionClasificacionSub.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionClasificacionSub_TextChanged;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styles the child controls on every Loaded, with no once-only guard.
                Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void buttonGenerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The description is copied from the text box just before generating.
                vm.Descripcion = textBoxDescripcion.Text;
                string messageDialog;
                // A true result shows nothing here. A false result shows the message only when it
                // has visible text, so false with an empty message stays silent.
                if (!vm.generarInventario(out messageDialog) && !String.IsNullOrWhiteSpace(messageDialog))
                {
                    new ChWinZalvovexMessageBox(Translator.Translate("Información"), messageDialog, InformMessageType.Info,
                                           InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.Ok, false).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region ViewModel Events
        private void ViewModel_InventarioGenerado(Object result, EventArgs e)
        {
            if (InventarioGenerado != null)
            {
                // Passes the view model's sender on unchanged and replaces the EventArgs with
                // null.
                InventarioGenerado(result, null);
            }
        }

        private void ViewModel_ErrorAlGenerar(Object sender, EventArgs e)
        {
            try
            {
                FieldErrorPair fieldError = sender as FieldErrorPair;
                if (fieldError != null)
                {
                    InformMessageType tipoMsg = InformMessageType.Error;
                    String title = Translator.Translate("Error");
                    // "ExistLater" is reported as information instead of an error.
                    if (fieldError.Name == "ExistLater") //Existe un inventario posterior
                    {
                        tipoMsg = InformMessageType.Info;
                        title = Translator.Translate("Información");
                    }
                    new ChWinZalvovexMessageBox(title, fieldError.Error, tipoMsg,
                                           InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.Ok, false).Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region CodeDescription Events
        private void ucCodeDescriptionFamilia_OnSelect(Object sender, EventArgs e)
        {
            try
            {
                CodeDescription cd = sender as CodeDescription;
                if (cd != null)
                {
                    AlmArticuloFamilia codeDescription = cd.SelectedObject as AlmArticuloFamilia;
                    // Add is used only when the key is missing and the indexer otherwise, so each
                    // selection replaces the last one without a duplicate-key failure; the id is
                    // stored as a string.
                    if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                    {
                        UcCodeDescription.Session.Add("AlmArticuloFamilia",codeDescription.IdArticuloFamilia.ToString());
                    }
                    else
                    {
                        UcCodeDescription.Session["AlmArticuloFamilia"] = codeDescription.IdArticuloFamilia.ToString();
                    }
                    if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                    {
                        UcCodeDescription.Session.Add("AlmDescArticuloFamilia", codeDescription.Nombre);
                    }
                    else
                    {
                        UcCodeDescription.Session["AlmDescArticuloFamilia"] = codeDescription.Nombre;
                    }
                    // A new family makes any earlier sub-family invalid, so its id is reset to 0.
                    vm.IdFamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionFamilia_TextChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Only blank or whitespace text counts as cleared; partial typing leaves the
                // session keys and ids as they are.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                    {
                        UcCodeDescription.Session.Remove("AlmArticuloFamilia");
                    }
                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                    {
                        UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
                    }
                    // Both levels go to 0 because a sub-family has no meaning without a family.
                    vm.IdFamilia = 0;
                    vm.IdFamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionFamiliaSub_TextChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionFamiliaSub.AutoCompleteBoxControl.Text))
                {
                    // Clearing the sub-picker leaves the main family and its session keys in
                    // place.
                    vm.IdFamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClase_OnSelect(Object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null)
                    {
                        // Same add-or-replace pattern as for family, with the AlmClaseGeneral and
                        // AlmDescClaseGeneral keys.
                        AlmClaseGeneral codeDescription = cd.SelectedObject as AlmClaseGeneral;
                        if (!UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        {
                            UcCodeDescription.Session.Add("AlmDescClaseGeneral", codeDescription.Nombre);
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmDescClaseGeneral"] = codeDescription.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        {
                            UcCodeDescription.Session.Add("AlmClaseGeneral", codeDescription.IdClaseGeneral.ToString());
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmClaseGeneral"] = codeDescription.IdClaseGeneral.ToString();
                        }
                        // A new general class makes any earlier sub-class invalid, so its id is
                        // reset.
                        vm.IdClaseSub = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClase_TextChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the class removes both class keys and zeroes the class and sub-class
                // ids, like the family case.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClase.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                    {
                        UcCodeDescription.Session.Remove("AlmClaseGeneral");
                    }
                    if (UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                    {
                        UcCodeDescription.Session.Remove("AlmDescClaseGeneral");
                    }
                    vm.IdClase = 0;
                    vm.IdClaseSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClaseGeneralSub_TextChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClaseSub.AutoCompleteBoxControl.Text))
                {
                    // Only the sub-class id is reset; the main class is kept.
                    vm.IdClaseSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClasificacion_OnSelect(Object sender, EventArgs e)
        {
            try
            {
                CodeDescription cd = sender as CodeDescription;
                if (cd != null)
                {
                    // Classification uses the AlmArticuloClase1 and AlmDescArticuloClase1 keys and
                    // stores IdArticuloClase1 as a string.
                    AlmArticuloClase1 codeDescription = cd.SelectedObject as AlmArticuloClase1;
                    if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                    {
                        UcCodeDescription.Session.Add("AlmDescArticuloClase1", codeDescription.Nombre);
                    }
                    else
                    {
                        UcCodeDescription.Session["AlmDescArticuloClase1"] = codeDescription.Nombre;
                    }
                    if (!UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                    {
                        UcCodeDescription.Session.Add("AlmArticuloClase1", codeDescription.IdArticuloClase1.ToString());
                    }
                    else
                    {
                        UcCodeDescription.Session["AlmArticuloClase1"] = codeDescription.IdArticuloClase1.ToString();
                    }
                    // A new classification resets the sub-classification id.
                    vm.IdClasificacionSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClasificacion_TextChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Blank classification text removes its two keys and zeroes both the
                // classification and sub-classification ids.
                if (String.IsNullOrWhiteSpace(ucCodeDescriptionClasificacion.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                    {
                        UcCodeDescription.Session.Remove("AlmArticuloClase1");
                    }
                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                    {
                        UcCodeDescription.Session.Remove("AlmDescArticuloClase1");
                    }
                    vm.IdClasificacion = 0;
                    vm.IdClasificacionSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClasificacionSub_TextChanged(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClasificacionSub.AutoCompleteBoxControl.Text))
                {
                    // Only the sub-classification id is reset; the main classification stays.
                    vm.IdClasificacionSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion
    }

}
