/*
 * Shows a popup message with a title, translated message, icon and a chosen set of OK, Cancel, Yes
 * and No buttons, and reports which button closed it. Both constructors go through loadWindow,
 * which builds the XAML, takes the view model from the window resources, passes it the content and
 * stores the button set; the view model decides which buttons are visible. While open, arrow and
 * Tab key releases move focus among the visible buttons using the stored set and the tracked
 * focused button. Each button click stores a MessageBoxResult and closes the window, and the
 * Closed handler raises OnChWinZalvovexMessageBoxClosed with that result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Util.Constantes;
using System.Windows.Controls.Primitives;


namespace Zalvovex.BrickControl.Presentation.Controls
{
    public partial class ChWinZalvovexMessageBox : ChildWindow
    {
        public delegate void ChWinZalvovexMessageBoxClosedDelegate(MessageBoxResult result);
        /// <summary>
        /// Subscribers get the outcome from the Closed handler, which passes Result; if the window
        /// is closed other than by a button click, Result keeps whatever value it already had.
        /// </summary>
        public event ChWinZalvovexMessageBoxClosedDelegate OnChWinZalvovexMessageBoxClosed;

        /// <summary>
        /// Button the dialog treats as focused. It is set only by the second constructor and then
        /// updated by the key handler each time it moves focus; with the first constructor it stays
        /// at OK, the enum's zero value.
        /// </summary>
        private FocusButton fb;
        
        /// <summary>
        /// The later members are aliases with the same underlying values, so a case on OK in the
        /// switches below also matches Ok, OkButton and ButtonAceptar, and likewise for the others.
        /// </summary>
        public enum FocusButton
        {
          OK,
          CANCEL,
          YES,
          NO,
          NONE,
          // the same buttons under the names the screens use (by name or by their place: yes, no, ok, cancel)
          Ok = OK, OkButton = OK, ButtonAceptar = OK, Cancel = CANCEL, TERTIARY = CANCEL, Yes = YES, Si = YES,
          No = NO, NoButton = NO, FocusedButtonNo = NO, Button2 = NO, SECOND = NO, SECONDARY = NO, None = NONE, NoDefinido = NONE, Default = NONE
        }

        /// <summary>
        /// Button set passed to loadWindow; the key handler switches on it to know which buttons
        /// exist to cycle through.
        /// </summary>
        Constantes.InformMessageButton imb;

        private MessageBoxResult _result;
        /// <summary>
        /// Each click handler sets this just before Close, and the Closed handler hands it to
        /// OnChWinZalvovexMessageBoxClosed; it stays readable after the window has closed.
        /// </summary>
        public MessageBoxResult Result
        {
           get { return _result; }
           set { _result = value; }
        }

        
        /// <summary>
        /// Declared in the XAML resources under the key ViewModel, so it exists only after
        /// InitializeComponent; loadWindow fetches it there before anything else uses it.
        /// </summary>
        private ZalvovexMessageBoxViewModel _vm;
        /// <summary>
        /// Builds a dialog with no focus preference: GotFocus is not hooked, so no button is
        /// focused on open. Any exception while loading is replaced by a new exception with a
        /// translated message, and the original is not attached.
        /// </summary>
        public ChWinZalvovexMessageBox(String title, String message, Constantes.InformMessageType tipo, Constantes.InformMessageButton button = Constantes.InformMessageButton.Ok)
            : base()
        {
            try
            {
                loadWindow(title,message,tipo, button);

            }
            catch(Exception)
            {
                throw new Exception(Utility.Translator.Translate("Error al inicializar ventana popup"));
            }
        }

        /// <summary>
        /// Also takes the button to focus when the window first receives focus, and whether the
        /// confirmation checkbox is shown. fb is assigned inside the constructor, before the window
        /// can receive focus, so the GotFocus handler sees the requested value.
        /// </summary>
        public ChWinZalvovexMessageBox(String title, String message, Constantes.InformMessageType tipo, Constantes.InformMessageButton button, FocusButton focusButton, bool useCheck = false)
            : base()
        {
            try
            {
                loadWindow(title, message, tipo, button, useCheck);
                GotFocus += ChWinZalvovexMessageBox_GotFocus;
                fb = focusButton;
            }
            catch (Exception)
            {
                throw new Exception(Utility.Translator.Translate("Error al inicializar ventana popup"));
            }
        }

        /// <summary>
        /// Order matters here: InitializeComponent must run before Resources is read and before
        /// btn_cancel is touched, and the view model must be fetched and given the Dispatcher
        /// before loadContent pushes the title, message and buttons into it.
        /// </summary>
        private void loadWindow(String title, String message, Constantes.InformMessageType tipo, Constantes.InformMessageButton button, bool useCheck=false)
        {
            //ES - ESTO SE DEBE HACER PARA QUE NINGUN FORMULARIO SE COMA LA LETRA ESCAPE, YA QUE TODOS LOS BOTONES TIENEN LA ACCION DE ATAJO ASOCIADO
            this.KeyUp +=new KeyEventHandler(ChWinZalvovexMessageBox_KeyUp);

            InitializeComponent();
            _vm = (ZalvovexMessageBoxViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            // The view model raises CheckedChanged only while the checkbox is visible. It also
            // fires during loadContent when useCheck is true, because load resets IsChecked after
            // showing the checkbox, so Cancel gets focus at that point.
            _vm.CheckedChanged += (s, e) => 
            {
                btn_cancel.Focus();
            };
            // Without a close button the dialog normally ends through one of its buttons, each of
            // which sets Result first.
            this.HasCloseButton = false;
            this.Closed += new EventHandler(UcZALVOVEXMessageBox_Closed);
            //ES - PONER EL ESTILO DE LA VENTANA POR EL DE LA APLICACION
            if (Application.Current.Resources["Estilo_ChildWindowConFooter"] is Style)
            {
                // The application style is applied only when the resource under that key is a
                // Style; otherwise the window keeps its default look.
                this.Style = Application.Current.Resources["Estilo_ChildWindowConFooter"] as Style;
            }
            
            loadContent(title, message, tipo, button, useCheck);
            imb = button;
        }

        /// <summary>
        /// Cycles focus among the buttons of the current set and keeps fb in step with the button
        /// it focused. Left moves one way, while Right and Tab move the other; with only OK there
        /// is nothing to move. Example with Yes_No_Cancel and fb YES: Right focuses No, then
        /// Cancel, then Yes again, and Left from YES focuses Cancel. When fb names a button outside
        /// the set, Left starts at the last button and Right at the first.
        /// </summary>
        void ChWinZalvovexMessageBox_KeyUp(object sender, KeyEventArgs e)
        {
            //ES - ESTO SE EJECUTA PARA QUE DESPLACE EL FOCO ENTRE EL MESSAGEBOX CUANDO SE PRESIONA TAB O SHIFT+TAB
            if (e.Key == Key.Left)
            {
                switch(imb)
                {
                    case Constantes.InformMessageButton.Ok :
                        break;
                    // With two buttons, either direction simply toggles between OK and Cancel.
                    case Constantes.InformMessageButton.Ok_Cancel:
                        switch(fb)
                        {
                            case FocusButton.OK:
                                btn_cancel.Focus();
                                fb = FocusButton.CANCEL;
                                break;
                            case FocusButton.CANCEL:
                                btn_ok.Focus();
                                fb = FocusButton.OK;
                                break;
                            default:
                                btn_cancel.Focus();
                                fb = FocusButton.CANCEL;
                                break;
                        }
                        break;
                    case Constantes.InformMessageButton.Yes_No:
                        switch(fb)
                        {
                            case FocusButton.YES:
                                btn_no.Focus();
                                fb = FocusButton.NO;
                                break;
                            case FocusButton.NO:
                                btn_yes.Focus();
                                fb = FocusButton.YES;
                                break;
                            default:
                                btn_no.Focus();
                                fb = FocusButton.NO;
                                break;
                        }
                        break;
                    // Left walks Yes, Cancel, No, Yes, the reverse of the Right order.
                    case Constantes.InformMessageButton.Yes_No_Cancel:
                        switch(fb)
                        {
                            case FocusButton.YES:
                                btn_cancel.Focus();
                                fb = FocusButton.CANCEL;
                                break;
                            case FocusButton.NO:
                                btn_yes.Focus();
                                fb = FocusButton.YES;
                                break;
                            case FocusButton.CANCEL:
                                btn_no.Focus();
                                fb = FocusButton.NO;
                                break;
                            default:
                                btn_cancel.Focus();
                                fb = FocusButton.CANCEL;
                                break;
                        }
                        break;
                }

            }
            // Tab is treated the same as Right, so it always moves forward through the set.
            if (e.Key == Key.Right || e.Key== Key.Tab)
            {
                switch (imb)
                {
                    case Constantes.InformMessageButton.Ok:
                        break;
                    case Constantes.InformMessageButton.Ok_Cancel:
                        switch (fb)
                        {
                            case FocusButton.OK:
                                btn_cancel.Focus();
                                fb = FocusButton.CANCEL;
                                break;
                            case FocusButton.CANCEL:
                                btn_ok.Focus();
                                fb = FocusButton.OK;
                                break;
                            default:
                                btn_ok.Focus();
                                fb = FocusButton.OK;
                                break;
                        }
                        break;
                    case Constantes.InformMessageButton.Yes_No:
                        switch (fb)
                        {
                            case FocusButton.YES:
                                btn_no.Focus();
                                fb = FocusButton.NO;
                                break;
                            case FocusButton.NO:
                                btn_yes.Focus();
                                fb = FocusButton.YES;
                                break;
                            default:
                                btn_yes.Focus();
                                fb = FocusButton.YES;
                                break;
                        }
                        break;
                    case Constantes.InformMessageButton.Yes_No_Cancel:
                        switch (fb)
                        {
                            case FocusButton.YES:
                                btn_no.Focus();
                                fb = FocusButton.NO;
                                break;
                            case FocusButton.NO:
                                btn_cancel.Focus();
                                fb = FocusButton.CANCEL;
                                break;
                            case FocusButton.CANCEL:
                                btn_yes.Focus();
                                fb = FocusButton.YES;
                                break;
                            default:
                                btn_yes.Focus();
                                fb = FocusButton.YES;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Runs only on the first GotFocus after the second constructor hooked it. It focuses the
        /// requested button and then unsubscribes, so later focus changes inside the window are not
        /// pulled back. NONE matches no case, leaving focus where it already was.
        /// </summary>
        void ChWinZalvovexMessageBox_GotFocus(object sender, RoutedEventArgs e)
        {
            switch (fb)
            {
                case FocusButton.OK:
                    btn_ok.Focus();
                    break;
                case FocusButton.CANCEL:
                    btn_cancel.Focus();
                    break;
                case FocusButton.YES:
                    btn_yes.Focus();
                    break;
                case FocusButton.NO:
                    btn_no.Focus();
                    break;
            }
            GotFocus -= ChWinZalvovexMessageBox_GotFocus;
        }

        /// <summary>
        /// Detaches itself from the sender first, so any later Closed raise on the same window does
        /// not run it again. The result event is raised only when there is a subscriber.
        /// </summary>
        void UcZALVOVEXMessageBox_Closed(object sender, EventArgs e)
        {
            ((ChildWindow)sender).Closed -= UcZALVOVEXMessageBox_Closed;
            WeakReference contra = new WeakReference(sender);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (OnChWinZalvovexMessageBoxClosed != null)
                OnChWinZalvovexMessageBoxClosed(Result);
        }

        /// <summary>
        /// Forwards the content to the view model. load only switches visibility flags on, so each
        /// further call adds to the buttons already shown, while imb keeps the set given to
        /// loadWindow.
        /// </summary>
        public void loadContent(string title,String message, Constantes.InformMessageType tipo, Constantes.InformMessageButton button, bool useCheck = false)
        {
            _vm.load(title, message, tipo, button, useCheck);
        }


        /// <summary>
        /// Each click handler sets Result before Close, because Close leads to the Closed handler,
        /// which reads Result for the event.
        /// </summary>
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel is also the third button of the Yes_No_Cancel set.
        /// </summary>
        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;

            Close();

        }

        private void btn_yes_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Yes;
           Close();
        }

        private void btn_no_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.No;
            Close();
        }
    }
}
