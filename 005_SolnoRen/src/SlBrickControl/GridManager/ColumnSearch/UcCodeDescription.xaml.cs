/*
 * A code/description picker. The value comes from typing into an AutoCompleteBox, from a popup
 * search window, or from SelectedCode set from outside, and is shown with a status image. Lookups
 * go through a CodeDescriptionViewModel taken from the control's resources. The view model's
 * search type and IsFocused flag decide which AutoCompleteBox handlers act: most act only while
 * the type is None. The control cancels the box's own filling and asks the view model for items,
 * then finishes the fill when OnItemsSourcePopulated fires. Every outcome passes through
 * setExistentSelectedCode or setInexistentSelectedCode, which keep the code, description, exists
 * flag and image in step. Callers use existsSelectedCode and dataOk to validate before saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Zalvovex.BrickControl.Silverlight;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados.Etiquetas;

namespace SlBrickControl.GridManager.ColumnSearch
{
    public partial class UcCodeDescription : UserControl
    {
        #region Atributos

        /// <summary>
        /// Set only outside design mode, so in the designer it stays null and no handlers are
        /// wired.
        /// </summary>
        private CodeDescriptionViewModel vm;

        #endregion

        #region Propiedades

        /// <summary>
        /// Has no change callback, so only assignments through the CLR setter reach the view model
        /// at once. Values set by binding or XAML are passed on in the Loaded handler.
        /// </summary>
        public static readonly DependencyProperty TypeObjectProperty = DependencyProperty.Register("TypeObject", typeof(string), typeof(UcCodeDescription), null);

        public string TypeObject
        {
            get { return (string)GetValue(TypeObjectProperty); }
            set 
            { 
                SetValue(TypeObjectProperty, value);
                // A null type is passed on as an empty string.
                vm.setTypeObject((value!=null)?value:string.Empty);
            }
        }

        public static readonly DependencyProperty SelectedCodeProperty = DependencyProperty.Register("SelectedCode", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty, OnSelectedCodePropertyChanged));
        /// <summary>
        /// Does its work only while the box text is empty, which is when the code is set from
        /// outside rather than by picking it in this control. If the box is not focused, the search
        /// type is first reset to None. With None, the display is cleared and the code is handed to
        /// the view model as box text.
        /// </summary>
        private static void OnSelectedCodePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UcCodeDescription sc = sender as UcCodeDescription;
            if (sc.AutoCompleteBox.Text == string.Empty)
            {
                if (sc != null && sc.vm != null && sc.vm.IsFocused == false)
                    sc.vm.setSearchType(CodeDescriptionViewModel.SearchType.None);

                if (sc != null && sc.vm != null && sc.vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
                {
                    sc.AutoCompleteBox.Text = string.Empty;
                    sc.TextBlockSearch.Text = string.Empty;
                    sc.ImageResult.Source = null;

                    sc.vm.setExistsCodeDescription(false);
                    // Whitespace-only codes are skipped, because "  " becomes empty once the
                    // spaces are removed.
                    if ((!string.IsNullOrEmpty(sc.SelectedCode) && !sc.SelectedCode.Replace(" ", "").Equals(string.Empty)))
                    {
                        sc.vm.setAutoCompleteBoxText(sc.SelectedCode);
                    }
                }
            }
        }
        public string SelectedCode
        {
            get { return (string)GetValue(SelectedCodeProperty); }
            set
            {
                SetValue(SelectedCodeProperty, value);
            }
        }

        public static readonly DependencyProperty SelectedDescriptionProperty = DependencyProperty.Register("SelectedDescription", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty));
        public string SelectedDescription
        {
            get { return (string)GetValue(SelectedDescriptionProperty); }
            set
            {
                SetValue(SelectedDescriptionProperty, value);
            }
        }

        /// <summary>
        /// "B" shows the TextBlock and hides the editable Control, and any other value does the
        /// reverse. The CLR setter applies the same rule and then calls SetValue, which runs this
        /// callback again. A null passed to the setter is ignored.
        /// </summary>
        public static readonly DependencyProperty TypeControlProperty = DependencyProperty.Register("TypeControl", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty, OnTypeControlPropertyChanged));
        private static void OnTypeControlPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UcCodeDescription uc = sender as UcCodeDescription;
            string value = e.NewValue as string;
            if (uc != null && value != null)
            {
                uc.TextBlock.Visibility = value.Equals("B") ? Visibility.Visible : Visibility.Collapsed;
                uc.Control.Visibility = value.Equals("B") ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public string TypeControl
        {
            set
            {
                if (value != null)
                {
                    if (value.Equals("B"))
                    {
                        this.TextBlock.Visibility = Visibility.Visible;
                        this.Control.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.TextBlock.Visibility = Visibility.Collapsed;
                        this.Control.Visibility = Visibility.Visible;
                    }

                    SetValue(TypeControlProperty, value);
                }
            }
            get { return (string)GetValue(TypeControlProperty); }
        }

        /// <summary>
        /// Read by dataOk, where true accepts a code that is not yet known. It is passed to the
        /// view model on Loaded.
        /// </summary>
        public static readonly DependencyProperty IsSimpleProperty = DependencyProperty.Register("IsSimple", typeof(bool), typeof(UcCodeDescription), new PropertyMetadata(false));
        public bool IsSimple
        {
            set
            {
                SetValue(IsSimpleProperty, value);
            }
            get { return (bool)GetValue(IsSimpleProperty); }
        }

        #endregion

        #region Constructor

        public UcCodeDescription()
        {
            InitializeComponent();

            #region Inicialitzar ViewModel
            // In design mode nothing is wired. At run time the box waits 500 ms after typing
            // before populating, completes text inline, and filters items by prefix.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual)) //ViewModel controls
            {
                vm = (CodeDescriptionViewModel)this.Resources["ViewModel"];
                vm.init(base.Dispatcher);

                this.Loaded += new RoutedEventHandler(UcCodeDescription_Loaded);
                this.ButtonSearch.Click += new RoutedEventHandler(ButtonSearch_Click);
                this.AutoCompleteBox.GotFocus += new RoutedEventHandler(AutoCompleteBox_GotFocus);
                this.AutoCompleteBox.LostFocus += new RoutedEventHandler(AutoCompleteBox_LostFocus);
                this.AutoCompleteBox.SelectionChanged += new SelectionChangedEventHandler(AutoCompleteBox_SelectionChanged);
                this.AutoCompleteBox.Populating += new PopulatingEventHandler(AutoCompleteBox_Populating);
                this.AutoCompleteBox.Populated += new PopulatedEventHandler(AutoCompleteBox_Populated);
                this.AutoCompleteBox.TextChanged += new RoutedEventHandler(AutoCompleteBox_TextChanged);
                this.AutoCompleteBox.KeyUp += new KeyEventHandler(AutoCompleteBox_KeyUp);

                this.AutoCompleteBox.MinimumPopulateDelay = 500;
                this.AutoCompleteBox.IsTextCompletionEnabled = true;
                this.AutoCompleteBox.FilterMode = AutoCompleteFilterMode.StartsWith;

                vm.OnItemsSourcePopulated += new CodeDescriptionViewModel.OnItemsSourcePopulatedHandler(ViewModel_OnItemsSourcePopulated);
                vm.OnGetCodeDescription += new CodeDescriptionViewModel.OnGetCodeDescriptionHandler(ViewModel_OnGetCodeDescription);             //Configuracion del AutocomleteBOx del Control 
            }
            #endregion
        }

        #endregion

        #region Inicio valores viewmodel, eventos getfocus y lostfocus y autoselect

        private void UcCodeDescription_Loaded(object sender, RoutedEventArgs e)
        {
            // Pushes values set by binding or XAML before load, since those skip the CLR setters.
            vm.setTypeObject(TypeObject);
            vm.setIsSimple(IsSimple);
        }

        private void AutoCompleteBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Populating, Populated, TextChanged and SelectionChanged act only when the search
            // type is None, so they stay idle until something resets it to None.
            vm.setSearchType(CodeDescriptionViewModel.SearchType.AutoComplete);
            vm.IsFocused = true;
        }

        private void AutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.IsFocused = false;
        }

        private void AutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter commits the current candidate but keeps the search state, unlike the
            // lost-focus path.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                autoSelectFromList(false);
            }
        }

        /// <summary>
        /// With no code selected, commits the view model's candidate (the first populated item) or
        /// marks the entry as new if there is none. With a code but empty box text, marks it as
        /// new. When onlostfocus is true, it also resets the search type and drops the candidate.
        /// </summary>
        private void autoSelectFromList(bool onlostfocus)
        {
            if (string.IsNullOrEmpty(this.SelectedCode))
            {
                if (vm.getCodeDescriptionAutoSelected() != null)
                {
                    setExistentSelectedCode(vm.getCodeDescriptionAutoSelected());
                }
                else
                {
                    setInexistentSelectedCode();
                }
            }
            else if (string.IsNullOrEmpty(this.AutoCompleteBox.Text))
            {
                setInexistentSelectedCode();
            }

            if (onlostfocus)
            {
                vm.setSearchType(CodeDescriptionViewModel.SearchType.None);
                vm.setCodeDescriptionAutoSelected(null);
            }
        }

        #endregion

        #region Eventos AutoCompleteBox 

        private void AutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only picks made while the search type is None are taken. The drop-down is left open
            // for them.
            if (e.AddedItems.Count > 0 && vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
            {
                CodeDescription codeDescription = (CodeDescription)e.AddedItems[0];
                this.setExistentSelectedCode(codeDescription, true);
            }
        }

        /// <summary>
        /// The view model's answer to an existence check: a null result means the code was not
        /// found.
        /// </summary>
        private void ViewModel_OnGetCodeDescription(CodeDescription codeDescription)
        {
            if (codeDescription != null)
                setExistentSelectedCode(codeDescription);
            else
                setInexistentSelectedCode();
        }
        private void AutoCompleteBox_Populating(object sender, PopulatingEventArgs e)
        {
            // The box's own filling is always cancelled. The view model supplies the items
            // instead, and only while the search type is None; the old candidate is cleared first.
            e.Cancel = true;
            if (vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
            {
                vm.setCodeDescriptionAutoSelected(null);
                vm.populateAutoCompleteBox(e.Parameter);
            }
        }
        private void ViewModel_OnItemsSourcePopulated(IEnumerable itemsSource)
        {
            // Setting the items and then calling PopulateComplete lets the box filter them and
            // raise Populated.
            AutoCompleteBox.ItemsSource = itemsSource;
            AutoCompleteBox.PopulateComplete();
        }
        /// <summary>
        /// Clears SelectedCode first. Its change callback acts only if the box text is empty. A
        /// non-empty result makes the first item the candidate and commits it at once if the box is
        /// no longer focused. With no items, the typed text is parsed and sent for an existence
        /// check, whose answer arrives through ViewModel_OnGetCodeDescription. Text that cannot be
        /// parsed is marked as new.
        /// </summary>
        private void AutoCompleteBox_Populated(object sender, PopulatedEventArgs e)
        {
            if (vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
            {
                this.SelectedCode = string.Empty;
                ReadOnlyCollection<object> readOnlyCollection = e.Data as ReadOnlyCollection<object>;
                if (readOnlyCollection != null && readOnlyCollection.Count > 0)
                {
                    vm.setCodeDescriptionAutoSelected((CodeDescription)readOnlyCollection[0]);
                    if (vm.IsFocused == false)
                    {
                        autoSelectFromList(true);
                    }
                }
                else
                {
                    CodeDescription codeDescription = vm.getCodeDescriptionFromString(AutoCompleteBox.Text);
                    if (codeDescription != null)
                    {
                        vm.checkExistsCodeDescription(codeDescription);
                    }
                    else
                    {
                        setInexistentSelectedCode();
                    }

                    if (vm.IsFocused == false)
                    {
                        vm.setSearchType(CodeDescriptionViewModel.SearchType.None);
                        vm.setCodeDescriptionAutoSelected(null);
                    }
                }
            }
        }

        private void AutoCompleteBox_TextChanged(object sender, RoutedEventArgs e)
        {
            if (vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
            {
                // Clearing the box drops the candidate and resets the code, description and status
                // to new.
                if (string.IsNullOrEmpty(AutoCompleteBox.Text))
                {
                    ImageResult.Source = null;
                    vm.setCodeDescriptionAutoSelected(null);
                    setInexistentSelectedCode();
                }
            }
        }

        #endregion

        #region Manejo del control en general

        private void setExistentSelectedCode(CodeDescription codeDescription)
        {
            setExistentSelectedCode(codeDescription, false);
        }

        /// <summary>
        /// Shows the chosen entry in both text elements, stores its code and description, flags it
        /// as existing and sets the "exists" image and tooltip. Only the user's list pick keeps the
        /// drop-down open.
        /// </summary>
        private void setExistentSelectedCode(CodeDescription codeDescription, bool isDropDownOpen)
        {
            TextBlockSearch.Text = codeDescription.ToString();
            this.AutoCompleteBox.Text = codeDescription.ToString();
            AutoCompleteBox.IsDropDownOpen = isDropDownOpen;
            SelectedCode = codeDescription.Code;
            SelectedDescription = codeDescription.Description;
            vm.setExistsCodeDescription(true);
            ImageSource image;
            ToolTip toolTip;
            vm.changeSearchResultType(CodeDescriptionViewModel.SearchResultType.Exists, out image, out toolTip);
            ImageResult.Source = image;
            ToolTipService.SetToolTip(ImageResult, toolTip);

            switch (TypeObject)
            {
                case "Empresa":
                    UcEtiquetaEmpresa etiquetaEmpresa = new UcEtiquetaEmpresa(SelectedCode);
                    break;
                case "Trabajador":
                    UcEtiquetaTrabajador etiquetaTrabajador = new UcEtiquetaTrabajador(SelectedCode);
                    break;
                case "Proveedor":
                    UcEtiquetaProveedor etiquetaProveedor = new UcEtiquetaProveedor(SelectedCode);
                    break;
                case "ObraBCtl":
                case "ObraBCtlAll":
                    UcEtiquetaObra etiquetaObra = new UcEtiquetaObra(SelectedCode);
                    break;
                case "Cliente":
                    UcEtiquetaCliente etiquetaCliente = new UcEtiquetaCliente(SelectedCode);
                    break;
            }
        }

        /// <summary>
        /// Empties the code and description and sets the "new" image, so an unmatched entry is
        /// never left with a previous code.
        /// </summary>
        private void setInexistentSelectedCode()
        {
            SelectedCode = string.Empty;
            SelectedDescription = string.Empty;
            vm.setExistsCodeDescription(false);

            ImageSource image;
            ToolTip toolTip;
            vm.changeSearchResultType(CodeDescriptionViewModel.SearchResultType.New, out image, out toolTip);
            ImageResult.Source = image;
            ToolTipService.SetToolTip(ImageResult, toolTip);
        }
        #endregion

        #region Funciones Busqueda
        /// <summary>
        /// Opens a ChildWinGenericSearch for the object type, named the same as TypeObject. The two
        /// stock-dependent article types also pass the control's Tag. Any type not listed opens
        /// nothing.
        /// </summary>
        private void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            ChildWinGenericSearch search = null;
            switch (TypeObject)
            {
                case "Moneda":
                    search = new ChildWinGenericSearch("Moneda");
                    break;
                case "Empresa":
                    search = new ChildWinGenericSearch("Empresa");
                    break;
                case "EmpDelegacion":
                    search = new ChildWinGenericSearch("EmpDelegacion");
                    break;
                case "Trabajador":
                    search = new ChildWinGenericSearch("Trabajador");
                    break;
                case "Proveedor":
                    search = new ChildWinGenericSearch("Proveedor");
                    break;
                case "Forma de Pago":
                    search = new ChildWinGenericSearch("Forma de Pago");
                    break;
                case "TipoIva":
                    search = new ChildWinGenericSearch("TipoIva");
                    break;
                case "UnidadDeMedida":
                    search = new ChildWinGenericSearch("UnidadDeMedida");
                    break;
                case "Curso":
                    search = new ChildWinGenericSearch("Curso");
                    break;
                case "CrmContacto":
                    search = new ChildWinGenericSearch("CrmContacto");
                    break;
                case "CrmCuentas":
                    search = new ChildWinGenericSearch("CrmCuentas");
                    break;
                case "Usuario":
                    search = new ChildWinGenericSearch("Usuario");
                    break;
                case "CrmOportunidades":
                    search = new ChildWinGenericSearch("CrmOportunidades");
                    break;
                case "AlmArticulo":
                    search = new ChildWinGenericSearch("AlmArticulo");
                    break;
                case "AlmArticulo_Stockeable":
                    search = new ChildWinGenericSearch("AlmArticulo_Stockeable");
                    break;
                case "AlmArticulo_ConStockEnOrigen":
                case "AlmArticulo_ConEntradaEnOrigen":
                    search = new ChildWinGenericSearch(this.TypeObject, this.Tag);
                    break;
                    
            
            }

            if (search != null)
            {
                search.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(search_OnSelected);
                search.regionalizar();
                search.Show();
                return;
            }
        }

        void search_OnSelected(CodeDescription selected)
        {
            // A pick in the search window is committed just like a list pick, with the drop-down
            // closed.
            setExistentSelectedCode(selected);
        }

        #endregion

        #region Funciones para guardar datos

        /// <summary>
        /// Besides returning the exists flag, a false result also replaces the status image with
        /// the error image.
        /// </summary>
        public bool existsSelectedCode()
        {
            bool existsSelectedCode = vm.getExistsCodeDescription();
            if (!existsSelectedCode)
            {
                setErrorImage();
            }
            return existsSelectedCode;
        }

        public bool dataOk()
        {
            // Equivalent to IsSimple || !vm.IsSelectedCodeNew. A simple control always passes, and
            // otherwise a new, unmatched code fails.
            return this.IsSimple || (!this.IsSimple && !vm.IsSelectedCodeNew);
        }

        /// <summary>
        /// Shows the view model's error image and tooltip in place of the status image.
        /// </summary>
        public void setErrorImage()
        {
            ImageSource image;
            ToolTip toolTip;
            vm.getErrorImage(out image, out toolTip);
            ImageResult.Source = image;
            ToolTipService.SetToolTip(ImageResult, toolTip);
        }

        #endregion
    }
}
