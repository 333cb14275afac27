using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Mapa (XamMap) del tipo de datos (Empresas, Clientes, Proveedores, ProyectosEnEjec) del usuario.
    /// </summary>
    public partial class UcWebMap : UserControl, IGrafico
    {
        /// <summary>
        /// Tipo de datos del mapa.
        /// </summary>
        public string TypeInfo { get; set; }

        /// <summary>
        /// Usuario que logeó.
        /// </summary>
        public string Usuario { get; set; }

        public UcWebMap()
        {
            InitializeComponent();
        }

        public void estilizar()
        {
            try
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        public void maximizar()
        {
            GraficoManager.setNuevoEstadoGrafico(this.Content as UIElement, Visibility.Visible);
        }

        public void minimizar()
        {
            GraficoManager.setNuevoEstadoGrafico(this.Content as UIElement, Visibility.Collapsed);
        }
    }
}
