using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// Información que representa una Moneda de Configuración.
    /// </summary>
    [DataContract]
    public class MonedaConfiguracion : BusinessObject
    {
        private string monedaOrigen;
        private string monedaDestino;
        private string signo;
        private string descripcionMoneda = string.Empty;
        private string simbolo = string.Empty;
        private int unidades;
        private string monedaOrigenDesc, monedaDestinoDesc;
        private ObservableCollection<KeyValuePair<object, object>> itemsTipoConversion;
        /// <summary>
        /// The initial selection has a single space as its key. It never matches an entry of
        /// ItemsTipoConversion.
        /// </summary>
        private KeyValuePair<object, object> selectedTipoConversion = new KeyValuePair<object, object>(" ", " ");

        /// <summary>
        /// Crea una nueva instancia de Moneda de Configuracion.
        /// </summary>
        public MonedaConfiguracion()
            : base()
        {
            this.monedaOrigen = string.Empty;
            this.monedaDestino = string.Empty;
            this.signo = string.Empty;
        }

        /// <summary>
        /// Crea una nueva instancia de Moneda de Configuracion.
        /// </summary>
        /// <param name="monedaOrigen">Código Moneda de Origen.</param>
        /// <param name="monedaDestino">Código Moneda de Destino.</param>
        /// <param name="signo">Signo de la Moneda de Configuración.</param>
        public MonedaConfiguracion(string monedaOrigen, string monedaDestino, string signo)
        {
            // Unlike the setters, this constructor does not mark the object as modified. A null
            // code here makes Equals and GetHashCode throw later.
            this.monedaOrigen = monedaOrigen;
            this.monedaDestino = monedaDestino;
            this.signo = signo;
        }

        /// <summary>
        /// Obtiene o establece el Código de Moneda de Origen.
        /// </summary>
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string MonedaOrigen
        {
            get
            {
                return this.monedaOrigen;
            }
            set
            {
                // The origin and destination codes form the identity used by Equals, so changing
                // either one also raises IsKeyChanged.
                if (this.monedaOrigen != value)
                {
                    this.monedaOrigen = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaOrigen");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el Código de Moneda de Destino.
        /// </summary>
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string MonedaDestino
        {
            get
            {
                return this.monedaDestino;
            }
            set
            {
                if (this.monedaDestino != value)
                {
                    this.monedaDestino = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaDestino");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el Signo de Moneda de Configuración.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string Signo
        {
            get
            {
                return this.signo;
            }
            set
            {
                if (this.signo != value)
                {
                    this.signo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Signo");
                }
            }
        }

        /// <summary>
        /// Determina si el objeto especificado es igual que el objeto actual.
        /// </summary>
        /// <param name="obj">El objeto especificado, con el que se va a comparar el objeto actual.</param>
        /// <returns>true si el objeto especificado es igual que el objeto actual; en caso contrario, false.</returns>
        public override bool Equals(object obj)
        {
            // Two instances are equal only when both codes match exactly and case-sensitively. The
            // order matters: the pair ("AAA", "BBB") is not equal to ("BBB", "AAA").
            return obj is MonedaConfiguracion && this.monedaOrigen.Equals(((MonedaConfiguracion)obj).MonedaOrigen) && this.monedaDestino.Equals(((MonedaConfiguracion)obj).MonedaDestino);
        }

        /// <summary>
        /// Obtiene el código hash para este objeto.
        /// </summary>
        /// <returns>Hash Code del objeto.</returns>
        public override int GetHashCode()
        {
            // The hash is built from the same two codes as Equals, so equal instances always hash
            // alike. Because addition does not depend on order, a swapped pair collides with the
            // original. In the default unchecked context, the sum wraps instead of overflowing.
            return monedaOrigen.GetHashCode() + monedaDestino.GetHashCode();
        }

        /// <summary>
        /// Obtiene la copia a nivel de Referencia mediante clonación
        /// </summary>
        public MonedaConfiguracion Clone()
        {
            return (MonedaConfiguracion)GetClone();
        }

        /// <summary>
        /// Copia los valores de un objeto al otro
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            MonedaConfiguracion monedaConfiguracion = (MonedaConfiguracion)objBO;
            // Copy goes through the setters, so a differing code marks the object as modified and
            // sets IsKeyChanged. DescripcionMoneda, Simbolo, Unidades and the two description
            // texts are not copied.
            this.MonedaOrigen = monedaConfiguracion.MonedaOrigen;
            this.MonedaDestino = monedaConfiguracion.MonedaDestino;
            this.Signo = monedaConfiguracion.Signo;
        }

        /// <summary>
        /// Obtiene o establece la descripcion de la Moneda de Configuracion
        /// </summary>
        [DataMember]
        public string DescripcionMoneda
        {
            get
            {
                return this.descripcionMoneda;
            }
            set
            {
                if (this.descripcionMoneda != value)
                {
                    this.descripcionMoneda = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionMoneda");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el simbolo de la Moneda de Configuracion
        /// </summary>
        [DataMember]
        public string Simbolo
        {
            get
            {
                return this.simbolo;
            }
            set
            {
                if (this.simbolo != value)
                {
                    this.simbolo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Simbolo");
                }
            }
        }

        [DataMember]
        public int Unidades
        {
            get
            {
                return this.unidades;
            }
            set
            {
                if (this.unidades != value)
                {
                    this.unidades = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                }
            }
        }

        /// <summary>
        /// This description is only used to build the ItemsTipoConversion labels. Setting it never
        /// changes the persistence state.
        /// </summary>
        [DataMember]
        public string MonedaOrigenDesc
        {
            get
            {
                return this.monedaOrigenDesc;
            }
            set
            {
                this.monedaOrigenDesc = value;
            }
        }

        [DataMember]
        public string MonedaDestinoDesc
        {
            get
            {
                return this.monedaDestinoDesc;
            }
            set
            {
                this.monedaDestinoDesc = value;
            }
        }

        public ObservableCollection<KeyValuePair<object, object>> ItemsTipoConversion
        {
            get
            {
                // Every read builds a new collection. Bindings get a fresh instance each time, and
                // anything added to a returned collection is lost.
                this.itemsTipoConversion = new ObservableCollection<KeyValuePair<object, object>>();
                // If either code is null or empty, the list is empty. For origin "AAA" (desc "A")
                // and destination "BBB" (desc "B"), the "/" entry reads "1 B [BBB] = x A [AAA]".
                if (!string.IsNullOrEmpty(this.MonedaOrigen) && !string.IsNullOrEmpty(this.MonedaDestino))
                {
                    // The key "/" means one destination unit equals x origin units, and "*" means
                    // the reverse. The chosen key becomes Signo, which holds at most one
                    // character.
                    this.itemsTipoConversion.Add(new KeyValuePair<object, object>("/", "1 " + this.MonedaDestinoDesc + " [" + this.MonedaDestino + "] = x " + this.MonedaOrigenDesc + " [" + this.MonedaOrigen + "]"));
                    this.itemsTipoConversion.Add(new KeyValuePair<object, object>("*", "1 " + this.MonedaOrigenDesc + " [" + this.MonedaOrigen + "] = x " + this.MonedaDestinoDesc + " [" + this.MonedaDestino + "]"));
                }

                return this.itemsTipoConversion;
            }
        }

        public KeyValuePair<object, object> SelectedTipoConversion
        {
            get
            {
                return this.selectedTipoConversion;
            }
            set
            {
                // KeyValuePair equality compares both Key and Value, so re-selecting an equal pair
                // does nothing.
                if (!this.selectedTipoConversion.Equals(value))
                {
                    this.selectedTipoConversion = value;
                    // Key must not be null: a default KeyValuePair throws here. Assigning through
                    // Signo marks the object as modified.
                    this.Signo = string.IsNullOrEmpty(value.Key.ToString()) ? string.Empty : Convert.ToString(value.Key);
                }
            }
        }
    } 
}
