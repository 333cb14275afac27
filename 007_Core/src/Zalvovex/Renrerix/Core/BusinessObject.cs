using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core
{
    /// <summary>
    /// Base de los objetos de negocio: estado de persistencia, cambio de clave, duplicados
    /// y errores (internos: reglas de los atributos de validación; externos: los que añade el código).
    /// </summary>
    [DataContract(Name = "BusinessObject", Namespace = "Core")]
    public abstract class BusinessObject : INotifyPropertyChanged, IDataErrorInfo, System.ComponentModel.IDataErrorInfo, IValidatable
    {
        private PersistenceStateEnum persistenceState = PersistenceStateEnum.New;
        private DisplayStateEnum displayState = DisplayStateEnum.None;
        private Dictionary<string, List<string>> externalErrors = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> internalErrors = new Dictionary<string, List<string>>();
        private List<string> brokenRules = new List<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Se lanza cuando cambia un campo de la clave (ver <see cref="IsKeyChanged"/>).
        /// </summary>
        public event EventHandler KeyChanged;

        #region Persistencia

        [DataMember(Name = "PersistenceState", Order = 1)]
        public PersistenceStateEnum PersistenceState
        {
            get { return persistenceState; }
            set
            {
                if (persistenceState != value)
                {
                    persistenceState = value;
                    OnPropertyChanged("PersistenceState");
                }
            }
        }

        /// <summary>
        /// Cambia el estado tras modificar una propiedad: solo un objeto sin cambios pasa a modificado
        /// (uno nuevo, ficticio o marcado para borrar sigue como está); otro estado se aplica tal cual.
        /// </summary>
        public void ChangePersistenceState(PersistenceStateEnum state, string propertyName)
        {
            if (!deserializing && (state != PersistenceStateEnum.Modified || persistenceState == PersistenceStateEnum.Unchanged))
                PersistenceState = state;
            if (!deserializing && persistenceState == PersistenceStateEnum.New)
                IsNewEdited = true;
            OnPropertyChanged(propertyName);
        }

        /// <summary>Un objeto nuevo al que se le ha cambiado alguna propiedad (la fila de alta del grid solo se añade así).</summary>
        public bool IsNewEdited { get; set; }

        public void setUnchanged()
        {
            PersistenceState = PersistenceStateEnum.Unchanged;
        }

        public void setNew()
        {
            PersistenceState = PersistenceStateEnum.New;
        }

        public void setModified()
        {
            PersistenceState = PersistenceStateEnum.Modified;
        }

        public void setMarkedForDeletion()
        {
            PersistenceState = PersistenceStateEnum.MarkedForDeletion;
        }

        public void setDeleted()
        {
            PersistenceState = PersistenceStateEnum.Deleted;
        }

        /// <summary>
        /// Al ponerse a true avisa de que la clave cambió (el contenedor vuelve a buscar duplicados).
        /// </summary>
        public bool IsKeyChanged
        {
            get { return isKeyChanged; }
            set
            {
                isKeyChanged = value;
                if (value && KeyChanged != null)
                    KeyChanged(this, EventArgs.Empty);
            }
        }
        private bool isKeyChanged;

        [DataMember(Name = "IsDuplicated", Order = 2)]
        public bool IsDuplicated { get; set; }

        public bool IsLocalDuplicated { get; set; }

        /// <summary>
        /// Código hash del objeto al enviarlo: el servidor devuelve los errores con esta clave.
        /// </summary>
        [DataMember(Name = "CurrentHashCode", Order = 3)]
        public int CurrentHashCode { get; set; }

        /// <summary>
        /// Si el objeto puede moverse a otra posición (en árboles de nodos).
        /// </summary>
        public bool IsMovable { get; set; }

        public virtual bool isMovable()
        {
            return IsMovable;
        }

        /// <summary>
        /// Al deserializar no corre el constructor: deja las colecciones de errores listas, y el estado
        /// que llega no cambia mientras se asignan las propiedades.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            externalErrors = new Dictionary<string, List<string>>();
            internalErrors = new Dictionary<string, List<string>>();
            brokenRules = new List<string>();
            deserializing = true;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            deserializing = false;
        }
        private bool deserializing;

        #endregion

        #region Copia

        /// <summary>
        /// Reemplaza los datos de este objeto por los del objeto dado.
        /// </summary>
        public abstract void Copy(BusinessObject objBO);

        /// <summary>
        /// Copia del objeto, del mismo subtipo, con su estado y sus errores propios.
        /// </summary>
        public virtual BusinessObject GetClone()
        {
            BusinessObject clone = (BusinessObject)MemberwiseClone();
            clone.PropertyChanged = null;
            clone.KeyChanged = null;
            clone.externalErrors = CopyOf(externalErrors);
            clone.internalErrors = CopyOf(internalErrors);
            clone.brokenRules = new List<string>(brokenRules);
            return clone;
        }

        #endregion

        #region Notificación

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public DisplayStateEnum DisplayState
        {
            get { return displayState; }
            set
            {
                displayState = value;
                OnPropertyChanged("DisplayState");
            }
        }

        #endregion

        #region Validación y errores

        [DataMember(Name = "ExternalErrors", Order = 4)]
        public Dictionary<string, List<string>> ExternalErrors
        {
            get { return externalErrors; }
            set { externalErrors = value ?? new Dictionary<string, List<string>>(); }
        }

        [DataMember(Name = "InternalErrors", Order = 5)]
        public Dictionary<string, List<string>> InternalErrors
        {
            get { return internalErrors; }
            set { internalErrors = value ?? new Dictionary<string, List<string>>(); }
        }

        public bool IsInvalid { get; set; }

        public bool IsWarning { get; set; }

        public bool HasErrors
        {
            get { return internalErrors.Count > 0 || externalErrors.Count > 0; }
        }

        /// <summary>
        /// Mensajes del último chequeo.
        /// </summary>
        public IList<string> ValidationErrors
        {
            get { return brokenRules; }
        }

        /// <summary>
        /// Comprueba los atributos de validación de todas las propiedades; es válido si no queda ningún error.
        /// </summary>
        public virtual bool IsValid()
        {
            internalErrors.Clear();
            foreach (ISmartMemberInfo member in SmartMemberInfo.GetValidatedMembers(GetType()))
                CheckMember(member);
            return UpdateBrokenRules();
        }

        /// <summary>
        /// Comprueba solo la propiedad dada; devuelve si ella es válida.
        /// </summary>
        public bool IsValid(string propertyName)
        {
            internalErrors.Remove(propertyName);
            foreach (ISmartMemberInfo member in SmartMemberInfo.GetValidatedMembers(GetType()))
            {
                if (member.Name == propertyName)
                    CheckMember(member);
            }
            UpdateBrokenRules();
            OnPropertyChanged(propertyName);
            return !internalErrors.ContainsKey(propertyName) && !externalErrors.ContainsKey(propertyName);
        }

        /// <summary>
        /// Valida el objeto y, si no es válido, añade el aviso dado a los mensajes.
        /// </summary>
        public bool IsValidAddError(string message)
        {
            bool valid = IsValid();
            if (!valid)
                brokenRules.Add(message);
            return valid;
        }

        /// <summary>
        /// Valida la propiedad y, si no es válida, añade el aviso dado a los mensajes.
        /// </summary>
        public bool IsValidAddError(string propertyName, string message)
        {
            bool valid = IsValid(propertyName);
            if (!valid)
                brokenRules.Add(message);
            return valid;
        }

        private void CheckMember(ISmartMemberInfo member)
        {
            object value = member.GetValue(this, null);
            foreach (EvilBaseAttribute attribute in member.GetCustomAttributes(typeof(EvilBaseAttribute), true))
            {
                if (!attribute.ValidateValue(value, this))
                    AddError(internalErrors, member.Name, attribute.Message);
            }
        }

        private bool UpdateBrokenRules()
        {
            brokenRules.Clear();
            brokenRules.AddRange(AllErrors());
            IsInvalid = brokenRules.Count > 0;
            return !IsInvalid;
        }

        public void AddExternalError(string propertyName, string message)
        {
            AddError(externalErrors, propertyName, message);
            if (!brokenRules.Contains(message))
                brokenRules.Add(message);
            IsInvalid = true;
        }

        public void CleanExternalErrors()
        {
            externalErrors.Clear();
            IsInvalid = HasErrors;
        }

        public void CleanInternalError()
        {
            internalErrors.Clear();
            IsInvalid = HasErrors;
        }

        public void CleanBrokenrules()
        {
            brokenRules.Clear();
            IsWarning = false;
        }

        /// <summary>
        /// Toma los errores que el servidor devolvió para este objeto.
        /// </summary>
        public void CloneErrors(BusinessObjError errors)
        {
            IsDuplicated = errors.IsDuplicated;
            externalErrors = CopyOf(errors.ExternalErrors);
            internalErrors = CopyOf(errors.InternalErrors);
            UpdateBrokenRules();
            IsInvalid = IsInvalid || IsDuplicated;
        }

        /// <summary>
        /// Toma los errores de otro objeto.
        /// </summary>
        public void CopyErrors(BusinessObject bo)
        {
            IsDuplicated = bo.IsDuplicated;
            IsWarning = bo.IsWarning;
            externalErrors = CopyOf(bo.externalErrors);
            internalErrors = CopyOf(bo.internalErrors);
            UpdateBrokenRules();
            IsInvalid = IsInvalid || IsDuplicated;
        }

        public List<string> GetListBrokenRules(string propertyName)
        {
            List<string> list = new List<string>();
            if (propertyName != null && internalErrors.ContainsKey(propertyName))
                list.AddRange(internalErrors[propertyName]);
            if (propertyName != null && externalErrors.ContainsKey(propertyName))
                list.AddRange(externalErrors[propertyName]);
            return list;
        }

        public List<string> GetListAllBrokenRules()
        {
            return new List<string>(brokenRules);
        }

        public string GetError()
        {
            return Error;
        }

        public string GetError(string propertyName)
        {
            return string.Join(Environment.NewLine, GetListBrokenRules(propertyName));
        }

        /// <summary>
        /// Todos los mensajes de error del objeto.
        /// </summary>
        public string Error
        {
            get { return string.Join(Environment.NewLine, AllErrors()); }
        }

        public string this[string columnName]
        {
            get { return GetError(columnName); }
        }

        private IEnumerable<string> AllErrors()
        {
            return internalErrors.Values.SelectMany(l => l).Concat(externalErrors.Values.SelectMany(l => l)).Distinct();
        }

        /// <summary>
        /// Resumen SHA1 (hexadecimal) de un texto: base de los códigos hash de las claves compuestas.
        /// </summary>
        protected string getSHA1(string text)
        {
            using (System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        private static void AddError(Dictionary<string, List<string>> errors, string propertyName, string message)
        {
            string key = propertyName ?? string.Empty;
            if (!errors.ContainsKey(key))
                errors[key] = new List<string>();
            if (!errors[key].Contains(message))
                errors[key].Add(message);
        }

        private static Dictionary<string, List<string>> CopyOf(Dictionary<string, List<string>> errors)
        {
            Dictionary<string, List<string>> copy = new Dictionary<string, List<string>>();
            if (errors != null)
            {
                foreach (KeyValuePair<string, List<string>> pair in errors)
                    copy[pair.Key] = new List<string>(pair.Value);
            }
            return copy;
        }

        #endregion
    }
}
