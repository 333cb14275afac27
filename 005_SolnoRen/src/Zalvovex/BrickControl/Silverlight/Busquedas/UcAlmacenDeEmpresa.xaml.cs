/*
 * Shows a single company lookup and, on accept, passes the selected EmpresaBCtl to OnAccept
 * subscribers before closing the hosting ChildWindow. Unlike the other dialogs, the selection and
 * Escape handlers are hooked in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class UcAlmacenDeEmpresa : UserControl
    {
        #region Public Events

        /// <summary>
        /// Raised with the selected company as sender, or null if nothing was picked, and null
        /// args.
        /// </summary>
        public event EventHandler OnAccept;

        #endregion

        #region Private members

        private EmpresaBCtl empresa;
        #endregion

        #region Constructor
        public UcAlmacenDeEmpresa(bool todas)
        {
            InitializeComponent();
            // todas = true uses "EmpresaBCtlAll", false uses "Empresa".
            ucCodeDescriptionEmpresa.TypeObject = todas ? "EmpresaBCtlAll" : "Empresa";
            ucCodeDescriptionEmpresa.OnSelect+=new EventHandler(ucCodeDescriptionEmpresa_OnSelect);
            this.KeyDown += new KeyEventHandler(UcAlmacenDeEmpresa_KeyDown);
            Estilizar.recorrerControles(this.Content);
        }

        void UcAlmacenDeEmpresa_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the dialog only when it is hosted directly in a ChildWindow.
            if (e.Key == Key.Escape && this.Parent is ChildWindow)
            {
                (this.Parent as ChildWindow).Close();
            }
        }
        #endregion

        void ucCodeDescriptionEmpresa_OnSelect(object sender, EventArgs e)
        {
            // The as cast leaves empresa null when the selected object is not an EmpresaBCtl.
            empresa= ucCodeDescriptionEmpresa.SelectedObject as EmpresaBCtl;
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.OnAccept != null)
                {
                    this.OnAccept(this.empresa, null);
                }
                // Setting DialogResult to true closes the ChildWindow as accepted, after
                // subscribers have seen the selection.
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
