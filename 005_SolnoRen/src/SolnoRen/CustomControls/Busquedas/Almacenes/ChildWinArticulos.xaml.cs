/*
 * Runs a search dialog for warehouse articles. The constructor takes the view model from the
 * window's resources, maps the typeObject string to a search mode and wires the grid, pager and
 * filter controls. The family and general-class filters are passed through the static
 * UcCodeDescription.Session dictionary: it is cleared when the dialog opens, filled when an item
 * is selected and emptied when the typed text no longer matches that item. A new search resets
 * pagination before loading, while a page change reloads without resetting. On confirm, the normal
 * modes close the dialog and hand ConfirmDone to the view model, and the out-of-inventory mode
 * raises ConfirmDone with the selected articles and leaves the window open.
 */
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Almacenes;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using static SolnoRen.CustomControls.Busquedas.Almacenes.SearchArticulosViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;

namespace SolnoRen.CustomControls.Busquedas.Almacenes
{
    public partial class ChildWinArticulos : ChildWindow
    {
        /// <summary>
        /// Taken from the XAML resource "ViewModel", so the markup bindings and this code-behind
        /// work on the same instance.
        /// </summary>
        private SearchArticulosViewModel vm;
        /// <summary>
        /// Set on the first Loaded so the styling pass and the initial grid load run only once;
        /// regionalizar does nothing while it is false.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// In the FueraDeInventario mode this is invoked here with a List&lt;AlmArticulo&gt; as
        /// sender and null event args; in every other mode it is passed to vm.aceptar.
        /// </summary>
        public event EventHandler ConfirmDone;

        /// <summary>
        /// Any exception during setup is shown in an error message box instead of being thrown, so
        /// the caller still receives a window.
        /// </summary>
        public ChildWinArticulos(string typeObject, object tag = null)
        {
            try
            {
                this.InitializeComponent();
                vm = (SearchArticulosViewModel)this.Resources["ViewModel"];
                vm.init(this.Dispatcher);
                // A string that matches none of the cases, null included, falls to Normal. For
                // example, "AlmArticulo_FueraDeInventario" selects FueraDeInventario, which later
                // sets the title to "Agregar Artículos a Inventario" and makes confirmation return
                // the selected list.
                switch (typeObject)
                {
                    case "AlmArticulo_ConStockEnOrigen":
                        vm.TipoBusquedaArticulos = TipoBusqueda.ConStockEnOrigen;
                        break;
                    case "AlmArticulo_ConEntradaEnOrigen":
                        vm.TipoBusquedaArticulos = TipoBusqueda.ConEntradaEnOrigen;
                        break;
                    case "AlmArticulo_FueraDeInventario":
                        vm.TipoBusquedaArticulos = TipoBusqueda.FueraDeInventario;
                        break;
                    default:
                        vm.TipoBusquedaArticulos = TipoBusqueda.Normal;
                        break;
                }
                vm.Tag = tag;
                // Must run after TipoBusquedaArticulos is set, because it reads the mode to choose
                // the title and the accept button text.
                this.initChildWinArticulos();
                loaded = false;
            }
            catch (Exception exception)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, 
                    InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Sets the mode-dependent captions, clears leftover filter keys, builds the grid manager
        /// and subscribes the grid, search box and filter handlers.
        /// </summary>
        private void initChildWinArticulos()
        {
            if (vm.TipoBusquedaArticulos != TipoBusqueda.FueraDeInventario)
            {
                this.Title = Utility.Translator.Translate("Búsqueda de Artículos");
                this.buttonAceptar.Content = Utility.Translator.Translate("Aceptar");
            }
            else
            {
                this.Title = Utility.Translator.Translate("Agregar Artículos a Inventario");
                this.buttonAceptar.Content = Utility.Translator.Translate("Agregar");
            }

            // Session is static and shared, so family or class keys left by an earlier search
            // would otherwise filter this one from the start.
            if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
            {
                Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmArticuloFamilia");
            }
            if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
            {
                Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
            }
            if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
            {
                Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmClaseGeneral");
            }
            if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
            {
                Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmDescClaseGeneral");
            }
            // The grid manager is assigned to the view model and its pagination and double-click
            // events are hooked before initGrid receives the pager.
            vm.GrdMgr = new GridManager(this.objXamWebGrid);
            vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
            vm.initGrid(this.PagerXamWebGrid);
            // Pressing Enter in the search text box takes the same path as the search button.
            this.objZalvovexTextBoxBuscar.KeyUp += objZalvovexButtonBuscar_KeyUp;
            this.ucCodeDescriptionFamilia.OnSelect += ucCodeDescriptionFamilia_OnSelect;
            this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += AutoCompleteBoxControlFamilia_TextChanged;
            this.ucCodeDescriptionClaseGen.OnSelect += ucCodeDescriptionClaseGen_OnSelect;
            this.ucCodeDescriptionClaseGen.AutoCompleteBoxControl.TextChanged += AutoCompleteBoxControlClaseGen_TextChanged;
        }

        /// <summary>
        /// Shared by a row double-click and the accept button, so both confirm the same way.
        /// </summary>
        private void notifySelected()
        {
            if (vm.TipoBusquedaArticulos != TipoBusqueda.FueraDeInventario)
            {
                // The dialog result is set before vm.aceptar runs with the ConfirmDone handler.
                this.DialogResult = true;
                vm.aceptar(ConfirmDone);
            }
            else
            {
                // Every selected object is cast with as, so one that is not an AlmArticulo becomes
                // a null entry, and an empty selection gives an empty list.
                List<AlmArticulo> almArticuloList = new List<AlmArticulo>();
                vm.GrdMgr.GetAllSelectedObjects().ForEach(obj => almArticuloList.Add(obj as AlmArticulo));
                ConfirmDone(almArticuloList, null);
            }
        }
        #region Regional
        /// <summary>
        /// Restyles the whole content tree through Estilizar, but only after the window has loaded,
        /// because before that the flag is false.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                    Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// The flag lets only the first Loaded do any work; the grid fills on open only when
        /// UserData.AutoLoadGrid is true, otherwise it waits for a search.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;
                loaded = true;
                this.regionalizar();
                if (UserData.AutoLoadGrid)
                    vm.loadArticulos();
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }

        /// <summary>
        /// PageIndex is not used here; loadArticulos works from the pagination state the view model
        /// already holds.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadArticulos();
            }
            catch (Exception ex) 
            {
                notificarError(ex);
            }
        }
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            notifySelected();
        }
        /// <summary>
        /// Despite its name, this is attached to KeyUp of the search text box; it passes null
        /// sender and args because the search handler reads neither.
        /// </summary>
        private void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                button_search_Click(null, null);
        }
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resetting first makes new criteria start from the first page, instead of asking
                // for the page the previous results were on.
                vm.resetPagination();
                vm.loadArticulos();
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }
        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            notifySelected();
        }
        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog as cancelled without raising ConfirmDone.
            this.DialogResult = false;
        }
        #endregion
        #region UcCodeDescription Events 
        /// <summary>
        /// Stores the selected family's name under "AlmDescArticuloFamilia" and its id, as a
        /// string, under "AlmArticuloFamilia", adding each key or overwriting it. A SelectedObject
        /// of another type leaves the cast null, so the property access throws and the catch
        /// reports the error.
        /// </summary>
        private void ucCodeDescriptionFamilia_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription codeDescription = sender as Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription;
                    if (codeDescription != null)
                    {
                        AlmArticuloFamilia objAlmArticuloFamilia = codeDescription.SelectedObject as AlmArticuloFamilia;
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("AlmDescArticuloFamilia", objAlmArticuloFamilia.Nombre);
                        }
                        else
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["AlmDescArticuloFamilia"] = objAlmArticuloFamilia.Nombre;
                        }
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("AlmArticuloFamilia", objAlmArticuloFamilia.IdArticuloFamilia.ToString());
                        }
                        else
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["AlmArticuloFamilia"] = objAlmArticuloFamilia.IdArticuloFamilia.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }
        /// <summary>
        /// When a selection exists and the typed text no longer equals its ToString(), both family
        /// keys are dropped so a search does not use a stale filter. For example, selecting
        /// "Tornillos" and then deleting one letter removes them; with no selection nothing
        /// changes.
        /// </summary>
        private void AutoCompleteBoxControlFamilia_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem != null)
                    if (ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text)
                    {
                        if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmArticuloFamilia");
                        if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
                    }
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }
        /// <summary>
        /// Same pattern as the family handler: name under "AlmDescClaseGeneral" and id string under
        /// "AlmClaseGeneral", added or overwritten, all under a lock on the window.
        /// </summary>
        private void ucCodeDescriptionClaseGen_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription codeDescription = sender as Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription;
                    if (codeDescription != null)
                    {
                        AlmClaseGeneral objAlmClaseGeneral = codeDescription.SelectedObject as AlmClaseGeneral;
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("AlmDescClaseGeneral", objAlmClaseGeneral.Nombre);
                        }
                        else
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["AlmDescClaseGeneral"] = objAlmClaseGeneral.Nombre;
                        }
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("AlmClaseGeneral", objAlmClaseGeneral.IdClaseGeneral.ToString());
                        }
                        else
                        {
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["AlmClaseGeneral"] = objAlmClaseGeneral.IdClaseGeneral.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }
        /// <summary>
        /// Drops both class keys once the typed text diverges from the selected item's string,
        /// mirroring the family text handler.
        /// </summary>
        private void AutoCompleteBoxControlClaseGen_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ucCodeDescriptionClaseGen.AutoCompleteBoxControl.SelectedItem != null)
                    if (ucCodeDescriptionClaseGen.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionClaseGen.AutoCompleteBoxControl.Text)
                    {
                        if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmClaseGeneral");
                        if (Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Remove("AlmDescClaseGeneral");
                    }
            }
            catch (Exception ex)
            {
                notificarError(ex);
            }
        }
        #endregion

        #region ViewModel Events
        /// <summary>
        /// The view model passes the exception as the sender; a sender of any other type is
        /// ignored.
        /// </summary>
        private void ViewModel_OnException(object sender, EventArgs e)
        {
            if (sender is Exception)
            {
                this.notificarError(sender as Exception);
            }
        }
        #endregion
        #region Metodos Privados
        /// <summary>
        /// Hands the exception to NotifyErrorsHelper first, then shows its message in a modal box
        /// with a translated "Error" title and a single OK button.
        /// </summary>
        private void notificarError(Exception exception)
        {
            NotifyErrorsHelper.NotifyException(exception);
            new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message,
                Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
        }
        #endregion
    }
}
