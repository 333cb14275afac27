using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Mensajes;
using System.Xml;
using System.Runtime.Serialization;

namespace Zalvovex.BrickControl.ViewModel
{
    /// <summary>
    /// Contiene propiedades y métodos que pueden ser sobreescritos.
    /// <para>dispose</para>: Al terminar el ciclo de vida del ViewModel, o serializable.
    /// <para>init</para>: Inicializa el viewmodel, lee parámetros según el tipo de uso que se le dé al ViewModel.
    /// <para>end</para>: Inicializa o termina el ViewModel;
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, System.ComponentModel.INotifyDataErrorInfo, IDisposable
    {
        private System.Exception _informExeption;
        private bool _visibilityInformException;
        private Dispatcher _uithread;
        private bool _isBusy = false;
        private bool tutorialAvailable = false;
        private string tutorialTooltip = string.Empty;
        //validación para view
        private Dictionary<string, List<ValidationErrorInfo>> _errors = new Dictionary<string, List<ValidationErrorInfo>>();

        /// <summary>
        /// Mensaje de error.
        /// </summary>
        private string _msg = string.Empty;

        public int CompraTipoSeleccionado { get; set; }

        private bool datosAdicionalesEnabled;
        public bool DatosAdicionalesEnabled
        {
            get { return this.datosAdicionalesEnabled; }
            set
            {
                this.datosAdicionalesEnabled = value;
                OnPropertyChanged("DatosAdicionalesEnabled");
            }
        }

        private bool gridEnabled;
        public bool GridEnabled
        {
            get { return this.gridEnabled; }
            set
            {
                this.gridEnabled = value;
                OnPropertyChanged("GridEnabled");
            }
        }

        #region Constructors
        /// <summary>
        /// Crea un nuevo objeto de esta clase abstracta.
        /// </summary>
        protected ViewModelBase()
        {
            SaveAndClose = false;
        }

        #endregion

        #region DisplayName
        /// <summary>
        /// Returns the user friendly name of this object.
        /// Child classes can set this property to a new value,
        /// or override it to determine the value on-demand.
        /// </summary>
        public virtual string DisplayName { get; protected set; }

        #endregion // DisplayName

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Se lanza cuando se realizan cambios de propiedades en el ViewModel padre.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Lanza el evento PropertyChanged
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Elimina un determinado error, si lo tiene, y notifica.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="errorCode"></param>
        protected void RemoveErrorAndNotify(string propertyName, int errorCode)
        {
            if (_errors.ContainsKey(propertyName))
            {
                RemoveError(propertyName, errorCode);
                NotifyErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Elimina un determinado error, si lo tiene.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="errorCode"></param>
        private void RemoveError(string propertyName, int errorCode)
        {
            if (_errors.ContainsKey(propertyName))
            {
                ValidationErrorInfo validationErrorInfo = _errors[propertyName]
                    .SingleOrDefault(error => error.ErrorCode == errorCode);
                if (validationErrorInfo != null)
                {
                    _errors[propertyName].Remove(validationErrorInfo);
                    if (_errors[propertyName].Count == 0)
                    {
                        _errors.Remove(propertyName);
                    }
                }
            }
        }
        /// <summary>
        /// Añade un nuevo error a la colección de errores y notifica.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="errorInfo"></param>
        protected void AddErrorAndNotify(string propertyName, ValidationErrorInfo errorInfo)
        {
            RemoveError(propertyName, errorInfo.ErrorCode);
            if (!_errors.ContainsKey(propertyName))
            {
                _errors.Add(propertyName, new List<ValidationErrorInfo>());
            }
            _errors[propertyName].Add(errorInfo);
            NotifyErrorsChanged(propertyName);
        }
        /// <summary>
        /// Notifica los errores asociados a una propiedad.
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }
        public bool HasErrors
        {
            get { return _errors.Count > 0; }
        }
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            return (!_errors.ContainsKey(propertyName) ? Enumerable.Empty<ValidationErrorInfo>() : (IEnumerable)_errors[propertyName]);
        }
        #endregion // INotifyPropertyChanged Members

        #region IDisposable Members
        /// <summary>
        /// Invoked when this object is being removed from the application
        /// and will be subject to garbage collection.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// Método que se invoca cuando liberan recursos desde la ventana o control padre, de modo que se inicializan los recursos.
        /// </summary>
        protected virtual void OnDispose()
        {

        }
        #endregion

        public System.Exception InformException
        {
            get { return this._informExeption; }
            set
            {
                if (value is NullReferenceException || value is OutOfMemoryException || value is IndexOutOfRangeException || value is XmlException || value is SerializationException)
                {
                    NotifyErrorsHelper.NotifyException(value);
                }
                else
                {
                    this._informExeption = value;
                    if (this._informExeption != null)
                    {
                        this.MsgException = this._informExeption.Message;
                        OnPropertyChanged("InformException");
                    }
                    NotifyErrorsHelper.NotifyException(value, true);
                }
            }
        }

        public string MsgException
        {
            get { return this._msg; }
            set
            {
                this._msg = value;
                OnPropertyChanged("MsgException");
            }
        }

        public bool VisibilityInformException
        {
            get { return this._visibilityInformException; }
            set
            {
                this._visibilityInformException = value;
                OnPropertyChanged("VisibilityInformException");
            }
        }

        /// <summary>
        /// Obtiene el Thread asociado con el UI.
        /// </summary>
        public Dispatcher UiThread
        {
            get { return this._uithread; }
        }

        /// <summary>
        /// Inicializa el viewmodel
        /// </summary>
        /// <param name="uiThread"></param>
        public virtual void init(Dispatcher uiThread)
        {
            this._uithread = uiThread;
        }

        /// <summary>
        /// Inicializa el viewmodel
        /// </summary>
        /// <param name="uiThread"></param>
        /// <param name="screenId"></param>
        public virtual void init(Dispatcher uiThread, string screenId)
        {
            this.init(uiThread);
            this.ScreenId = screenId;
        }

        public virtual bool end()
        {
            return true;
        }

        #region public methods

        /// <summary>
        /// El ID de la pantalla en ContenedorPantallasManager asociado al ViewModel y al view.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Indica que se debe continuar con el cierre de la pantalla.
        /// </summary>
        public bool SaveAndClose { get; set; }

        #endregion

        /// <summary>
        /// Cierra la pantalla asociada al ViewModel.
        /// </summary>
        public void Close()
        {
            try
            {
                ContenedorPantallasManager.cerrarPantalla(this.ScreenId);
            }
            catch (Exception)
            {
                MsgException = Mensajes.get("B0915");
            }
        }

        public event EventHandler ConfirmDone;

        #region Busy
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
                OnPropertyChanged("DisableIsBusy");
            }
        }

        public bool DisableIsBusy
        {
            get
            {
                return !_isBusy;
            }
        }
        #endregion

        public bool TutorialAvailable
        {
            get
            {
                return this.tutorialAvailable;
            }
            set
            {
                this.tutorialAvailable = value;
                this.OnPropertyChanged("TutorialAvailable");
            }
        }
        public string TutorialTooltip
        {
            get
            {
                return this.tutorialTooltip;
            }
            set
            {
                this.tutorialTooltip = value;
                this.OnPropertyChanged("TutorialTooltip");
            }
        }
    }
}
