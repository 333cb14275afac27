using System;
using System.Globalization;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Presentation.Converters
{
    /// <summary>
    /// Converter que entrega un hipervinculo mailto a partir de una dirección de correo.
    /// </summary>
    public class HyperLinkMailConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Metodo que realiza la conversion de un string a url.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string && targetType == typeof(System.Uri))
            {
                if (!value.ToString().Trim().Equals(string.Empty))
                {
                    return new System.Uri(String.Format("mailto:" + value.ToString().Trim(), value.ToString().Trim()));
                }
                else
                {
                    return null;
                }
            }

            return null;
        }


        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Converter que entrega un hipervinculo http a partir de una dirección web.
    /// </summary>
    public class HyperLinkUrlConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Metodo que realiza la conversion de un string a url.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string && targetType == typeof(System.Uri))
            {
                if (!value.ToString().Trim().Equals(string.Empty))
                {
                    return new System.Uri(String.Format("http://" + value.ToString().Trim(), value.ToString().Trim()));
                }
                else
                {
                    return null;
                }
            }

            return null;
        }


        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Converter de hipervinculo de entidad; no realiza conversión.
    /// </summary>
    public class HyperLinkEntidadConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Devuelve siempre null.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }


        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// convierte un campo tipo fecha(DateTime) en formato corto
    /// </summary>
    public class DateConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Convierte un campo tipo fecha(DateTime) en formato corto
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string result = string.Empty;
                if (value != null)
                {
                    DateTime valor = (DateTime)value;
                    if (valor.ToString("dd/MM/yyyy") != Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus.ToShortDateString()
                        && valor.ToString("dd/MM/yyyy") != DateTime.MinValue.ToShortDateString())
                        result = DateTime.Parse(value.ToString()).ToString("d", culture);
                    else
                        return "<dd/MM/yyyy>";
                }
                return result;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Convierte un campo tipo fecha(string) a un campo tipo DateTime, en formato corto
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null && value.ToString() != string.Empty)
                {
                    return DateTime.Parse(value.ToString(), culture);
                }
                else if (value == null)
                {
                    DateTime fechaNullDato = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
                    return DateTime.Parse(fechaNullDato.ToShortDateString(), culture);
                }
            }
            catch
            {
            }
            return null;
        }
    }

    /// <summary>
    /// convierte un campo tipo fecha(DateTime) en formato corto
    /// </summary>
    public class TextboxDateConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Convierte un campo tipo fecha(DateTime) en formato corto
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(DateTime))
            {
                return value;
            }

            try
            {
                string result = string.Empty;

                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                if (value != null)
                {
                    DateTime valor = (DateTime)value;
                    if (valor.Year == 1 && valor.Month == 1 && valor.Day == 1)
                        result = string.Concat("<", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, ">");
                    else result = valor.ToShortDateString();
                }
                return result;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Convierte un campo tipo fecha(string) a un campo tipo DateTime, en formato corto
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                DateTime dt;
                if (targetType == typeof(DateTime))
                {
                    if (DateTime.TryParse(System.Convert.ToString(value), out dt))
                        return dt;
                    else return DateTime.MinValue;
                }

                string result = string.Empty;

                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                if (value != null)
                {
                    DateTime valor = value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), culture);
                    if (valor.Year == 1 && valor.Month == 1 && valor.Day == 1)
                        result = string.Concat("<", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, ">");
                    else result = valor.ToShortDateString();
                }

                return result;
            }
            catch
            {
            }
            return null;
        }
    }

    public class ComboBoxItemConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Obtiene el valor asociado a la clave en la colección indicada como parámetro.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Object result = string.Empty;
            if (value != null && parameter is ObservableCollection<KeyValuePair<Object, Object>>)
            {
                ObservableCollection<KeyValuePair<Object, Object>> lst = (ObservableCollection<KeyValuePair<Object, Object>>)parameter;
                foreach (KeyValuePair<Object, Object> TipoRelacion in lst)
                {
                    if (TipoRelacion.Key.Equals(value))
                    {
                        result = TipoRelacion.Value;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Conversión inversa no implementada.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }

    public class ComboBoxEditConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Obtiene el par clave-valor correspondiente a la clave en la colección indicada como parámetro.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Object result = string.Empty;
            if (value != null && parameter is ObservableCollection<KeyValuePair<Object, Object>>)
            {
                ObservableCollection<KeyValuePair<Object, Object>> lst = parameter as ObservableCollection<KeyValuePair<Object, Object>>;

                foreach (KeyValuePair<Object, Object> Item in lst)
                {
                    if (Item.Key.Equals(value))
                    {
                        result = Item;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Obtiene la clave del par clave-valor seleccionado.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result = null;

            if (targetType != null && targetType.FullName == "System.String")
            {
                result = string.Empty;
            }

            if (value != null && value is KeyValuePair<Object, Object>)
            {
                result = ((KeyValuePair<Object, Object>)value).Key;
            }

            return result;

        }
    }

    /// <summary>
    /// Convierte un campo tipo decimal en un campo formato string
    /// </summary>
    public class DoubleConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Convierte un campo tipo decimal en un campo formato string
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null && value.ToString() != string.Empty)
                {
                    if (targetType.Name == "Object")
                    {
                        return double.Parse(value.ToString());
                    }
                    else if (targetType.Name == "String")
                    {
                        return value == null ? string.Empty : double.Parse(value.ToString()).ToString("0." + new string('0',  System.Convert.ToInt32(parameter)), culture);
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Convierte un campo tipo string en un campo formato decimal
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (targetType == typeof(decimal))
                {
                    return value == null ? 0m : decimal.Parse(value.ToString(), culture);
                }
                if (targetType == typeof(double))
                {
                    return value == null ? 0 : double.Parse(value.ToString(), culture);
                }

                return value == null ? string.Empty : double.Parse(value.ToString()).ToString("0." + new string('0', System.Convert.ToInt32(parameter)), culture);
            }
            catch
            {
            }
            return null;
        }
    }
}
