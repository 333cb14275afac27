using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    public partial class UcAjustePreciosCosto 
    {
        private AjustePreciosCostoViewModel vm;

        public event EventHandler EndAjusteGlobal;

        /// <summary>
        /// Inicializa el usercontrol
        /// </summary>
        public UcAjustePreciosCosto()
        {
            InitializeComponent();

            // Obtiene el view model
            this.vm = (AjustePreciosCostoViewModel)Resources["ViewModel"];
            this.vm.EndAjustar += new EventHandler(this.vm_EndAjustar);
            this.vm.init(Dispatcher);
            this.estilizar();

        }

        public BusinessContainer<AcopiodeNecesidades> PreciosCostoBusinessContainer
        {
            set { this.vm.objAcopNeceContainer = value; }
        }

        /// <summary>
        /// Estilizar
        /// </summary>
        public void estilizar()
        {
            Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// Eventos del boton aceptar
        /// </summary>
        /// <param name="sender">Objeto que usa el evento</param>
        /// <param name="e">RoutedEventArgs</param>
        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            this.vm.ajustar();
        }

        /// <summary>
        /// Selecciona el texto al recibir el foco
        /// </summary>
        /// <param name="sender">Objeto que usa el evento</param>
        /// <param name="e">RoutedEventArgs</param>
        private void XamWebNumericEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)(sender as ZalvovexNumericEditor)).SelectAll();
        }

        private void vm_EndAjustar(object sender, System.EventArgs e)
        {
            ChWinZalvovexMessageBox win = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Ajuste finalizado"), Constantes.InformMessageType.Information, Constantes.InformMessageButton.Ok);
            win.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosed);

            win.Show();
        }

        /// <summary>
        /// Cuando se cierra el mensaje box de aceptar
        /// </summary>
        /// <param name="result">no se usa</param>
        void OnMessageBoxClosed(MessageBoxResult result)
        {
            ((ChildWindow)this.Parent).DialogResult = true;

            if (this.EndAjusteGlobal != null)
            {
                this.EndAjusteGlobal(null, null);
            }
        }


    }

}
