#region 

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados
{
    /// <summary>
    /// Control basado en un ChilldWindow que permite mostrar un selector de color de tipo RGB, 
    /// retornando el color actual y el seleccionado.
    /// </summary>
    public partial class XamColorPicker : ChildWindow
    {
        /// <summary>
        /// Color Space.
        /// </summary>
        private ColorSpace m_colorSpace;

        /// <summary>
        /// ¿Hay ratón clickado sobre el monitor de saturación?
        /// </summary>
        private bool m_sliderMouseDown;
        /// <summary>
        /// ¿Hay ratón clickado sobre el captador de la muestra final?
        /// </summary>
        private bool m_sampleMouseDown;

        /// <summary>
        /// El matiz seleccionado en el monitor de saturación.
        /// </summary>
        private double m_selectedHue;
        /// <summary>
        /// X position of the sample selector cross hair.
        /// </summary>
        private int m_sampleX;
        /// <summary>
        /// Y position of the sample selector cross hair.
        /// </summary>
        private int m_sampleY;

        #region Propiedades

        /// <summary>
        /// Current color.
        /// </summary>
        private Color m_currentColor;
        /// <summary>
        /// Selected color.
        /// </summary>
        private Color m_selectedColor;

        #endregion



        public delegate void XamColorPickerClosedHandler(Color color);
        /// <summary>
        /// Evento producido al cerrar XamColorPicker
        /// </summary>

        public event XamColorPickerClosedHandler XamColorPickerClosed;

        #region Contructores

        /// <summary>
        /// Initializes an instance of the XamColorPicker class.
        /// </summary>
        public XamColorPicker()
        {
            initXamColorPicker();

            Title = Utility.Translator.Translate("Seleccione un color");
            Estilos.Estilizar.recorrerControles((UIElement)Content);

            // Valores de colores por defecto.
            m_currentColor = Colors.White;
            m_selectedColor = Colors.White;
        }

        /// <summary>
        /// Initializes an instance of the XamColorPicker class with the specified current color.
        /// </summary>
        /// <param name="currentColor">The current color.</param>
        public XamColorPicker(Color currentColor)
        {
            initXamColorPicker();

            Title = Utility.Translator.Translate("Seleccione un color");
            Estilos.Estilizar.recorrerControles((UIElement)Content);

            // Valores de colores por defecto.
            m_currentColor = currentColor;
            m_selectedColor = Colors.White;
            rectangleCurrentColor.Fill = new SolidColorBrush(currentColor);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Initializes the XamColorPicker.
        /// </summary>
        private void initXamColorPicker()
        {
            InitializeComponent();

            // Eventos del monitor de saturación
            rectHueMonitor.MouseLeftButtonDown += new MouseButtonEventHandler(rectHueMonitor_MouseLeftButtonDown);
            rectHueMonitor.MouseLeftButtonUp += new MouseButtonEventHandler(rectHueMonitor_MouseLeftButtonUp);
            rectHueMonitor.MouseLeave += new MouseEventHandler(rectHueMonitor_MouseLeave);
            rectHueMonitor.MouseMove += new MouseEventHandler(rectHueMonitor_MouseMove);

            // Eventos del monitor de selección de color
            rectSampleMonitor.MouseLeftButtonDown += new MouseButtonEventHandler(rectSampleMonitor_MouseLeftButtonDown);
            rectSampleMonitor.MouseLeftButtonUp += new MouseButtonEventHandler(rectSampleMonitor_MouseLeftButtonUp);
            rectSampleMonitor.MouseLeave += new MouseEventHandler(rectSampleMonitor_MouseLeave);
            rectSampleMonitor.MouseMove += new MouseEventHandler(rectSampleMonitor_MouseMove);

            // Inicializa la aplicación.
            m_colorSpace = new ColorSpace();

            // Inicializa la selección.
            m_selectedHue = 0;
            m_sampleX = 0;
            m_sampleY = 0;
            updateSample(m_sampleX, m_sampleY);
        }

        /// <summary>
        /// El usuario ha clickado sobre el monitor de saturación.
        /// </summary>
        /// <param name="sender">rectHueMonitor</param>
        /// <param name="e"></param>
        private void rectHueMonitor_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            m_sliderMouseDown = true;
            int yPos = (int)e.GetPosition((UIElement)sender).Y;
            updateSelection(yPos);
        }

        /// <summary>
        /// El usuario ha dejado de clicar sobre el monitor de saturación.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectHueMonitor_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            m_sliderMouseDown = false;
        }

        /// <summary>
        /// El usuario está clicando sobre el monitor de saturación.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectHueMonitor_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_sliderMouseDown)
            {
                int yPos = (int)e.GetPosition((UIElement)sender).Y;
                updateSelection(yPos);
            }
        }

        /// <summary>
        /// El usuario ha salido fuera del monitor de saturación.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectHueMonitor_MouseLeave(object sender, EventArgs e)
        {
            m_sliderMouseDown = false;
        }

        /// <summary>
        /// El usuario ha clickado sobre el monitor de selección de color.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectSampleMonitor_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            m_sampleMouseDown = true;

            Point mousePosition = e.GetPosition((UIElement)sender);
            m_sampleX = (int)mousePosition.X;
            m_sampleY = (int)mousePosition.Y;
            updateSample(m_sampleX, m_sampleY);
        }

        /// <summary>
        /// El usuario ha dejado de clicar el el monitor de selección de color.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectSampleMonitor_MouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            m_sampleMouseDown = false;
        }

        /// <summary>
        /// El usuario está clicando sobre el monitor de selección de color.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectSampleMonitor_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_sampleMouseDown)
            {
                Point mousePosition = e.GetPosition((UIElement)sender);
                m_sampleX = (int)mousePosition.X;
                m_sampleY = (int)mousePosition.Y;
                updateSample(m_sampleX, m_sampleY);
            }
        }

        /// <summary>
        /// El usuario ha salido fuera del monitor de selección de color.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectSampleMonitor_MouseLeave(object sender, EventArgs e)
        {
            m_sampleMouseDown = false;
        }

        /// <summary>
        /// Actualiza la selección de color.
        /// </summary>
        /// <param name="xPos"></param>
        /// <param name="yPos"></param>
        private void updateSample(int xPos, int yPos)
        {
            SampleSelector.SetValue(Canvas.LeftProperty, xPos - SampleSelector.Height / 2);
            SampleSelector.SetValue(Canvas.TopProperty, yPos - SampleSelector.Height / 2);

            double Value = 1.0 - ((double)yPos / (double)rectSample.Height);
            double Sat = (double)xPos / (double)rectSample.Width;

            m_selectedColor = m_colorSpace.ConvertHsvToRgb(m_selectedHue, Sat, Value);
            rectangleSelectedColor.Fill = new SolidColorBrush(m_selectedColor);
        }    

        /// <summary>
        /// Actualiza la selección de un nuevo color.
        /// </summary>
        /// <param name="yPos"></param>
        private void updateSelection(int yPos)
        {
            // Selecciona un nuevo color.
            int Position = (int)((yPos / rectHueMonitor.Height) * 255.0);
            int RelativeDepth = 6;
            Color sampleColor = m_colorSpace.GetColorFromPosition(Position * RelativeDepth);
            rectSample.Fill = new SolidColorBrush(sampleColor);

            // Positiona el cursor en el nuevo color seleccionado.
            HueSelector.SetValue(Canvas.TopProperty, yPos - HueSelector.Height / 2);
            m_selectedHue = (double)(yPos / rectHueMonitor.Height) * 360.0;

            updateSample(m_sampleX, m_sampleY);
        }

        #endregion

        #region Eventos

        /// <summary>
        /// El usuario ha clickado sobre el botón ACEPTAR. Devuelva el color nuevo.
        /// </summary>
        /// <param name="sender">.</param>
        /// <param name="e"></param>
        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            if (XamColorPickerClosed != null)
                XamColorPickerClosed(m_selectedColor);
        }

        /// <summary>
        /// El usuario ha clickado sobre el botón CANCELAR. Devuelve el color actual.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            if (XamColorPickerClosed != null)
                XamColorPickerClosed(m_currentColor);
        }

        #endregion
    }
}
