/*
 * Shows a single project lookup and, on accept, passes the selected ObraBCtl to OnAccept
 * subscribers before closing the hosting ChildWindow. The constructor only sets the lookup type
 * and styles; the selection and Escape handlers are hooked in Loaded, so neither works until the
 * control is loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight;
using System.ServiceModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class UcAlmacenDeProyecto : UserControl
    {
        #region Public Events

        /// <summary>
        /// Raised with the selected ObraBCtl as sender, or null if nothing was picked, and null
        /// args.
        /// </summary>
        public event EventHandler OnAccept;

        #endregion

        #region Private members

        /// <summary>
        /// Last project picked in the lookup; stays null until a selection happens.
        /// </summary>
        private Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl obraBCtl;
        #endregion

        #region Constructor
        public UcAlmacenDeProyecto(bool todas)
        {
            InitializeComponent();
            // todas = true uses "ObraBCtlAll", false uses "ObraBCtl".
            ucCodeDescriptionProyecto.TypeObject = todas ? "ObraBCtlAll" : "ObraBCtl";
            Estilizar.recorrerControles(this.Content);
        }
        #endregion

        #region Private Methods

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Subscription errors are shown in a message box instead of escaping from the
                // Loaded event.
                ucCodeDescriptionProyecto.OnSelect += new EventHandler(ucCodeDescriptionProyecto_OnSelect);
                this.KeyDown += new KeyEventHandler(UcAlmacenDeProyecto_KeyDown);
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        void UcAlmacenDeProyecto_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the dialog only when it is hosted directly in a ChildWindow.
            if (e.Key == Key.Escape && this.Parent is ChildWindow)
            {
                (this.Parent as ChildWindow).Close();
            }
        }

        #endregion 
        void ucCodeDescriptionProyecto_OnSelect(object sender, EventArgs e)
        {
            // The as cast leaves obraBCtl null when the selected object is not an ObraBCtl.
            obraBCtl = ucCodeDescriptionProyecto.SelectedObject as Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl;
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.OnAccept != null)
                {
                    // Subscribers get the project before the window closes, so they can act on it
                    // while the dialog is still open.
                    this.OnAccept(this.obraBCtl, null);
                }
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
