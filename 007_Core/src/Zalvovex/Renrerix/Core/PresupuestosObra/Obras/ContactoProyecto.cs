/*
 * Holds one project contact as a serializable business object: a key made of Codigo and Linea,
 * plus name, role, phones, email, fax and secretary details. Each property setter writes its field
 * only when the value differs, then reports the property name to the base class as Modified; the
 * two key setters also raise IsKeyChanged. Equality and hash codes depend only on the key pair.
 * Copy routes values through the setters, so copying marks changes just as direct assignment does,
 * while the full constructor fills fields directly without touching persistence state.
 */
#region "Using's"

using System;
using System.Runtime.Serialization;

using EvilAttributes;

#endregion

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    /// <summary>
    /// Objeto de negocio que representa un contacto de un proyecto.
    /// </summary>
    [DataContract(Namespace = "Core")]
    public class ContactoProyecto : BusinessObject
    {
        #region Variables locales
        /// <summary>
        /// Together with linea, this field is the identity used by Equals and GetHashCode, both of
        /// which call methods on it, so it must not be null when they run.
        /// </summary>
        private string codigo;
        private int linea;
        private string nombre;
        private string cargo;
        private string telefono;
        private string email;
        private string telefonoMovil;
        private string fax;
        private string nombreSecretaria;
        private string telefonoSecretaria;
        private string emailSecretaria;
        #endregion

        #region Constructores
        /// <summary>
        /// Every string starts as empty rather than null, so Equals and GetHashCode can call
        /// methods on codigo straight away; linea starts at 0.
        /// </summary>
        public ContactoProyecto()
            : base()
        {
            this.codigo = string.Empty;
            this.linea = 0;
            this.nombre = string.Empty;
            this.cargo = string.Empty;
            this.telefono = string.Empty;
            this.email = string.Empty;
            this.telefonoMovil = string.Empty;
            this.fax = string.Empty;
            this.nombreSecretaria = string.Empty;
            this.telefonoSecretaria = string.Empty;
            this.emailSecretaria = string.Empty;
        }

        /// <summary>
        /// Assigns the fields directly instead of through the setters, so building an object this
        /// way raises neither IsKeyChanged nor a Modified state; any null passed for codigo stays
        /// null.
        /// </summary>
        public ContactoProyecto(string codigo, int linea, string nombre, string cargo, string telefono, string email, string telefonoMovil, string fax, string nombreSecretaria, string telefonoSecretaria, string emailSecretaria)
            : base()
        {
            this.codigo = codigo;
            this.linea = linea;
            this.nombre = nombre;
            this.cargo = cargo;
            this.telefono = telefono;
            this.email = email;
            this.telefonoMovil = telefonoMovil;
            this.fax = fax;
            this.nombreSecretaria = nombreSecretaria;
            this.telefonoSecretaria = telefonoSecretaria;
            this.emailSecretaria = emailSecretaria;
        }
        #endregion

        #region Getters/Setters públicos
        /// <summary>
        /// The length check is declared here as an attribute and applies only when validation runs;
        /// the setter below accepts any length.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string Codigo
        {
            get { return this.codigo; }
            set
            {
                // An assignment of the same value is ignored, so setting Codigo to its current
                // value leaves the persistence state and IsKeyChanged untouched.
                if (this.codigo != value)
                {
                    this.codigo = value;
                    // Codigo is half of the key, so besides marking the object Modified it flags a
                    // key change; only Codigo and Linea do this.
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// Declares a maximum length of 2 on an integer; how the validator reads that for an int is
        /// decided outside this class.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        [DataMember]
        public int Linea
        {
            get { return this.linea; }
            set
            {
                if (this.linea != value)
                {
                    this.linea = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Linea");
                }
            }
        }

        /// <summary>
        /// Non-key setters follow the same compare-then-assign pattern but only report Modified
        /// with the property name, never IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember]
        public string Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember]
        public string Cargo
        {
            get { return this.cargo; }
            set
            {
                if (this.cargo != value)
                {
                    this.cargo = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Cargo");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string Telefono
        {
            get { return this.telefono; }
            set
            {
                if (this.telefono != value)
                {
                    this.telefono = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember]
        public string Email
        {
            
            get { return this.email; }
            set
            {
                if (this.email != value)
                {
                    this.email = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Email");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string TelefonoMovil
        {
            get { return this.telefonoMovil; }
            set
            {
                if (this.telefonoMovil != value)
                {
                    this.telefonoMovil = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "TelefonoMovil");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string Fax
        {
            get { return this.fax; }
            set
            {
                if (this.fax != value)
                {
                    this.fax = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember]
        public string NombreSecretaria
        {
            get { return this.nombreSecretaria; }
            set
            {
                if (this.nombreSecretaria != value)
                {
                    this.nombreSecretaria = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NombreSecretaria");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string TelefonoSecretaria
        {
            get { return this.telefonoSecretaria; }
            set
            {
                if (this.telefonoSecretaria != value)
                {
                    this.telefonoSecretaria = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "TelefonoSecretaria");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember]
        public string EmailSecretaria
        {
            get { return this.emailSecretaria; }
            set
            {
                if (this.emailSecretaria != value)
                {
                    this.emailSecretaria = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "EmailSecretaria");
                }
            }
        }
        
        /// <summary>
        /// Two contacts are equal when both key parts match, whatever their other fields hold; the
        /// is check also accepts subclasses and returns false for null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ContactoProyecto))
                return false;
            ContactoProyecto temp = (ContactoProyecto)obj;
            // The string comparison is string.Equals, which is ordinal and case-sensitive, so "A1"
            // and "a1" are different keys.
            return this.codigo.Equals(temp.Codigo) && this.linea.Equals(temp.Linea);
        }

        /// <summary>
        /// Devuelve el código hash para esta instancia..
        /// </summary>
        /// <returns>Un código hash de 32 bits con signo para esta instancia, 
        /// adecuado para su uso en algoritmos de hashing y estructuras de datos como una tabla hash.</returns>
        public override int GetHashCode()
        {
            // Combines the same two fields Equals uses, so equal contacts always get equal hashes;
            // the line number is hashed through its text, e.g. linea 7 contributes the hash of
            // "7", added to the hash of codigo.
            return this.codigo.GetHashCode() + this.linea.ToString().GetHashCode();
        }

        /// <summary>
        /// Hides the base Clone with a typed version; the cast assumes GetClone yields a
        /// ContactoProyecto for this instance.
        /// </summary>
        public new ContactoProyecto Clone()
        {
            return (ContactoProyecto)base.GetClone();
        }

        /// <summary>
        /// The cast throws InvalidCastException if objBO is another business object type, before
        /// any field is changed.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ContactoProyecto temp = (ContactoProyecto)objBO;

            // Going through the public setters, not the fields, means every value that differs
            // marks this object Modified, and a differing key also sets IsKeyChanged; values that
            // already match cause no change.
            this.Codigo = temp.Codigo;
            this.Linea = temp.Linea;
            this.Nombre = temp.Nombre;
            this.Cargo = temp.Cargo;
            this.Telefono = temp.Telefono;
            this.Email = temp.Email;
            this.TelefonoMovil = temp.TelefonoMovil;
            this.Fax = temp.Fax;
            this.NombreSecretaria = temp.NombreSecretaria;
            this.TelefonoSecretaria = temp.TelefonoSecretaria;
            this.EmailSecretaria = temp.EmailSecretaria;

            return;
        }

        /// <summary>
        /// Indica si un objeto es válido en base a reglas de negocio.
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Limpiar errores externos
            base.CleanExternalErrors();

            // External errors are cleared first and then the base validation runs, so any error
            // added from outside before this call is dropped each time it is called.
            return base.IsValid();
        }
        #endregion
    }
}
