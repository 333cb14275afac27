/*
 * Wraps an AutoCompleteBox, a search button and a result image into a picker that turns typed text
 * into a code, a description and a business object, kept in the SelectedCode, SelectedDescription
 * and SelectedObject dependency properties. Typing goes from the box's Populating event into
 * CodeDescriptionViewModel. Its OnItemsSourcePopulated callback fills the drop-down and its
 * OnGetCodeDescription callback reports lookup results. The button instead opens a search window
 * chosen by TypeObject, and the pick comes back through searchGeneric1_OnSelected or
 * searchGeneric2_OnSelected. Selections are committed by setExistentSelectedCode or
 * setInexistentSelectedCode, which set the selection, the view model's exists flag and the result
 * image; the view model's search type and IsFocused flag decide which handlers act. The static
 * Session dictionary is shared by every instance and supplies parent values that dependent
 * searches read through RelatedTo or fixed keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using Zalvovex.Renrerix.Core.Comunes;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows.Interactivity;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;

using Zalvovex.BrickControl.Presentation.Util;
using SlBrickControl.Imagenes;
using Utility;
using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.BrickControl.Util.Constantes;

using SolnoRen.CustomControls.Busquedas.Almacenes;
using SolnoRen.CustomControls.Busquedas.CRM;
using SolnoRen.CustomControls.Busquedas.Obras;


namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class UcCodeDescription : UserControl
    {
        #region Campos Privados y Estáticos
        // Diccionario para almacenar parámetros de sesión, usado principalmente en controles relacionados
        private static Dictionary<string, object> session = new Dictionary<string, object>();
        #endregion
        // Declaración de variable pública para el ViewModel
        public CodeDescriptionViewModel vm;
        #region Constraints
         /// <summary>
         /// Raised by setExistentSelectedCode after a selection is committed. The sender is the
         /// CodeDescription, or null when the selection was cleared, and the event data is an empty
         /// EventArgs. Handlers run while SelectionChanged is detached from the box and inside the
         /// lock on this control.
         /// </summary>
         public event EventHandler OnSelect;
         /// <summary>
         /// Raised from AutoCompleteBox_KeyDown for each key pressed in the box. The box is passed
         /// as sender and the original KeyEventArgs as event data.
         /// </summary>
         public event EventHandler OnKeyPress;
        // Constantes que definen los tipos de representación del control en la UI
        public const string TYPE_NONE = "";
        /// <summary>
        /// TypeControl compares against these same literals. "E" makes the Control element visible
        /// and "B" makes the TextBlock element visible; any other non-null value, TYPE_NONE
        /// included, collapses both.
        /// </summary>
        public const string TYPE_EDIT = "E";
        public const string TYPE_BLOCK = "B";
        #endregion

        #region Variables Privadas
        // Mensaje de error personalizado para mostrar en el control
        private string customError;
        #endregion


        #region Propiedades
        // Getter/Setter para permitir autocompletado en el control
        public bool AutoComplete { get; set; }
        // Acceso al control AutoCompleteBox para gestionar la interacción por parte del usuario
        public System.Windows.Controls.AutoCompleteBox AutoCompleteBoxControl
        {
            get
            {
                return AutoCompleteBox;
            }
        }
        // Acceso al botón de búsqueda del control
        public System.Windows.Controls.Button ButtonSearchControl
        {
            get
            {
                return ButtonSearch;
            }
        }
        // Representa el tipo de objeto del control, p. ej. "Moneda", "Cliente", etc.
        public string TypeObject
        {
            get { return (string)this.GetValue(TypeObjectProperty); }
            // Stores the value and passes it to the view model only when the value is non-null and
            // vm exists. In design mode vm stays null, so an assignment is dropped without being
            // stored. UcCodeDescription_Loaded copies the stored value into the view model again.
            set
            {
                if (value != null && vm != null)
                {
                    this.SetValue(TypeObjectProperty, value);
                    this.vm.setTypeObject((value != null ? value : string.Empty));
                }
            }
        }
        // Código seleccionado en el control
        public string SelectedCode
        {
            get
            {
                return (string)GetValue(SelectedCodeProperty);
            }
            set
            {
                SetValue(SelectedCodeProperty, value);
            }
        }
        // Callback para cuando SelectedCode cambia
        private static void OnSelectedCodePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // This callback runs only when SelectedCode really changes value. When the user is
                // not in the box, the search type is forced to None, so a code set by a host or a
                // binding resets the control and is passed on. While the box has focus and the
                // search type is AutoComplete, the reset below is skipped and the box keeps its
                // text.
                UcCodeDescription ucCodeDescription = sender as UcCodeDescription;

                if (ucCodeDescription != null && ucCodeDescription.vm != null && !ucCodeDescription.vm.IsFocused)
                {
                    ucCodeDescription.vm.setSearchType(CodeDescriptionViewModel.SearchType.None);
                }

                // With search type None, the previous result is wiped before anything new is
                // handed over: error type and message, box text, echo text, result image and the
                // view model's exists flag.
                if (ucCodeDescription != null && ucCodeDescription.vm != null && ucCodeDescription.vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
                {
                    ucCodeDescription.vm.ErrorType = string.Empty;
                    ucCodeDescription.vm.ErrorMessage = string.Empty;
                    ucCodeDescription.AutoCompleteBox.Text = string.Empty;
                    ucCodeDescription.TextBlockSearch.Text = string.Empty;
                    ucCodeDescription.ImageResult.Source = null;
                    ucCodeDescription.vm.setExistsCodeDescription(false);

                    // A value made only of spaces counts as empty. For "   ", Replace yields an
                    // empty string, so the control just stays cleared; "A1" goes on to the view
                    // model.
                    if (!string.IsNullOrEmpty(ucCodeDescription.SelectedCode) && !ucCodeDescription.SelectedCode.Replace(" ", "").Equals(string.Empty))
                    {
                        // If the view model holds no type yet, the TypeObject property is used, so
                        // the view model has a type before the code is passed to it.
                        if (string.IsNullOrEmpty(ucCodeDescription.vm.getTypeObject()))
                        {
                            ucCodeDescription.vm.setTypeObject(ucCodeDescription.TypeObject);
                        }
                        // RelatedTo is copied again because the host may have changed it after
                        // Loaded. The code itself is then passed to the view model through
                        // setAutoCompleteBoxText.
                        ucCodeDescription.vm.RelatedTo = ucCodeDescription.RelatedTo;
                        ucCodeDescription.vm.setAutoCompleteBoxText(ucCodeDescription.SelectedCode);
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        // Descripción del código seleccionado
        public string SelectedDescription
        {
            get
            {
                return (string)GetValue(SelectedDescriptionProperty);
            }
            set
            {
                SetValue(SelectedDescriptionProperty, value);
            }
        }
        // Objeto seleccionado (negocio) que acompaña a code/description
        public BusinessObject SelectedObject
        {
            get
            {
                return (BusinessObject)GetValue(SelectedObjectProperty);
            }
            set
            {
                SetValue(SelectedObjectProperty, value);
            }
        }
        // Indica si el control se muestra en modo "simple"
        public bool IsSimple
        {
            // Passed to the view model on Loaded and read by dataOk, where true makes the data
            // check pass whatever the view model holds.
            get
            {
                return (bool)GetValue(IsSimpleProperty);
            }
            set
            {
                SetValue(IsSimpleProperty, value);
            }
        }
        // Ancho del TextBox
        public int TextBoxWidth
        {
            get
            {
                return (int)GetValue(TextBoxWidthProperty);
            }
            set
            {
                SetValue(TextBoxWidthProperty, value);
            }
        }
        // Callback que se dispara cuando TextBoxWidth cambia
        private static void OnTextBoxWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                UcCodeDescription ucCodeDescription = (sender as UcCodeDescription);
                if (ucCodeDescription != null)
                {
                    // Si el valor de ancho es correcto, asignarlo al autocomplete y TextBlockSearch
                    if (ucCodeDescription.TextBoxWidth > 0)
                    {
                        // Only a positive width is applied, and the echo TextBlockSearch is made
                        // 44 wider than the box. For example, TextBoxWidth = 150 gives a box of
                        // 150 and a TextBlockSearch of 194. The callback runs only on change, so
                        // the registered default of 100 is not pushed by it.
                        ucCodeDescription.AutoCompleteBox.Width = ucCodeDescription.TextBoxWidth;
                        ucCodeDescription.TextBlockSearch.Width = ucCodeDescription.TextBoxWidth + 44;
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        // Color de fondo usado por el TextBox
        public SolidColorBrush TextBoxBackground
        {
            get
            {
                return (SolidColorBrush)GetValue(TextBoxBackgroundProperty);
            }
            set
            {
                SetValue(TextBoxBackgroundProperty, value);
            }
        }
        /// <summary>
        /// Copies a non-null brush onto the AutoCompleteBox background; setting null leaves the box
        /// with its current brush. As a property-changed callback it runs only when the value
        /// changes, so the registered white default is not applied through here.
        /// </summary>
        private static void OnTextBoxBackgroundPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                UcCodeDescription ucCodeDescription = (sender as UcCodeDescription);
                if (ucCodeDescription != null)
                {
                    if (ucCodeDescription.TextBoxBackground != null)
                    {
                        ucCodeDescription.AutoCompleteBox.Background = ucCodeDescription.TextBoxBackground;
                    }
                }
            }
            catch (Exception ex) { NotifyErrorsHelper.NotifyException(ex); }
        }

        // Determina si el control está habilitado (no readonly)
        public bool TextBoxIsEnabled
        {
            get
            {
                return (bool)GetValue(TextBoxIsEnabledProperty);
            }
            set
            {
                SetValue(TextBoxIsEnabledProperty, value);
            }
        }
        /// <summary>
        /// Enables or disables the box, the search button and the result image together. False
        /// disables the box and the button and collapses ImageResult. True enables both and makes
        /// ImageResult visible whatever ShowImage holds. The default of true does not trigger this
        /// callback.
        /// </summary>
        private static void OnTextBoxIsEnabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                UcCodeDescription ucCodeDescription = (sender as UcCodeDescription);
                if (ucCodeDescription != null)
                {
                    ucCodeDescription.AutoCompleteBox.IsEnabled = ucCodeDescription.TextBoxIsEnabled;
                    // Manejar visibilidad o edición del botón y del image según IsEnabled
                    if (ucCodeDescription.TextBoxIsEnabled)
                    {
                        ucCodeDescription.ButtonSearch.IsEnabled = true;
                        ucCodeDescription.ImageResult.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ucCodeDescription.ButtonSearch.IsEnabled = false;
                        ucCodeDescription.ImageResult.Visibility = Visibility.Collapsed;

                    }
                }
            }
            catch (Exception ex) { NotifyErrorsHelper.NotifyException(ex); }
        }
        /// <summary>
        /// Switches the presentation between the editable part and the read-only text part. A null
        /// value is ignored and not stored. The element visibilities change only inside this
        /// setter, so a value that reaches TypeControlProperty without passing through it leaves
        /// them as they are.
        /// </summary>
        public string TypeControl
        {
            get { return (string)this.GetValue(TypeControlProperty); }
            set
            {
                if (value != null)
                {
                    this.Control.Visibility = (value == "E" ? Visibility.Visible : Visibility.Collapsed);
                    this.TextBlock.Visibility = (value == "B" ? Visibility.Visible : Visibility.Collapsed);
                    this.SetValue(TypeControlProperty, value);
                }
            }
        }
        // Indica si el control muestra la imagen que informa si existe el code/description
        public bool ShowImage
        {
            get
            {
                return (bool)GetValue(ShowImageProperty);
            }
            set
            {
                // Besides storing the flag, the setter shows or collapses ImageResult at once.
                // TextBoxIsEnabled changes also set that visibility, so whichever of the two runs
                // last decides what is shown.
                SetValue(ShowImageProperty, value);
                ImageResult.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        // Tipo de validación a la que se someterá el control
        public string ValidationType
        {
            get { return (string)this.GetValue(ValidationTypeProperty); }
            set
            {
                // Uses the same guard as TypeObject: null values and assignments made while vm is
                // null are dropped. Unlike TypeObject, it is not copied again on Loaded, so the
                // view model sees the value only through this setter.
                if (value != null && vm != null)
                {
                    this.SetValue(ValidationTypeProperty, value);
                    this.vm.ValidationType = value;
                }
            }
        }
        // Habilita o desactiva el TextCompletion en el AutoCompleteBox
        public bool IsTextCompletionEnabled
        {
            get
            {
                return (bool)GetValue(IsTextCompletionEnabledProperty);
            }
            set
            {
                SetValue(IsTextCompletionEnabledProperty, value);
            }
        }
        // Cadena concatenada con las claves de sesión de los controles relacionados
        public string RelatedTo
        {
            get
            {
                return (string)GetValue(RelatedToProperty);
            }
            set
            {
                SetValue(RelatedToProperty, value);
            }
        }
        // Acceso global al objeto de sesión estática
        public static Dictionary<string, object> Session
        {
            // Returns the one static dictionary, so every UcCodeDescription instance reads and
            // writes the same entries. openSearchWindow looks up parent values here, either
            // through the keys listed in RelatedTo or through fixed keys such as "Empresa" or
            // "CrmCuentaClase1". An entry stays until some code removes or replaces it.
            get
            {
                return session;
            }
        }
        #endregion
        #region Dependency Properties
        /// <summary>
        /// Registered with null metadata, so the default is null and no change callback runs. The
        /// view model learns the value through the TypeObject setter or on Loaded.
        /// </summary>
        public static readonly DependencyProperty TypeObjectProperty = DependencyProperty.Register("TypeObject", typeof(string), typeof(UcCodeDescription), null);
        /// <summary>
        /// The default is an empty string. OnSelectedCodePropertyChanged runs on every real change,
        /// including resets done inside this control such as setInexistentSelectedCode, clear and
        /// AutoCompleteBox_Populated. Assigning the value the property already holds does not run
        /// it.
        /// </summary>
        public static readonly DependencyProperty SelectedCodeProperty = DependencyProperty.Register("SelectedCode", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty, OnSelectedCodePropertyChanged));
        public static readonly DependencyProperty SelectedDescriptionProperty = DependencyProperty.Register("SelectedDescription", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(BusinessObject), typeof(UcCodeDescription), new PropertyMetadata(null));
        public static readonly DependencyProperty IsSimpleProperty = DependencyProperty.Register("IsSimple", typeof(bool), typeof(UcCodeDescription), new PropertyMetadata(false));
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register("TextBoxWidth", typeof(int), typeof(UcCodeDescription), new PropertyMetadata(100, OnTextBoxWidthPropertyChanged));
        public static readonly DependencyProperty TextBoxBackgroundProperty = DependencyProperty.Register("TextBoxBackground", typeof(SolidColorBrush), typeof(UcCodeDescription), new PropertyMetadata(new SolidColorBrush(Colors.White), OnTextBoxBackgroundPropertyChanged));
        public static readonly DependencyProperty TextBoxIsEnabledProperty = DependencyProperty.Register("TextBoxIsEnabled", typeof(bool), typeof(UcCodeDescription), new PropertyMetadata(true, OnTextBoxIsEnabledPropertyChanged));
        public static readonly DependencyProperty TypeControlProperty = DependencyProperty.Register("TypeControl", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty));
        /// <summary>
        /// The metadata default is true, but the constructor sets ShowImage to false through the
        /// setter, so a new control starts with ImageResult collapsed.
        /// </summary>
        public static readonly DependencyProperty ShowImageProperty = DependencyProperty.Register("ShowImage", typeof(bool), typeof(UcCodeDescription), new PropertyMetadata(true));
        public static readonly DependencyProperty ValidationTypeProperty = DependencyProperty.Register("ValidationType", typeof(string), typeof(UcCodeDescription), null);
        public static readonly DependencyProperty IsTextCompletionEnabledProperty = DependencyProperty.Register("IsTextCompletionEnabled", typeof(bool), typeof(UcCodeDescription), new PropertyMetadata(true));
        /// <summary>
        /// The default is an empty string. openSearchWindow splits this value on commas, so
        /// "keyA,keyB" yields session key keyA at index 0 and keyB at index 1.
        /// </summary>
        public static readonly DependencyProperty RelatedToProperty = DependencyProperty.Register("RelatedTo", typeof(string), typeof(UcCodeDescription), new PropertyMetadata(string.Empty));
        #endregion

        #region Constructor
        public UcCodeDescription()
        {
            try
            {
                // InitializeComponent must come first because it creates the named parts
                // (AutoCompleteBox, ButtonSearch, ImageResult) and the resources from which the
                // view model is taken below.
                InitializeComponent();
                // Verifica si se está en modo de diseño y solo realizar inicializaciones si no estamos en diseño
                if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    // Asignación del ViewModel
                    vm = (CodeDescriptionViewModel)Resources["ViewModel"];
                    // The view model is the instance held in the control's resources rather than a
                    // new object, so this code works on the same instance those resources expose.
                    // init receives the control's Dispatcher.
                    vm.init(this.Dispatcher);
                    // Eventos de ciclo de vida y de interacción con el AutoCompleteBox
                    this.Loaded += new RoutedEventHandler(UcCodeDescription_Loaded);
                    // Event wiring happens only outside design mode, where vm exists. In the
                    // designer none of these handlers is attached and vm stays null, which is why
                    // several setters test vm before using it.
                    AutoCompleteBox.GotFocus += new RoutedEventHandler(AutoCompleteBox_GotFocus);
                    AutoCompleteBox.LostFocus += new RoutedEventHandler(AutoCompleteBox_LostFocus);
                    AutoCompleteBox.SelectionChanged += new SelectionChangedEventHandler(AutoCompleteBox_SelectionChanged);
                    AutoCompleteBox.Populating += new PopulatingEventHandler(AutoCompleteBox_Populating);
                    AutoCompleteBox.Populated += new PopulatedEventHandler(AutoCompleteBox_Populated);
                    AutoCompleteBox.TextChanged += new RoutedEventHandler(AutoCompleteBox_TextChanged);
                    AutoCompleteBox.KeyUp += new KeyEventHandler(AutoCompleteBox_KeyUp);
                    AutoCompleteBox.KeyDown += new KeyEventHandler(AutoCompleteBox_KeyDown);

                    // Valores por defecto
                    AutoCompleteBox.MinimumPopulateDelay = 500;
                    // The box waits 500 ms after the last keystroke before raising Populating.
                    // With FilterMode None, it shows the items the view model returns without
                    // filtering them again by the typed text.
                    AutoCompleteBox.FilterMode = AutoCompleteFilterMode.None;

                    // The view model reports back through these three events: the list for the
                    // drop-down, the result of a code lookup, and a server failure message.
                    vm.OnItemsSourcePopulated += new CodeDescriptionViewModel.OnItemsSourcePopulatedHandler(ViewModel_OnItemsSourcePopulated);
                    vm.OnGetCodeDescription += new CodeDescriptionViewModel.OnGetCodeDescriptionHandler(ViewModel_OnGetCodeDescription);
                    vm.OnGetServerError += new CodeDescriptionViewModel.OnGetServerErrorHandler(ViewModel_OnGetServerError);
                    ButtonSearch.Click += new RoutedEventHandler(ButtonSearch_Click);
                }
                // These two assignments run in design mode too. The ShowImage setter collapses
                // ImageResult, and AutoComplete = true lets both Populating and the search button
                // reach the view model and the search windows.
                ShowImage = false;
                AutoComplete = true;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Markup values are applied after the constructor, so this is where TypeObject, IsSimple,
        /// IsTextCompletionEnabled and RelatedTo are first pushed into the view model and the box.
        /// Loaded can fire again when the control re-enters the visual tree, which repeats these
        /// copies.
        /// </summary>
        private void UcCodeDescription_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.setTypeObject(TypeObject);
                vm.setIsSimple(IsSimple);
                AutoCompleteBox.IsTextCompletionEnabled = IsTextCompletionEnabled;
                vm.RelatedTo = RelatedTo;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Entering the box switches the view model to SearchType.AutoComplete and marks it
        /// focused. With that search type, populate, AutoCompleteBox_Populated, TextChanged and the
        /// commit part of SelectionChanged skip their work, and OnSelectedCodePropertyChanged does
        /// not force None.
        /// </summary>
        private void AutoCompleteBox_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.setSearchType(CodeDescriptionViewModel.SearchType.AutoComplete);
                vm.IsFocused = true;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Leaving the box clears the focus flag. The view model's Validate runs here only for an
        /// empty box. The search type is not reset here; AutoCompleteBox_Populated and
        /// autoSelectFromList do that once focus is gone.
        /// </summary>
        private void AutoCompleteBox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.IsFocused = false;
                if (string.IsNullOrEmpty(AutoCompleteBox.Text))
                {
                    vm.Validate();

                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void AutoCompleteBox_KeyUp(object sender, KeyEventArgs e)
        {
         
        }
        /// <summary>
        /// Raises OnKeyPress only when a handler is attached; nothing else is done with the key
        /// here.
        /// </summary>
        private void AutoCompleteBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (OnKeyPress != null)
                OnKeyPress(sender, e);
        }

        /// <summary>
        /// Commits the candidate that AutoCompleteBox_Populated stored in the view model. With no
        /// SelectedCode, the candidate becomes the selection, or the code is marked new when there
        /// is no candidate. With a SelectedCode but an empty box, the code is also marked new.
        /// Because Populated empties SelectedCode just before calling this, the first branch is the
        /// one taken from there.
        /// </summary>
        private void autoSelectFromList(bool onlostfocus)
        {
            if (string.IsNullOrEmpty(SelectedCode))
            {
                if (vm.getCodeDescriptionAutoSelected() != null)
                {
                    this.setExistentSelectedCode(vm.getCodeDescriptionAutoSelected());
                }
                else
                {
                    this.setInexistentSelectedCode();
                }
            }
            else if (string.IsNullOrEmpty(AutoCompleteBox.Text))
            {
                this.setInexistentSelectedCode();
            }

            // Passing true also returns the control to SearchType.None and forgets the candidate,
            // so the next typing round begins without a stored candidate.
            if (onlostfocus)
            {
                vm.setSearchType(CodeDescriptionViewModel.SearchType.None);
                vm.setCodeDescriptionAutoSelected(null);
            }
        }
        private void AutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A drop-down pick is committed only when the search type is None. The first added
                // item is cast to CodeDescription and committed with IsDropDownOpen set to true.
                if (e.AddedItems.Count > 0 && vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
                {
                    CodeDescription codeDescription = (CodeDescription)e.AddedItems[0];
                    this.setExistentSelectedCode(codeDescription, true);
                }

                // En los controles tipo descripción de tipo de cabecera y línea se pintan los campos relacionados al 
                //      ir cambiando los valores de enteros a string la información de los campos relacionados no se cargaba con los cambios.
                //      Con este cambio se evita que se vuelva a recargar por completo esa carga en bucle en todos los campos relacionados.
                if (e.AddedItems.Count == 0)
                {
                    // For these three types, an emptied selection is committed as a cleared one.
                    // setExistentSelectedCode(null, true) empties code and description, marks the
                    // code as existing, and raises OnSelect with a null sender.
                    if (this.TypeObject == "PedidoDeCompraEmbalajeTipo" || this.TypeObject == "PedidoDeCompraTipo" || this.TypeObject == "CompraTipo")
                    {
                        this.setExistentSelectedCode(null, true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Receives a lookup result from the view model. A CodeDescription is committed as
        /// existing; null marks the text as a new, unknown code.
        /// </summary>
        private void ViewModel_OnGetCodeDescription(CodeDescription codeDescription)
        {
            try
            {
                if (codeDescription != null)
                {
                    this.setExistentSelectedCode(codeDescription);
                }
                else
                {
                    this.setInexistentSelectedCode();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        private void AutoCompleteBox_Populating(object sender, PopulatingEventArgs e)
        {
            try
            {
                // Cancelling tells the AutoCompleteBox not to fill the list itself and to wait for
                // PopulateComplete. ViewModel_OnItemsSourcePopulated calls PopulateComplete once
                // the view model has the items. With AutoComplete false, no request is made.
                e.Cancel = true;
                if (AutoComplete)
                {
                    // Llamar al método de población del control con el texto actual del AutoCompleteBox
                    this.populate(e.Parameter);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }

        }
        /// <summary>
        /// Public so a host can start a lookup with any text. The text is sent to the view model
        /// only when the search type is None and the text does not already match the current
        /// selection, and the previous auto-selected candidate is cleared first. Tag is copied on
        /// each call, so the view model sees the host's current Tag.
        /// </summary>
        public void populate(String text)
        {
            try
            {
                vm.Tag = this.Tag;
                // Si no hay búsqueda en curso y el texto no corresponde al ítem ya seleccionado
                if (vm.getSearchType() == CodeDescriptionViewModel.SearchType.None && !isSelectedSameCodeDescription(text))
                {
                    // Llama al ViewModel para buscar coincidencias con el texto ingresado
                    vm.setCodeDescriptionAutoSelected(null);
                    vm.populateAutoCompleteBox(text);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /**
         * Indica si ya hay un código seleccionado asociado a la descripción del AutoCompleteBox
         */
        private bool isSelectedSameCodeDescription(String value)
        {
            // Returns true when populating can be skipped. With a SelectedCode, it builds a
            // CodeDescription from SelectedCode and SelectedDescription and compares its ToString
            // with the text, so text equal to the displayed selection needs no search. Without
            // one, it asks the view model to parse the text; a parsed value is written straight
            // into SelectedCode and SelectedDescription, which raises the SelectedCode callback,
            // and counts as a match. An exception yields false, so the search runs.
            bool res = false;
            try
            {
                CodeDescription codeDescriptionSelected;

                // Si existe un codigo seleccionado en el control
                if (!string.IsNullOrEmpty(this.SelectedCode))
                {
                    codeDescriptionSelected = new CodeDescription();
                    codeDescriptionSelected.Code = this.SelectedCode;
                    codeDescriptionSelected.Description = this.SelectedDescription;

                    // Si cadena con la que queremos hacer el populate tiene el mismo formato que la información que 
                    // hay seleccionada en el control, no se llama al servicio para atualizar el código/descripción
                    res = codeDescriptionSelected.ToString() == value;
                }
                else //Si no mirar si es que en el string coincide
                {
                    codeDescriptionSelected = vm.getCodeDescriptionFromString(value);
                    if (codeDescriptionSelected != null)
                    {
                        this.SelectedCode = codeDescriptionSelected.Code;
                        this.SelectedDescription = codeDescriptionSelected.Description;
                    }
                    res = codeDescriptionSelected != null;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return res;
        }
        private void ViewModel_OnItemsSourcePopulated(IEnumerable itemsSource)
        {
            try
            {
                // Asignar la lista retornada al ItemsSource del control
                AutoCompleteBox.ItemsSource = itemsSource;
                // ItemsSource is replaced before PopulateComplete, so the box raises Populated
                // with the new list. This ends the wait that began when Populating was cancelled.
                AutoCompleteBox.PopulateComplete();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        private void AutoCompleteBox_Populated(object sender, PopulatedEventArgs e)
        {
            try
            {
                // Acts only in SearchType.None. SelectedCode is emptied first, so whatever was
                // selected before is replaced by the outcome of this population.
                if (vm.getSearchType() == CodeDescriptionViewModel.SearchType.None)
                {
                    this.SelectedCode = string.Empty;

                    // Comprobar si la lista tiene elementos
                    ReadOnlyCollection<object> roc = e.Data as ReadOnlyCollection<object>;
                    // e.Data is read as a read-only list of objects; any other shape counts as
                    // empty. With results, the first item becomes the candidate: for results [A,
                    // B], A is the candidate whatever the text is closer to.
                    if (roc != null && roc.Count > 0)
                    {
                        // Seleccionar automáticamente el primer elemento
                        vm.setCodeDescriptionAutoSelected((CodeDescription)roc[0]);
                        // If focus has already left the box, the candidate is committed now; while
                        // the user is still in the box, it is only stored.
                        if (!vm.IsFocused)
                        {
                            this.autoSelectFromList(true);

                        }
                    }
                    else
                    {
                        // With no results, the text is parsed by the view model. A parsable text
                        // is sent to the view model's existence check, and an unparsable one is
                        // marked new at once.
                        CodeDescription codeDescription = vm.getCodeDescriptionFromString(AutoCompleteBox.Text);
                        if (codeDescription != null)
                        {
                            vm.checkExistsCodeDescription(codeDescription);
                        }
                        else
                        {
                            this.setInexistentSelectedCode();
                        }

                        // Once focus is gone, the control returns to SearchType.None and drops the
                        // candidate, as autoSelectFromList(true) does on the other branch.
                        if (!vm.IsFocused)
                        {
                            vm.setSearchType(CodeDescriptionViewModel.SearchType.None);
                            vm.setCodeDescriptionAutoSelected(null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        private void AutoCompleteBox_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Emptying the box in SearchType.None clears the whole selection: image,
                // candidate, code, description, exists flag and IsSelectedCodeNew, so dataOk
                // reports true afterwards. Text changes made while SearchType.AutoComplete is
                // active do nothing here.
                if ((vm.getSearchType() == CodeDescriptionViewModel.SearchType.None) && (string.IsNullOrEmpty(AutoCompleteBox.Text)))
                {
                    ImageResult.Source = null;
                    vm.setCodeDescriptionAutoSelected(null);
                    this.SelectedCode = string.Empty;
                    this.SelectedDescription = string.Empty;
                    vm.setExistsCodeDescription(false);
                    vm.IsSelectedCodeNew = false;
                   
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Commits with the drop-down closed; only AutoCompleteBox_SelectionChanged commits with it
        /// open.
        /// </summary>
        private void setExistentSelectedCode(CodeDescription codeDescription)
        {
            this.setExistentSelectedCode(codeDescription, false);

        }
        /// <summary>
        /// This is the single place where a selection is committed as existing. Code, description
        /// and object are set before OnSelect is raised, so listeners read the new values. The
        /// exists flag and the Exists image follow whether the selection is a value or null.
        /// </summary>
        private void setExistentSelectedCode(CodeDescription codeDescription, bool isDropDownOpen)
        {
            try
            {
               // The lock is taken on this control instance for the whole sequence. A monitor is
               // reentrant for the thread that holds it, so an OnSelect handler that calls back
               // into this method on the same thread does not block.
               lock(this)
               {
                  // SelectionChanged is detached while SelectedItem is set, because that
                  // assignment raises SelectionChanged and AutoCompleteBox_SelectionChanged could
                  // commit the same item again. The handler is reattached as the last step.
                  AutoCompleteBox.SelectionChanged -= new SelectionChangedEventHandler(AutoCompleteBox_SelectionChanged);
                  AutoCompleteBox.SelectedItem = codeDescription;
                  AutoCompleteBox.IsDropDownOpen = isDropDownOpen;

                  if (codeDescription != null)
                  {
                      // TextBlockSearch shows the CodeDescription's ToString, the same string that
                      // isSelectedSameCodeDescription compares typed text against.
                      this.TextBlockSearch.Text = codeDescription.ToString();
                      this.SelectedCode = codeDescription.Code;
                      this.SelectedDescription = codeDescription.Description;
                      this.SelectedObject = codeDescription.SelectedObject;
                  }
                  else
                  {
                      this.TextBlockSearch.Text = string.Empty;
                      this.SelectedCode = string.Empty;
                      this.SelectedDescription = string.Empty;
                  }
                  vm.setExistsCodeDescription(true);
                  ImageSource selectedImageSource;
                  ToolTip toolTip;
                  // The view model chooses the image and tooltip for SearchResultType.Exists
                  // through out parameters, and they replace whatever ImageResult showed before.
                  vm.changeSearchResultType(CodeDescriptionViewModel.SearchResultType.Exists, out selectedImageSource, out toolTip);
                  this.ImageResult.Source = selectedImageSource;
                  ToolTipService.SetToolTip(this.ImageResult, toolTip);
                  if (OnSelect != null)
                      OnSelect(codeDescription, new EventArgs());
                  AutoCompleteBox.SelectionChanged += new SelectionChangedEventHandler(AutoCompleteBox_SelectionChanged);
               }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Marks the current text as an unknown code. Code, description and object are emptied, the
        /// exists flag goes false, and the image and tooltip come from SearchResultType.New. The
        /// box text is not touched here.
        /// </summary>
        private void setInexistentSelectedCode()
        {
            this.SelectedCode = string.Empty;
            this.SelectedDescription = string.Empty;
            this.SelectedObject = null;
            vm.setExistsCodeDescription(false);
            ImageSource selectedImageSource;
            ToolTip toolTip;
            vm.changeSearchResultType(CodeDescriptionViewModel.SearchResultType.New, out selectedImageSource, out toolTip);
            this.ImageResult.Source = selectedImageSource;
            ToolTipService.SetToolTip(this.ImageResult, toolTip);

        }
        private void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The search window opens only when AutoComplete is true; the same flag also gates
            // population driven by typing.
            if (AutoComplete)
            {
                this.openSearchWindow();
            }
        }

        public void openSearchWindow()
        {
            try
            {
                // Chooses a search window from TypeObject. ChildWinGenericSearch cases only set
                // child, and that window is shown after the switch with searchGeneric1_OnSelected.
                // Most other windows are created, subscribed to searchGeneric2_OnSelected through
                // OnSelected or ConfirmDone, and shown inside their case. Dependent searches open
                // nothing when their Session values are missing, and a TypeObject with no case
                // opens nothing. Exceptions, such as a RelatedTo with too few entries or a session
                // value that does not parse, are passed to NotifyException.
                ChildWinGenericSearch child = null;
                // codClase, descClase, codSubClase, codClaseInt and descClaseInt start at 0 or
                // empty on every call. The class and sub-class cases compare them with 0 to decide
                // whether a parent class is known.
                long codClase = 0;
                string descClase = string.Empty;
                long codSubClase = 0;
                int codClaseInt = 0;
                string descClaseInt = string.Empty;

                switch (this.TypeObject)
                {
                    case "Moneda":

                        child = new ChildWinGenericSearch("Moneda");

                        break;
                    case "Empresa":

                        child = new ChildWinGenericSearch("Empresa");

                        break;
                    case "EmpresaBCtlAll": // Búsqueda de empresas sin filtrar por seguridad

                        child = new ChildWinGenericSearch("EmpresaBCtlAll");

                        break;
                    case "EmpDelegacion":
                        // Se supone que mediante RelatedTo viene la clave con las empresas. Recogemos todas las relacionadas con el TypeObject.
                        string[] relatedTypeObjects = (!string.IsNullOrWhiteSpace(this.RelatedTo)) ? this.RelatedTo.Split(',') : new string[] { string.Empty };
                        // Only the first comma-separated entry of RelatedTo is used, as the
                        // session key that must exist. The key itself, not the value stored under
                        // it, is passed to the window.
                        string keyCodEmpresasSession = relatedTypeObjects[0];

                        // Si existen las empresas en sesión, cogemos las delegaciones de ella.
                        if (UcCodeDescription.Session.ContainsKey(keyCodEmpresasSession))
                        {

                            child = new ChildWinGenericSearch("EmpDelegacion", keyCodEmpresasSession);
                        }
                        break;
                    case "Trabajador":

                        // "Trabajador" and "TrabajadorNormal" open the same worker search and
                        // differ only in the string passed to its constructor.
                        ChWinBusquedaTrabajadores chWinBusquedaTrabajadores = new ChWinBusquedaTrabajadores("Activos");
                        chWinBusquedaTrabajadores.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                        chWinBusquedaTrabajadores.Show();
                        break;
                    case "TrabajadorNormal":

                        ChWinBusquedaTrabajadores chWinBusquedaTrabajadores2 = new ChWinBusquedaTrabajadores(string.Empty);
                        chWinBusquedaTrabajadores2.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                        chWinBusquedaTrabajadores2.Show();
                        break;
                    case "Proveedor":

                        child = new ChildWinGenericSearch("Proveedor");

                        break;
                    case "Cliente":

                        child = new ChildWinGenericSearch("Cliente");

                        break;
                    case "Forma de Pago":

                        child = new ChildWinGenericSearch("Forma de Pago");

                        break;
                    case "TipoIva":

                        child = new ChildWinGenericSearch("TipoIva");

                        break;
                    case "UnidadDeMedida":

                        child = new ChildWinGenericSearch("UnidadDeMedida");

                        break;
                    case "ObraBCtl":
                         
                        // ObraBCtl and ObraBCtlAll differ only in the boolean passed to
                        // ChWinBusquedaObra: false here, true in the next case.
                        ChWinBusquedaObra chWinBusquedaObra = new ChWinBusquedaObra(false);
                        chWinBusquedaObra.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                        chWinBusquedaObra.Show();

                        break;
                    case "ObraBCtlAll": // Búsqueda de obras sin filtrar por seguridad ni por un solo nivel

                        ChWinBusquedaObra chWinBusquedaObraAll = new ChWinBusquedaObra(true); 
                        chWinBusquedaObraAll.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                        chWinBusquedaObraAll.Show();

                        break;
                    case "TipoPresupuesto":

                        child = new ChildWinGenericSearch("TipoPresupuesto");

                        break;
                    case "Capitulo":
                        // RelatedTo must list at least two session keys, and both must exist in
                        // Session. A null stored value becomes an empty string rather than
                        // blocking the window. For RelatedTo "k1,k2", the window receives the text
                        // of Session["k1"] and Session["k2"].
                        string[] codEmpresaCodEjercicio = this.RelatedTo.Split(',');
                        if (UcCodeDescription.Session.ContainsKey(codEmpresaCodEjercicio[0]) && UcCodeDescription.Session.ContainsKey(codEmpresaCodEjercicio[1]))
                        {
                            String codEmpresa = (UcCodeDescription.Session[codEmpresaCodEjercicio[0]] != null ? UcCodeDescription.Session[codEmpresaCodEjercicio[0]].ToString() : string.Empty);
                            String codObra = (UcCodeDescription.Session[codEmpresaCodEjercicio[1]] != null ? UcCodeDescription.Session[codEmpresaCodEjercicio[1]].ToString() : string.Empty);

                            ChWinBusquedaCapitulos chWinBusquedaCapitulos = new ChWinBusquedaCapitulos(codEmpresa, codObra);
                            chWinBusquedaCapitulos.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                            chWinBusquedaCapitulos.Show();
                        }
                        break;
                    case "Descompuesto":
                        // Follows the same scheme with three keys: the entries at indexes 0, 1 and
                        // 2 of RelatedTo supply the three constructor arguments, and all three
                        // keys must be present in Session.
                        string[] empresaEjercicioObra = this.RelatedTo.Split(',');
                        if (UcCodeDescription.Session.ContainsKey(empresaEjercicioObra[0]) && UcCodeDescription.Session.ContainsKey(empresaEjercicioObra[1]) && UcCodeDescription.Session.ContainsKey(empresaEjercicioObra[2]))
                        {
                            String codEmpresa = (UcCodeDescription.Session[empresaEjercicioObra[0]] != null ? UcCodeDescription.Session[empresaEjercicioObra[0]].ToString() : string.Empty);
                            String codObra = (UcCodeDescription.Session[empresaEjercicioObra[1]] != null ? UcCodeDescription.Session[empresaEjercicioObra[1]].ToString() : string.Empty);
                            String codCapitulo = (UcCodeDescription.Session[empresaEjercicioObra[2]] != null ? UcCodeDescription.Session[empresaEjercicioObra[2]].ToString() : string.Empty);

                            ChWinBusquedaDescompuestos chWinBusquedaDescompuestos = new ChWinBusquedaDescompuestos(codEmpresa, codObra, codCapitulo);
                            chWinBusquedaDescompuestos.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                            chWinBusquedaDescompuestos.Show();
                        }
                        break;

                    case "AcopiodeNecesidades":
                        // The first two keys are required. Keys at indexes 2 to 4 are optional in
                        // Session, but RelatedTo must still list five entries because those
                        // indexes are read unconditionally. For RelatedTo "e,o,p,s,v" with only e,
                        // o and p in Session, the window gets codProyecto from p, an empty
                        // codSuperObra and relVersion 0.
                        String[] codRelated = this.RelatedTo.Split(',');
                        if (UcCodeDescription.Session.ContainsKey(codRelated[0]) && UcCodeDescription.Session.ContainsKey(codRelated[1]))
                        {                         
                            String codEmpresa = (UcCodeDescription.Session[codRelated[0]] != null ? UcCodeDescription.Session[codRelated[0]].ToString() : string.Empty);
                            String codObra = (UcCodeDescription.Session[codRelated[1]] != null ? UcCodeDescription.Session[codRelated[1]].ToString() : string.Empty);

                            String codProyecto = string.Empty;
                            String codSuperObra = string.Empty;
                            int relVersion = 0;
                            if (UcCodeDescription.Session.ContainsKey(codRelated[2]))
                            {
                                codProyecto = Convert.ToString(UcCodeDescription.Session[codRelated[2]]);
                            }
                            if (UcCodeDescription.Session.ContainsKey(codRelated[3]))
                            {
                                codSuperObra = Convert.ToString(UcCodeDescription.Session[codRelated[3]]);
                            }
                            if (UcCodeDescription.Session.ContainsKey(codRelated[4]))
                            {
                                relVersion = Convert.ToInt32(UcCodeDescription.Session[codRelated[4]]);
                            }
                            
                            // Whitespace-only values are turned into empty strings, so the label
                            // checks below treat them as absent.
                            codEmpresa = (!string.IsNullOrWhiteSpace(codEmpresa)) ? codEmpresa : string.Empty;
                            codObra = (!string.IsNullOrWhiteSpace(codObra)) ? codObra : string.Empty;

                            codProyecto = (!string.IsNullOrWhiteSpace(codProyecto)) ? codProyecto : string.Empty;
                            codSuperObra = (!string.IsNullOrWhiteSpace(codSuperObra)) ? codSuperObra : string.Empty;


                            ChWinBusquedaUnitarios chWinBusquedaUnitarios = new ChWinBusquedaUnitarios(codEmpresa,codObra, codProyecto, codSuperObra, relVersion);

                            // The label is chosen by precedence: a super-obra value wins, then a
                            // project, then a company. For example, an empty codSuperObra and
                            // codProyecto "P1" select the "Capítulo" label. With all three empty,
                            // the label keeps its existing content.
                            if (!codSuperObra.Equals(string.Empty))
                            {
                                chWinBusquedaUnitarios.label_Obra.Content = Translator.Translate("Unidad de Obra");
                            }
                            else if (!codProyecto.Equals(string.Empty))
                            {
                                chWinBusquedaUnitarios.label_Obra.Content = Translator.Translate("Capítulo");
                            }
                            else if (!codEmpresa.Equals(string.Empty))
                            {
                                chWinBusquedaUnitarios.label_Obra.Content = Translator.Translate("Proyecto");
                            }
                            chWinBusquedaUnitarios.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                            chWinBusquedaUnitarios.Show();
                        }
                        break;
                    case "MaestroPrecios":
                        ChWinBusquedaBasePrecios buscaPrecioMat = new ChWinBusquedaBasePrecios();
                        buscaPrecioMat.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                        buscaPrecioMat.Show();
                        break;
                    case "CategoriaTrabajador":

                        child = new ChildWinGenericSearch("CategoriaTrabajador");

                        break;
                    case "Curso":
                        SolnoRen.CustomControls.Busquedas.Cursos.UcCursos chWinBusquedaCursos = new SolnoRen.CustomControls.Busquedas.Cursos.UcCursos();
                        chWinBusquedaCursos.Show();
                        break;
                    case "Serie":
                        String codEmpresaSerie = string.Empty;

                        // Needs a Session entry under "Empresa" holding an EmpresaBCtl; its
                        // CodEmpresa and the current user name are passed to the window. Without
                        // that entry nothing opens.
                        if (UcCodeDescription.Session.ContainsKey("Empresa"))
                        {
                            ChWinBusquedaSerie chWinBusquedaSerie =
                            new ChWinBusquedaSerie(((EmpresaBCtl)UcCodeDescription.Session["Empresa"]).CodEmpresa,
                                                    string.Empty,
                                                    UserData.UserName);
                            chWinBusquedaSerie.OnSelected += new EventHandler(searchGeneric2_OnSelected);
                            chWinBusquedaSerie.Show();
                        }
                        break;

                    case "PlantillaWord":
                        String plantillaOrigen = string.Empty;
                        String plantillaTipo = string.Empty;
                        String plantillaIdioma = string.Empty;
                        // All three keys must be present and are checked in order; a missing key
                        // stops the chain and no window opens.
                        if (UcCodeDescription.Session.ContainsKey("OrigenPlantilla"))
                        {
                            plantillaOrigen = UcCodeDescription.Session["OrigenPlantilla"].ToString();
                            if (UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                            {
                                plantillaTipo = UcCodeDescription.Session["TipoPlantilla"].ToString();
                                if (UcCodeDescription.Session.ContainsKey("Idioma"))
                                {
                                    plantillaIdioma = UcCodeDescription.Session["Idioma"].ToString();
                                    ChWinBusquedaPlantillas chWinBusquedaPlantillas = new ChWinBusquedaPlantillas(plantillaOrigen, plantillaTipo, plantillaIdioma);
                                    chWinBusquedaPlantillas.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                    chWinBusquedaPlantillas.Show();
                                }
                            }
                        }

                        break;
                    case "RolBCtl":

                        child = new ChildWinGenericSearch("RolBCtl");

                        break;
                    case "Pais":

                        child = new ChildWinGenericSearch("Pais");

                        break;
                    case "CrmContacto":

                        child = new ChildWinGenericSearch("CrmContacto");

                        break;
                    case "CrmActividades":

                        child = new ChildWinGenericSearch("CrmActividades");

                        break;
                    case "CrmCuentas":

                        child = new ChildWinGenericSearch("CrmCuentas");

                        break;
                    case "CrmTipoCuenta":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinTipoCuenta chWinTipoCuenta = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinTipoCuenta();
                        chWinTipoCuenta.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinTipoCuenta.Show();

                        break;
                    case "CrmOrigenDato":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinOrigenDatos chWinOrigenDatos = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinOrigenDatos();
                        chWinOrigenDatos.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinOrigenDatos.Show();

                        break;
                    case "CrmContactoClase":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseContacto = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMCONTACTO");
                        chWinClaseContacto.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseContacto.Show();

                        break;
                    case "CrmContactoSubClase":
                        // Sub-class searches need the parent class code from Session. A missing
                        // key leaves codClase at 0, and a value of 0 or less opens nothing. The
                        // parent description is optional and defaults to empty. The same pattern
                        // repeats for the account and opportunity sub-classes below, each with its
                        // own pair of keys.
                        if (UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmContactoClase1"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmDescContactoClase1"))
                            {
                                descClase = UcCodeDescription.Session["CrmDescContactoClase1"].ToString();
                            }
                             
                                SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinSubClaseContacto = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMCONTACTO", codClase, descClase);
                                chWinSubClaseContacto.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                chWinSubClaseContacto.Show();

                        }
                        break;
                    case "CrmCuentaClase1":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseCuenta1 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMCUENTA1");
                        chWinClaseCuenta1.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseCuenta1.Show();

                        break;
                    case "CrmCuentaSubClase1":
                        if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase1"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmCuentaClase1"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase1"))
                            {
                                descClase = UcCodeDescription.Session["CrmDescCuentaClase1"].ToString();
                            }

                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinSubClaseCuenta1 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMCUENTA1", codClase, descClase);
                            chWinSubClaseCuenta1.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinSubClaseCuenta1.Show();


                        }
                        break;
                    case "CrmCuentaClase2":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseCuenta2 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMCUENTA2");
                        chWinClaseCuenta2.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseCuenta2.Show();

                        break;
                    case "CrmCuentaSubClase2":
                        if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase2"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmCuentaClase2"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase2"))
                            {
                                descClase = UcCodeDescription.Session["CrmDescCuentaClase2"].ToString();
                            }


                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinSubClaseCuenta2 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMCUENTA2", codClase, descClase);
                            chWinSubClaseCuenta2.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinSubClaseCuenta2.Show();

                        }
                        break;
                    case "CRMOPORTUNIDADCLASE1":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseOpoClase1 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMOPORTUNIDADCLASE1");
                        chWinClaseOpoClase1.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseOpoClase1.Show();

                        break;
                    // Each opportunity sub-class reads its parent from the CrmOpoClaseN and
                    // CrmOpoDescClaseN keys that carry its own number, N from 1 to 5.
                    case "CRMOPORTUNIDADSUBCLASE1":
                        if (UcCodeDescription.Session.ContainsKey("CrmOpoClase1"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmOpoClase1"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase1"))
                            {
                                descClase = UcCodeDescription.Session["CrmOpoDescClase1"].ToString();
                            }


                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinOpoSubClase1 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMOPORTUNIDADCLASE1", codClase, descClase);
                            chWinOpoSubClase1.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinOpoSubClase1.Show();

                        }
                        break;
                    case "CRMOPORTUNIDADCLASE2":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseOpoClase2 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMOPORTUNIDADCLASE2");
                        chWinClaseOpoClase2.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseOpoClase2.Show();

                        break;
                    case "CRMOPORTUNIDADSUBCLASE2":
                        if (UcCodeDescription.Session.ContainsKey("CrmOpoClase2"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmOpoClase2"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase2"))
                            {
                                descClase = UcCodeDescription.Session["CrmOpoDescClase2"].ToString();
                            }


                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinOpoSubClase2 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMOPORTUNIDADCLASE2", codClase, descClase);
                            chWinOpoSubClase2.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinOpoSubClase2.Show();

                        }
                        break;
                    case "CRMOPORTUNIDADCLASE3":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseOpoClase3 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMOPORTUNIDADCLASE3");
                        chWinClaseOpoClase3.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseOpoClase3.Show();

                        break;
                    case "CRMOPORTUNIDADSUBCLASE3":
                        if (UcCodeDescription.Session.ContainsKey("CrmOpoClase3"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmOpoClase3"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase3"))
                            {
                                descClase = UcCodeDescription.Session["CrmOpoDescClase3"].ToString();
                            }


                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinOpoSubClase3 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMOPORTUNIDADCLASE3", codClase, descClase);
                            chWinOpoSubClase3.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinOpoSubClase3.Show();

                        }
                        break;
                    case "CRMOPORTUNIDADCLASE4":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseOpoClase4 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMOPORTUNIDADCLASE4");
                        chWinClaseOpoClase4.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseOpoClase4.Show();

                        break;
                    case "CRMOPORTUNIDADSUBCLASE4":
                        if (UcCodeDescription.Session.ContainsKey("CrmOpoClase4"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmOpoClase4"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase4"))
                            {
                                descClase = UcCodeDescription.Session["CrmOpoDescClase4"].ToString();
                            }

                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinOpoSubClase4 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMOPORTUNIDADCLASE4", codClase, descClase);
                            chWinOpoSubClase4.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinOpoSubClase4.Show();

                        }
                        break;
                    case "CRMOPORTUNIDADCLASE5":
                         
                        SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase chWinClaseOpoClase5 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinClase("CRMOPORTUNIDADCLASE5");
                        chWinClaseOpoClase5.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseOpoClase5.Show();

                        break;
                    case "CRMOPORTUNIDADSUBCLASE5":
                        if (UcCodeDescription.Session.ContainsKey("CrmOpoClase5"))
                        {
                            codClase = long.Parse(UcCodeDescription.Session["CrmOpoClase5"].ToString());
                        }
                        if (codClase > 0)
                        {
                            if (UcCodeDescription.Session.ContainsKey("CrmOpoDescClase5"))
                            {
                                descClase = UcCodeDescription.Session["CrmOpoDescClase5"].ToString();
                            }

                            SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase chWinOpoSubClase5 = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinSubClase("CRMOPORTUNIDADCLASE5", codClase, descClase);
                            chWinOpoSubClase5.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                            chWinOpoSubClase5.Show();

                        }
                        break;
                    case "CrmOportunidadEstado":

                        SolnoRen.UcOportunidadEstado busquedaEstado = new SolnoRen.UcOportunidadEstado();
                        busquedaEstado.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        busquedaEstado.Show();
                        break;
                    case "CrmActividadTipo":
                        // These activity searches take their settings from Tag, which must be an
                        // object[] of exactly two items; any other Tag opens nothing.
                        if (this.Tag is object[])
                        {
                            object[] t = (object[])this.Tag;
                            if (t.Length == 2)
                            {
                                // t[0] equal to the string "S" turns conActorDireccion on;
                                // anything else, a non-string included, leaves it off. t[1]
                                // becomes null when it is not a string.
                                bool conActorDireccion = t[0] as string == "S" ? true : false;
                                string ejercicio = t[1] as string;
                                  
                                    SolnoRen.CustomControls.Busquedas.CRM.ChildWinActividadConAlcance chWinActividadTpo = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinActividadConAlcance("ACTIVIDAD_TIPO", conActorDireccion, ejercicio);
                                    chWinActividadTpo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                    chWinActividadTpo.Show();

                            }
                        }
                        break;
                    case "CrmActividadMotivoCompletado":
                        if (this.Tag is object[])
                        {
                            object[] t = (object[])this.Tag;
                            if (t.Length == 2)
                            {
                                bool conActorDireccion = t[0] as string == "S" ? true : false;
                                string ejercicio = t[1] as string;
                                  
                                    SolnoRen.CustomControls.Busquedas.CRM.ChildWinActividadConAlcance chWinActividadMotivo = new SolnoRen.CustomControls.Busquedas.CRM.ChildWinActividadConAlcance("ACTIVIDAD_MOTIVO", conActorDireccion, ejercicio);
                                    chWinActividadMotivo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                    chWinActividadMotivo.Show();

                            }

                        }
                        break;
                    case "Usuario":

                        child = new ChildWinGenericSearch("Usuario");

                        break;
                    case "CrmOportunidades":

                        child = new ChildWinGenericSearch("CrmOportunidades");

                        break;
                    case "AlmArticuloFamilia":
                         
                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseArtFam = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("AlmArticuloFamilia");
                        chWinClaseArtFam.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseArtFam.Show();

                        break;
                    case "AlmArticuloFamiliaSub":
                        // Warehouse sub-classes check the parent key first and then require a
                        // positive parsed code; the description key is optional. The parse happens
                        // only when the key exists, so a missing parent skips it entirely.
                        if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        {
                            codSubClase = long.Parse(UcCodeDescription.Session["AlmArticuloFamilia"].ToString());
                            if (codSubClase > 0)
                            {
                                if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                                {
                                    descClaseInt = UcCodeDescription.Session["AlmDescArticuloFamilia"].ToString();
                                }


                                SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinSubClaseAlmacenes chWinSubFam = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinSubClaseAlmacenes("AlmArticuloFamiliaSub", codSubClase, descClaseInt);
                                chWinSubFam.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                chWinSubFam.Show();

                            }
                        }
                        break;
                    case "AlmArticuloClase1":
                         
                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseArtClase1 = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("AlmArticuloClase1");
                        chWinClaseArtClase1.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseArtClase1.Show();

                        break;
                    case "AlmArticuloClase1Sub":
                        if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        {
                            codSubClase = long.Parse(UcCodeDescription.Session["AlmArticuloClase1"].ToString());
                            if (codSubClase > 0)
                            {
                                if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                                {
                                    descClaseInt = UcCodeDescription.Session["AlmDescArticuloClase1"].ToString();
                                }


                                SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinSubClaseAlmacenes chWinSubClase1 = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinSubClaseAlmacenes("AlmArticuloClase1Sub", codSubClase, descClaseInt);
                                chWinSubClase1.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                chWinSubClase1.Show();

                            }
                        }
                        break;
                    case "AlmClaseGeneral":
                         
                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseGen = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("AlmClaseGeneral");
                        chWinClaseGen.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseGen.Show();

                        break;
                    case "AlmClaseGeneralSub":
                        if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        {
                            codSubClase = long.Parse(UcCodeDescription.Session["AlmClaseGeneral"].ToString());
                            if (codSubClase > 0)
                            {
                                if (UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                                {
                                    descClaseInt = UcCodeDescription.Session["AlmDescClaseGeneral"].ToString();
                                }


                                SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinSubClaseAlmacenes chWinSubClaseGen = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinSubClaseAlmacenes("AlmClaseGeneralSub", codSubClase, descClaseInt);
                                chWinSubClaseGen.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                chWinSubClaseGen.Show();

                            }
                        }
                        break;
                    case "ObraTipo":
                         
                        SolnoRen.CustomControls.Busquedas.Obras.ChildWinObraTipo chWinClaseGenObraTipo = new SolnoRen.CustomControls.Busquedas.Obras.ChildWinObraTipo("ObraTipo");
                        chWinClaseGenObraTipo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseGenObraTipo.Show();

                        break;
                    case "ObraTipoSub":
                        if (UcCodeDescription.Session.ContainsKey("ObraTipo"))
                        {
                            // ObraTipoSub parses its parent as int rather than long, so a stored
                            // value outside the int range fails to parse and ends in
                            // NotifyException.
                            codClaseInt = int.Parse(UcCodeDescription.Session["ObraTipo"].ToString());
                            if (codClaseInt > 0)
                            {
                                if (UcCodeDescription.Session.ContainsKey("ObraTipoDesc"))
                                {
                                    descClaseInt = UcCodeDescription.Session["ObraTipoDesc"].ToString();
                                }
                                 
                                SolnoRen.CustomControls.Busquedas.Obras.ChildWinObraTipoSub chWinSubClaseGenObraTipo = new SolnoRen.CustomControls.Busquedas.Obras.ChildWinObraTipoSub("ObraTipoSub", codClaseInt, descClaseInt);
                                chWinSubClaseGenObraTipo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                                chWinSubClaseGenObraTipo.Show();

                            }
                        }
                        break;
                    case "AlmArticulo":

                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinArticulos chWinArticulos = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinArticulos(string.Empty, null);
                        chWinArticulos.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinArticulos.Show();

                        break;
                    case "AlmArticulo_Stockeable":

                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinArticulos chWinArticulos2 = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinArticulos("S", null);
                        chWinArticulos2.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinArticulos2.Show();

                        break;
                    case "AlmArticulo_ConStockEnOrigen": // Búsqueda con los que tienen stock en el almacén origen.
                    case "AlmArticulo_ConEntradaEnOrigen": // Búsqueda con los que tienen entrada en el almacén origen.
                        
                        // Both cases pass TypeObject itself and the control's Tag to
                        // ChWinArticulos, so the window receives which of the two filters applies
                        // together with the host's Tag.
                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinArticulos chWinArticulos3 = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinArticulos(this.TypeObject, this.Tag);
                        chWinArticulos3.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinArticulos3.Show();

                        break;

                    case "Idiomas":
                        SolnoRen.ChildWinIdioma chWinIdiom = new SolnoRen.ChildWinIdioma();
                        chWinIdiom.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinIdiom.Show();
                        break;
                    case "AjusteInventario":

                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseAjusteAlmacen = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("AjusteInventario");
                        chWinClaseAjusteAlmacen.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseAjusteAlmacen.Show();

                        break;
                    case "PedidoDeCompraTipo":

                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseDeCompraTipo = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("PedidoDeCompraTipo");
                        chWinClaseDeCompraTipo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseDeCompraTipo.Show();
                        break;
                    // The "Normal" variants reuse the generic search with the base type name,
                    // while the base names open ChildWinClaseAlmacenes.
                    case "PedidoDeCompraTipoNormal":

                        // Creamos la búsqueda que no realice la validación del usuario de acceso a los tipos.
                        child = new ChildWinGenericSearch("PedidoDeCompraTipo");

                        break;
                    case "PedidoDeCompraEmbalajeTipo":

                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseDeCompraEmbalajeTipo = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("PedidoDeCompraEmbalajeTipo");
                        chWinClaseDeCompraEmbalajeTipo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseDeCompraEmbalajeTipo.Show();
                        break;

                    case "CompraTipo":

                        SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes chWinClaseCompraTipo = new SolnoRen.CustomControls.Busquedas.Almacenes.ChildWinClaseAlmacenes("CompraTipo");
                        chWinClaseCompraTipo.ConfirmDone += new EventHandler(searchGeneric2_OnSelected);
                        chWinClaseCompraTipo.Show();

                        break;
                    case "CompraTipoNormal":

                        // Creamos la búsqueda que no realice la validación del usuario de acceso a los tipos.
                        child = new ChildWinGenericSearch("CompraTipo");

                        break;
                }

                // Only ChildWinGenericSearch cases reach this point with child set. Their typed
                // OnSelected delivers the CodeDescription directly.
                if (child != null)
                {
                    child.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(searchGeneric1_OnSelected);
                    child.Show();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Commits the generic search result as existing and returns focus to the box. If focus
        /// moves there, GotFocus puts the control in SearchType.AutoComplete.
        /// </summary>
        void searchGeneric1_OnSelected(CodeDescription selected)
        {
            try
            {
                this.setExistentSelectedCode(selected);
                this.AutoCompleteBox.Focus();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// A selection from the specialised windows arrives as the event sender. A sender that is
        /// not a CodeDescription becomes null and takes the clearing branch of
        /// setExistentSelectedCode.
        /// </summary>
        void searchGeneric2_OnSelected(object sender, EventArgs e)
        {
            try
            {
                this.setExistentSelectedCode(sender as CodeDescription);
                this.AutoCompleteBox.Focus();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Runs the view model's Validate whatever value the exists flag holds.
        /// </summary>
        public void validateAnyway()
        {
            try
            {
                vm.Validate();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        /// <summary>
        /// Validates only when the view model does not hold an existing code, so a committed
        /// selection skips validation.
        /// </summary>
        public void validate()
        {
            try
            {
                if (!vm.getExistsCodeDescription())
                {
                    vm.Validate();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        //Retorna true/false si existe o no el código/descripción
        public bool existsSelectedCode()
        {
            // Returns the view model's exists flag and, when it is false, also switches the image
            // to the error image. An exception leaves the result false.
            bool returnValue = false;
            try
            {
                returnValue = vm.getExistsCodeDescription();
                if (!returnValue)
                {
                    this.setErrorImage();
                }

            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
            return returnValue;
        }


        public bool dataOk()
        {
            // Reduces to IsSimple || !IsSelectedCodeNew. For example, IsSimple false with
            // IsSelectedCodeNew true gives false, while IsSimple true gives true in either case.
            return IsSimple || (!IsSimple && !vm.IsSelectedCodeNew);
        }

        /// <summary>
        /// Takes the error image and tooltip from the view model rather than building them, unlike
        /// SetErrorText.
        /// </summary>
        public void setErrorImage()
        {
            try
            {
                ImageSource selectedImageSource;
                ToolTip toolTip;
                vm.getErrorImage(out selectedImageSource, out toolTip);
                this.ImageResult.Source = selectedImageSource;
                ToolTipService.SetToolTip(this.ImageResult, toolTip);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Builds the error image and tooltip here. The message is translated once for the tooltip
        /// and once for the view model's ErrorMessage, and ErrorType is set to "Error". Any
        /// previous image and tooltip are replaced.
        /// </summary>
        public void SetErrorText(String message)
        {
            try
            {
                ImageSource selectedImageSource = ImageManager.Instance.crearImagen("General/error.png").Source;
                ToolTip toolTip = new ToolTip();
                toolTip.Content = Translator.Translate(message);
                vm.ErrorType = "Error";
                vm.ErrorMessage = Translator.Translate(message);
                this.ImageResult.Source = selectedImageSource;
                ToolTipService.SetToolTip(this.ImageResult, toolTip);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Performs a full reset: candidate, flags, code, description, box text, error state, image
        /// and tooltip. Emptying SelectedCode and the box text can also raise the SelectedCode
        /// callback and TextChanged, which clear the same state again when the search type is None.
        /// </summary>
        public void clear()
        {
            try
            {
                vm.setCodeDescriptionAutoSelected(null);
                vm.setExistsCodeDescription(false);
                vm.IsSelectedCodeNew = false;
                this.SelectedCode = string.Empty;
                this.SelectedDescription = string.Empty;
                AutoCompleteBox.Text = string.Empty;
                vm.ErrorType = string.Empty;
                vm.ErrorMessage = string.Empty;
                ImageSource selectedImageSource = null;
                System.Windows.Controls.ToolTip toolTip = null;
                this.ImageResult.Source = selectedImageSource;
                ToolTipService.SetToolTip(this.ImageResult, toolTip);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Clears only the error state, the image and the tooltip, leaving the selection and the
        /// box text as they are.
        /// </summary>
        public void clearError()
        {
            try
            {
                vm.ErrorType = string.Empty;
                vm.ErrorMessage = string.Empty;
                ImageSource selectedImageSource = null;
                System.Windows.Controls.ToolTip toolTip = null;
                this.ImageResult.Source = selectedImageSource;
                ToolTipService.SetToolTip(this.ImageResult, toolTip);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }

        }
        /// <summary>
        /// Shows server errors in a message box. Only the title is translated; the message is shown
        /// as received.
        /// </summary>
        private void ViewModel_OnGetServerError(String message)
        {
            new ChWinZalvovexMessageBox(Translator.Translate("Error"), message, InformMessageType.Error, InformMessageButton.Ok).Show();
        }
        /// <summary>
        /// Keeps only the first message of the list; null or an empty list stores an empty string.
        /// The text reaches the screen when TextBlock_Loaded runs.
        /// </summary>
        public void setCustomError(List<string> errors)
        {
            customError = (errors != null && errors.Count > 0 ? errors[0] : string.Empty);
        }
        /// <summary>
        /// Copies customError when the TextBlock loads; a later setCustomError does not update a
        /// TextBlock that has already loaded.
        /// </summary>
        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBlock).Text = customError;
        }
        /// <summary>
        /// Places the validation tooltip to the right of ValidationErrorElement.
        /// </summary>
        private void validationTooltip_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as ToolTip).Placement = PlacementMode.Right;
            (sender as ToolTip).PlacementTarget = ValidationErrorElement;
        }
        /// <summary>
        /// Updates the dependency property and the view model together. Assigning RelatedTo
        /// directly reaches the view model only on Loaded or at the next SelectedCode change
        /// handled in SearchType.None.
        /// </summary>
        public void setRelatedTo(string relatedTo)
        {
            this.RelatedTo = relatedTo;
            vm.RelatedTo = relatedTo;
        }
        /// <summary>
        /// Lets a host set the search mode, for example SearchType.None while the box still has
        /// focus. The next SelectedCode change then passes the None check in
        /// OnSelectedCodePropertyChanged and resets and forwards the code, which it skips under
        /// AutoComplete.
        /// </summary>
        public void setSearchType(CodeDescriptionViewModel.SearchType searchType)
        {
            vm.setSearchType(searchType);
        }
        #endregion
    }

}
