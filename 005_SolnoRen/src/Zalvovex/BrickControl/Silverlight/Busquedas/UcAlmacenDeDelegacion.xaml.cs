/*
 * Lets the user pick a company and then one of its delegations, and on accept hands the chosen
 * delegation to OnAccept subscribers. The constructor picks the company lookup type from todas and
 * clears any leftover company value from the shared static UcCodeDescription.Session; the handlers
 * are hooked in Loaded. Picking a company writes its code into Session under the delegation
 * control's RelatedTo key and resets the delegation choice. Blanking the company text removes that
 * key again. Accepting raises OnAccept with the selected delegation as sender, then closes the
 * hosting ChildWindow.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class UcAlmacenDeDelegacion : UserControl
    {
        #region Public Events

        /// <summary>
        /// Raised by the accept button with the selected Delegacion as sender (null if none was
        /// picked or the company changed since) and null event args.
        /// </summary>
        public event EventHandler OnAccept;

        #endregion

        #region Private members

        /// <summary>
        /// Last delegation picked in the delegation lookup; set to null whenever a new company is
        /// selected.
        /// </summary>
        private Delegacion delegacion;
        #endregion

        #region Constructor
        public UcAlmacenDeDelegacion(bool todas)
        {
            InitializeComponent();
            // For example, todas = true gives "EmpresaBCtlAll" and false gives "Empresa", choosing
            // which company list the lookup serves.
            ucCodeDescriptionEmpresa.TypeObject = todas ? "EmpresaBCtlAll" : "Empresa";
            ucCodeDescriptionDelegacion.TypeObject = "EmpDelegacion";
            // Session is static and shared by every instance, so a company code left by an earlier
            // dialog would still be stored under this key; removing it lets this dialog start
            // without one.
            if (UcCodeDescription.Session.ContainsKey(ucCodeDescriptionDelegacion.RelatedTo))
            {
                UcCodeDescription.Session.Remove(ucCodeDescriptionDelegacion.RelatedTo);
            }
            // Runs after InitializeComponent because it walks the Content tree, which exists only
            // once the XAML is loaded.
            Estilizar.recorrerControles(this.Content);
        }
        #endregion

        #region Private Methods

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any failure while subscribing is shown in an error message box instead of
                // propagating out of the Loaded event.
                this.KeyDown += new KeyEventHandler(UcAlmacenDeEmpresa_KeyDown);
                ucCodeDescriptionEmpresa.OnSelect += new EventHandler(ucCodeDescriptionEmpresa_OnSelect);
                ucCodeDescriptionEmpresa.AutoCompleteBox.TextChanged += new RoutedEventHandler(ucCodeDescriptionEmpresa_TextChanged);
                ucCodeDescriptionDelegacion.OnSelect += new EventHandler(ucCodeDescriptionDelegacion_OnSelect);
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        void UcAlmacenDeEmpresa_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the dialog only when the control is the direct content of a
            // ChildWindow; in any other host the key is ignored.
            if (e.Key == Key.Escape && this.Parent is ChildWindow)
            {
                (this.Parent as ChildWindow).Close();
            }
        }

        #endregion 
        void ucCodeDescriptionEmpresa_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // Add would throw on an existing key, so a first selection adds the entry and
                // later ones overwrite it through the indexer.
                if (!UcCodeDescription.Session.ContainsKey(ucCodeDescriptionDelegacion.RelatedTo))
                {
                    UcCodeDescription.Session.Add(ucCodeDescriptionDelegacion.RelatedTo, ucCodeDescriptionEmpresa.SelectedCode);
                }
                else
                {
                    UcCodeDescription.Session[ucCodeDescriptionDelegacion.RelatedTo] = ucCodeDescriptionEmpresa.SelectedCode;
                }
                // The previous delegation belonged to the old company, so its code, text and
                // stored object are all cleared.
                ucCodeDescriptionDelegacion.SelectedCode = string.Empty;
                ucCodeDescriptionDelegacion.AutoCompleteBox.Text = string.Empty;
                delegacion = null;


            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        private void ucCodeDescriptionEmpresa_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty or whitespace-only company box counts as no company, so the Session key
                // is removed and the delegation text is blanked.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionEmpresa.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey(ucCodeDescriptionDelegacion.RelatedTo))
                    {
                        UcCodeDescription.Session.Remove(ucCodeDescriptionDelegacion.RelatedTo);
                    }
                    ucCodeDescriptionDelegacion.AutoCompleteBox.Text = string.Empty;
                }

            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        private void ucCodeDescriptionDelegacion_OnSelect(object sender, EventArgs e)
        {
            // The as cast leaves delegacion null when the selected object is not a Delegacion.
            delegacion = ucCodeDescriptionDelegacion.SelectedObject as Delegacion;
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without subscribers the event is null, so it is raised only when someone is
                // listening.
                if (this.OnAccept != null)
                {
                    this.OnAccept(this.delegacion, null);
                }
                // Subscribers run first, so they get the selection before DialogResult = true
                // closes the ChildWindow as accepted.
                if (this.Parent is ChildWindow)
                {
                    (this.Parent as ChildWindow).DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }
    }
}
