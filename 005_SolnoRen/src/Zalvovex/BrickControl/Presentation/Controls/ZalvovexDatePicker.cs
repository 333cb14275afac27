using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Zalvovex.Renrerix.Utils;
using System.ComponentModel;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Esta clase mantiene el mensaje y el tipo de error del raddatepicker
    /// </summary>
    public class DateControlViewModel : ViewModel.ViewModelBase
    {
        public DateControlViewModel()
        {
        }

        private string _ErrorMessage;
        public string ErrorMessage
        {
            get { return this._ErrorMessage; }
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        private string _ErrorType;
        public string ErrorType
        {
            get
            {
                return this._ErrorType;
            }
            set
            {
                _ErrorType = value;
                OnPropertyChanged("ErrorType");
            }
        }
    }

    /// <summary>
    /// El tipo de la propiedad es date, por lo que no muestra la parte de la hora.
    /// Tiene un parse para fecha nula genexus
    /// Tiene el assignment binding para el property value de la property SelectedValueDate
    /// </summary>
    public class ZalvovexDatePicker : RadDatePicker
    {

        /// <summary>
        /// DependencyProperty para poder setear esta propiedad desde un bind en xaml
        /// </summary>
        public static readonly DependencyProperty DateValueProperty = DependencyProperty.Register("SelectedValueDate", typeof(DateTime), typeof(ZalvovexDatePicker),
        new PropertyMetadata(new PropertyChangedCallback(OnValueChanged)));

        /// <summary>
        /// se puede asignar el valor a la selected date, por código o por clase, de esta forma se realiza el binding. Convierte la fecha nula de genexus.
        /// </summary>
        public DateTime SelectedValueDate
        {
            get { return (DateTime)GetValue(DateValueProperty); }
            set
            {
                if (SelectedValueDate != value)
                {
                    SetValue(DateValueProperty, value);
                }
            }
        }


        /// <summary>
        /// la var se usa para guardar la ultima fecha asignada
        /// </summary>
        public static DateTime time;
        /// <summary>
        /// Valida donde setear la fecha que viene del set desde la property
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="e"></param> 
        private static void OnValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var picker = dependencyObject as ZalvovexDatePicker;
            time = (DateTime)e.NewValue;

            if (!time.Date.Equals(DateUtil.NullValueGenexus))
            {
                picker.SelectedDate = time.Date;
            }
            else
            {
                picker.SelectedDate = null;
            }
        }        

        /// <summary>
        /// Se setea con cadena vacia el textbox
        /// </summary>
        public ZalvovexDatePicker()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                DateTimeWatermarkContent = string.Empty;
                SelectionChanged += new SelectionChangedEventHandler(ZalvovexDatePicker_SelectionChanged);
            }
        }

        public event SelectionChangedEventHandler SelectedDateChanged;

        void ZalvovexDatePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var picker = (ZalvovexDatePicker)sender;

            if (picker.SelectedDate.HasValue)
                SelectedValueDate = picker.SelectedDate.Value;
            else
                SelectedValueDate = DateUtil.NullValueGenexus;

            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(sender, e);
            }
        }
    }
}
