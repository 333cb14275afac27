using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.Auxiliares.ControlesPersonalizados
{
    public class ZALVOVEXErrorProvider : ToolTip
    {

        private const string TOOLTIPTEXT = "ToolTipTemplate";

        public static System.Windows.DependencyProperty ErrorProviderProperty = DependencyProperty.RegisterAttached( "ErrorProvider", typeof( string ), typeof( ZALVOVEXErrorProvider ), new PropertyMetadata( UpdateErrorProperty ) );

        /// <summary>
        /// Get the tooltip with the error message
        /// </summary>
        /// <param name="dependencyObject">the object to check</param>
        /// <returns>the tooltp with the messages</returns>
        public static System.Windows.Controls.ToolTip GetErrorProvider( System.Windows.DependencyObject dependencyObject )
        {
            return ToolTipService.GetToolTip( dependencyObject ) as System.Windows.Controls.ToolTip;
        }

        /// <summary>
        /// Set the error message and anable or disable the dependency object for edition
        /// </summary>
        /// <param name="dependencyObject">the object to check</param>
        /// <param name="value">the message, if exist disable the object</param>
        public static void SetErrorProvider( System.Windows.DependencyObject dependencyObject, string value )
        {
            dependencyObject.SetValue( ErrorProviderProperty, value );
        }

        /// <summary>
        /// Update the error property.
        /// If the new value contains data, then show de message
        /// else clear the message
        /// </summary>
        /// <param name="src">the object to check</param>
        /// <param name="args">the argument with the properties</param>
        private static void UpdateErrorProperty( DependencyObject src, DependencyPropertyChangedEventArgs args )
        {
            if ( args.NewValue is string )
            {
                ShowErrorProvider( ( Control ) src, ( string ) args.NewValue );
            }
        }

        /// <summary>
        /// Show the error provider and all properties.
        /// If the messages is empty, then clear the error provider
        /// </summary>
        /// <param name="objControl">the object to check</param>
        /// <param name="sMessage">The message to show</param>
        public static void ShowErrorProvider( Control objControl, string sMessage )
        {
            ToolTip objErrorProvider = new ToolTip();

            //Si no se pasa ningún valor es que se quiere vaciar el error
            if ( !sMessage.Equals( string.Empty ) )
            {
                objControl.BorderBrush = new SolidColorBrush(Colors.Red);
                objControl.BorderThickness = new Thickness(2);
                objErrorProvider.Template = ( ControlTemplate ) System.Windows.Application.Current.Resources[ TOOLTIPTEXT ];

                objErrorProvider.Content = new Label
                    {
                        Content = sMessage,
                        Background = new SolidColorBrush( Colors.Red ),
                        Foreground = new SolidColorBrush( Colors.White ),
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Center
                        
                    };
                ToolTipService.SetToolTip( objControl, objErrorProvider );
            }
            else
            {
                objControl.BorderBrush = new SolidColorBrush(Colors.LightGray);
                objControl.BorderThickness = new Thickness(0.7);
                ToolTipService.SetToolTip(objControl, null);
            }

        }

    }
}
