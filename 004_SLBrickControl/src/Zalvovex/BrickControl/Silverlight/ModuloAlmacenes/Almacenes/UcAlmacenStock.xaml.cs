/*
 * Shows the stock of articles held in one warehouse in a paged Infragistics grid and lets the user
 * narrow it by family, general class and classification, each with a sub-level box. The
 * constructor takes the view model from the XAML resources, gives it the dispatcher, filter and
 * warehouse, and wraps the grid and pager in a GridManager. The first Loaded event translates the
 * controls, prepares the grid columns and loads the stock. Page changes and the public
 * loadAlmacenStock reload the data. Choosing a family, class or classification stores its id and
 * name in the shared UcCodeDescription.Session dictionary, and clearing a box removes those keys
 * and sets the view model values back to 0; errors in the handlers go to vm.InformException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils.WCF;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    /// <summary>
    /// Representa el control que gestiona los Stocks activos de articulos
    /// </summary>
    public partial class UcAlmacenStock : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model taken from the "ViewModel" resource declared in the XAML; every handler reads
        /// or writes state through it.
        /// </summary>
        private AlmacenStockViewModel vm;
        /// <summary>
        /// Set once by the first Loaded event; regionalizar does nothing until it is true.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Evento que se lanza cuando se quiere que se muestre el UC de Itinerarios
        /// </summary>
        public event System.EventHandler<System.EventArgs> NavegarNivel4_1 = null;

        /// <summary>
        /// The filter and warehouse are stored on the view model but nothing is loaded here;
        /// loading waits for the first Loaded event.
        /// </summary>
        public UcAlmacenStock(string filtro, AlmacenInfo almacenInfo)
        {
            this.InitializeComponent();

            // The resource only exists after InitializeComponent has parsed the XAML, so this line
            // must follow it.
            this.vm = (AlmacenStockViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            this.vm.Filtro = filtro;
            this.vm.AlmacenInfoSeleccionado = almacenInfo;

            // The GridManager must exist before the event hookups below, because they go through
            // vm.GrdMgr.Grid.
            this.vm.GrdMgr = new GridManager(this.xamGridArticulos);
            this.vm.GrdMgr.PagerXamWebGrid = this.xamGridPagerArticulos;

            // A page change reloads with false, while the first load and a new filter pass true.
            this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            this.vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            this.vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);

            //Eventos usercontrol
            this.ucCodeDescriptionFamilia.OnSelect +=new EventHandler(ucCodeDescriptionFamilia_OnSelect);
            // The parent boxes (family, general class, classification) handle both selection and
            // text changes, while the sub-level boxes only handle text changes.
            this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionFamilia_TextChanged);
            this.ucCodeDescriptionFamiliaSub.AutoCompleteBoxControl.TextChanged +=new RoutedEventHandler(ucCodeDescriptionFamiliaSub_TextChanged);

            this.ucCodeDescriptionClaseGeneral.OnSelect +=new EventHandler(ucCodeDescriptionClaseGeneral_OnSelect);
            this.ucCodeDescriptionClaseGeneral.AutoCompleteBoxControl.TextChanged +=new RoutedEventHandler(ucCodeDescriptionClaseGeneral_TextChanged);
            this.ucCodeDescriptionClaseGeneralSub.AutoCompleteBoxControl.TextChanged +=new RoutedEventHandler(ucCodeDescriptionClaseGeneralSub_TextChanged);

            this.ucCodeDescriptionClasificacion.OnSelect +=new EventHandler(ucCodeDescriptionClasificacion_OnSelect);
            this.ucCodeDescriptionClasificacion.AutoCompleteBoxControl.TextChanged +=new RoutedEventHandler(ucCodeDescriptionClasificacion_TextChanged);
            this.ucCodeDescriptionClasificacionSub.AutoCompleteBoxControl.TextChanged +=new RoutedEventHandler(ucCodeDescriptionClasificacionSub_TextChanged);

            // Silverlight can raise Loaded again each time the control is added back to the visual
            // tree, so this flag keeps the setup to one run.
            this.loaded = false;
        }

        /// <summary>
        /// Función llamada cuando se pulsa sobre el botón de regionalizar. Sirve para
        /// regionalizar todos los componentes de la interfaz.
        /// </summary>
        public void regionalizar()
        {
            // Called both from Loaded and from outside; before Loaded, Content may not be fully
            // built, which is why the walk waits for the flag.
            try
            {
                if (loaded)
                {
                    Estilizar.recorrerControles(Content);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Invocado cuando el UserControl se carga por primera vez.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When the tab is shown again, Loaded fires again and the early return keeps the grid
            // from being rebuilt and reloaded.
            try
            {
                if (this.loaded)
                    return;

                // The flag is set before regionalizar is called, because regionalizar skips its
                // work while the flag is false.
                this.loaded = true;

                this.regionalizar();

                // Columns are set up before the first load so the rows have somewhere to go; the
                // true argument matches the one used for a new filter.
                this.vm.initGridArticulos();
                this.vm.loadAlmacenStock(true);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Marcamos en el XamGrid los registros con stock negativo
        /// </summary>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Runs once for each row the grid builds, including the rows of every new page.
            try
            {
                ArticuloStockInfo stock = e.Row.Data as ArticuloStockInfo;

                // Only values below zero get the style: a quantity of -3 is styled, 0 and 5 keep
                // the default cell style.
                if (stock.CantidadEnStock < 0)
                {
                    // The style comes from application-wide resources, not from this control's
                    // resources.
                    e.Row.CellStyle = System.Windows.Application.Current.Resources["CellStyleStockNegativo"] as Style;

                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The page index is not used; the view model reads the current page through its
        /// GridManager.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            this.vm.loadAlmacenStock(false);
        }

        /// <summary>
        /// Public entry point that lets a parent screen apply a new filter and reload with the same
        /// true argument as the first load.
        /// </summary>
        public void loadAlmacenStock(string filtro)
        {
            try
            {
                vm.Filtro = filtro;
                this.vm.loadAlmacenStock(true);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Only two columns react to clicks; clicks on other columns do nothing.
                if (e.Cell.Column.Key == "DescrArticulo")
                {
                    // The check that the hyperlink is under the mouse means a click elsewhere in
                    // the cell does not open the editor.
                    if ((((ContentControl)e.Cell.Control).Content as HyperlinkButton).IsMouseOver)
                    {
                        // Screen "B120101" at position 0 of its module must be active before the
                        // article editor may open; the returned key also names the new tab.
                        KeyValuePair<string, bool> hasAccess = hasAccessToScreen(0, "B120101");
                        if (hasAccess.Value)
                        {
                            // The selected row, not the clicked cell, gives the article; if no
                            // ArticuloStockInfo is selected, nothing opens.
                            ArticuloStockInfo almStockInfo = this.vm.GrdMgr.GetSelectedObject() as ArticuloStockInfo;

                            if (almStockInfo != null)
                            {
                                // The editor gets the article id, is set up for external editing
                                // with the unique tab key, and is then added as a new screen with
                                // a translated title.
                                UcArticulosEdit edit = new UcArticulosEdit(false, almStockInfo.IdArticulo);
                                edit.edicionExterna(hasAccess.Key);

                                ContenedorPantallasManager.addPantalla(edit, hasAccess.Key, Utility.Translator.Translate("Artículo"));
                            }
                        }
                    }
                }
                else if (e.Cell.Column.Key == "CantidadEnStock")
                {
                    // As with the description column, only a click on the hyperlink itself counts.
                    if ((((ContentControl)e.Cell.Control).Content as HyperlinkButton).IsMouseOver)
                    {
                        if (NavegarNivel4_1 != null)
                        {
                            // The event is raised with null sender and null arguments, so handlers
                            // must not rely on either.
                            NavegarNivel4_1(null, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Looks up the module by the first three characters of screenId in UserInfo.Pantallas; if
        /// no module is found, the default pair is returned, with a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> hasAccessToScreen(int orden, string screenId)
        {
            KeyValuePair<string, bool> retorno = new KeyValuePair<string, bool>();

            NodoInfoBCtl modulo;

            // With "B120101" the module key is "B12".
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out modulo))
            {
                // Miramos si el Tag coincide y está activo
                bool hasAcceso = (modulo.Hijos.getAt(orden).Tag != null) && (modulo.Hijos.getAt(orden).Tag == screenId) && modulo.Hijos.getAt(orden).IsActivo;
                // The access check above uses the unchanged id, so it must run before this append.
                // Count is post-incremented, so with Count at 2 the key becomes "B1201012" and
                // Count becomes 3, which gives each opened tab a different key.
                screenId += modulo.Hijos.getAt(orden).Count++;

                retorno = new KeyValuePair<string, bool>(screenId, hasAcceso);
            }

            // The key is returned even when access is false, and in that case Count has still been
            // increased.
            return retorno;
        }

        /// <summary>
        /// Returns null when no row is selected or when the selected object is not an
        /// ArticuloStockInfo.
        /// </summary>
        public ArticuloStockInfo getArticuloSeleccionado()
        {
            return this.vm.GrdMgr.GetSelectedObject() as ArticuloStockInfo;
        }

        /// <summary>
        /// Returns only the key of the date range selected in the view model, not the dates
        /// themselves.
        /// </summary>
        public string getRangoFechas()
        {
            return vm.RangoFechasSel.Key;
        }

        /// <summary>
        /// The date getters pass the view model's range through to callers outside this control.
        /// </summary>
        public DateTime getFechaHasta()
        {
            return vm.FechaHasta;
        }

        public DateTime getFechaDesde()
        {
            return vm.FechaDesde;
        }

        /// <summary>
        /// Selecting a family writes its id and name into the shared session so other
        /// code-description boxes can read the chosen parent.
        /// </summary>
        private void ucCodeDescriptionFamilia_OnSelect(object sender, EventArgs e)
        {
            try
            {
                CodeDescription cd = sender as CodeDescription;

                if (cd != null)
                {
                    AlmArticuloFamilia artFam = cd.SelectedObject as AlmArticuloFamilia;

                    // The key is added the first time and overwritten afterwards, so repeated
                    // selections never raise a duplicate-key error.
                    if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        UcCodeDescription.Session.Add("AlmArticuloFamilia", artFam.IdArticuloFamilia.ToString());
                    else
                        UcCodeDescription.Session["AlmArticuloFamilia"] = artFam.IdArticuloFamilia.ToString();

                    if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        UcCodeDescription.Session.Add("AlmDescArticuloFamilia", artFam.Nombre);
                    else
                        UcCodeDescription.Session["AlmDescArticuloFamilia"] = artFam.Nombre;

                    // A new family makes any sub-family chosen earlier meaningless, so the
                    // sub-level goes back to 0.
                    this.vm.FamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Acts only when the box is empty or holds only spaces; partly typed text leaves the
        /// session and view model unchanged.
        /// </summary>
        private void ucCodeDescriptionFamilia_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text))
                {
                    // Both session keys are removed, so no old parent stays behind for the
                    // sub-family box.
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        UcCodeDescription.Session.Remove("AlmArticuloFamilia");

                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");

                    // Both the family and its sub-level go back to 0 when the parent is cleared.
                    this.vm.Familia = 0;
                    this.vm.FamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clearing the sub-family only resets the sub-level; the parent family and its session
        /// keys stay.
        /// </summary>
        private void ucCodeDescriptionFamiliaSub_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionFamiliaSub.AutoCompleteBoxControl.Text))
                {
                    this.vm.FamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Stores the id and name of the chosen general class in the session, in the same way as
        /// the family handler, with the whole body inside a lock on this control.
        /// </summary>
        private void ucCodeDescriptionClaseGeneral_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cd = sender as CodeDescription;

                    if (cd != null)
                    {
                        AlmClaseGeneral artClaseGeneral = cd.SelectedObject as AlmClaseGeneral;

                        // The name key is written before the id key, unlike the family handler;
                        // the order has no effect on the result.
                        if (!UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                            UcCodeDescription.Session.Add("AlmDescClaseGeneral", artClaseGeneral.Nombre);
                        else
                            UcCodeDescription.Session["AlmDescClaseGeneral"] = artClaseGeneral.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                            UcCodeDescription.Session.Add("AlmClaseGeneral", artClaseGeneral.IdClaseGeneral.ToString());
                        else
                            UcCodeDescription.Session["AlmClaseGeneral"] = artClaseGeneral.IdClaseGeneral.ToString();

                        // A sub-class chosen under the old general class is reset to 0.
                        this.vm.ClaseGeneralSub = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same clearing rule as the family box, for the general class keys and values.
        /// </summary>
        private void ucCodeDescriptionClaseGeneral_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClaseGeneral.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        UcCodeDescription.Session.Remove("AlmClaseGeneral");

                    if (UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        UcCodeDescription.Session.Remove("AlmDescClaseGeneral");

                    this.vm.ClaseGeneral = 0;
                    this.vm.ClaseGeneralSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clearing the sub-class only zeroes ClaseGeneralSub; the general class stays selected.
        /// </summary>
        private void ucCodeDescriptionClaseGeneralSub_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClaseGeneralSub.AutoCompleteBoxControl.Text))
                {
                    this.vm.ClaseGeneralSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// The classification level uses the "AlmArticuloClase1" session keys for the id and the
        /// name.
        /// </summary>
        private void ucCodeDescriptionClasificacion_OnSelect(object sender, EventArgs e)
        {
            try
            {
                CodeDescription cd = sender as CodeDescription;

                if (cd != null)
                {
                    AlmArticuloClase1 artClase = cd.SelectedObject as AlmArticuloClase1;

                    if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                        UcCodeDescription.Session.Add("AlmDescArticuloClase1", artClase.Nombre);
                    else
                        UcCodeDescription.Session["AlmDescArticuloClase1"] = artClase.Nombre;

                    if (!UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        UcCodeDescription.Session.Add("AlmArticuloClase1", artClase.IdArticuloClase1.ToString());
                    else
                        UcCodeDescription.Session["AlmArticuloClase1"] = artClase.IdArticuloClase1.ToString();


                    // As with the other parents, picking a new classification resets its sub-level
                    // to 0.
                    this.vm.ClasificacionSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// An empty or whitespace-only box removes both classification keys and zeroes the
        /// classification and its sub-level.
        /// </summary>
        private void ucCodeDescriptionClasificacion_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClasificacion.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        UcCodeDescription.Session.Remove("AlmArticuloClase1");

                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                        UcCodeDescription.Session.Remove("AlmDescArticuloClase1");

                    this.vm.Clasificacion = 0;
                    this.vm.ClasificacionSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only the sub-level value is reset; the parent classification and its session keys are
        /// kept.
        /// </summary>
        private void ucCodeDescriptionClasificacionSub_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClasificacionSub.AutoCompleteBoxControl.Text))
                {
                    this.vm.ClasificacionSub = 0;
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Función llamada desde el administrador de User Controls. Nos devuelve el identificador
        /// de pantalla.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Función llamada desde el administrador de User Controls. Nos devuelve el nombre
        /// de la pantalla.
        /// </summary>
        public string getName()
        {
            // Always returns an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Función llamada desde el administrador de User Controls. Se invoca cuando se cierra
        /// la pestaña.
        /// </summary>
        public bool Dispose()
        {
            // Always returns true; nothing is released or unhooked here.
            return true;
        }
    }

}
