/*
 * Holds one client contact (a person's name, position, phones, email, fax and assistant details)
 * as a business object whose identity is the pair Codigo and Linea. Each property setter runs only
 * when the value differs, then passes PersistenceStateEnum.Modified and a property name to
 * ChangePersistenceState, and the two identity setters also set IsKeyChanged. Equals and
 * GetHashCode use only the identity pair. Copy and the testing constructor both go through these
 * setters, so they raise the same change tracking as a caller would. IsValid clears external
 * errors before deferring to the base validation.
 */
using System;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// Serialized under the contract name ClientContact in namespace Core; each DataMember gives
    /// the wire name and an Order (10 to 110) that fixes the field sequence, independent of the C#
    /// property names.
    /// </summary>
    [DataContract(Name = "ClientContact", Namespace = "Core")]
    public class ClienteContacto : BusinessObject
    {
        /// <summary>
        /// codigo and linea together identify the contact; Equals, GetHashCode and the IsKeyChanged
        /// flag all depend on these two fields only.
        /// </summary>
        private Int32 codigo;
        private Int32 linea;
        private String contacto;
        private String cargo;
        private String telefono;
        private String mail;
        private String telMovil;
        private String fax;
        private String secretaria;
                private String telSecretaria;
        private String emailSecretaria;
#region Constructores
        /// <summary>
        /// Every text field starts as String.Empty, so a contact built this way never holds null
        /// text; the numeric identity starts at 0.
        /// </summary>
        public ClienteContacto()
        {
            codigo = 0;
            linea = 0; 
            contacto = String.Empty;
            cargo = String.Empty;
            telefono = String.Empty;
            mail = String.Empty;
            telMovil = String.Empty;
            fax = String.Empty;
            secretaria = String.Empty;
            telSecretaria = String.Empty;
            emailSecretaria = String.Empty;
        }
        // Pueden utilizarse para testing
        public ClienteContacto(Int32 codigo, Int32 linea, String contacto, String cargo, String telefono, String mail, String telmovil, String fax,
            String secretaria, String telsecretaria, String emailsecretaria)
        {
            // Assignment goes through the properties, not the fields; since the fields start at 0
            // or null here, any differing argument runs its setter, marking the object Modified
            // and, for a non-zero codigo or linea, setting IsKeyChanged.
            this.Codigo = codigo;
            this.Linea = linea;
            this.Contacto = contacto;
            this.Cargo = cargo;
            this.Telefono = telefono;
            this.Mail = mail;
            this.TelMovil = telmovil;
            this.Fax = fax;
            this.Secretaria = secretaria;
            this.TelSecretaria = telsecretaria;
            this.EMailSecretaria = emailsecretaria;
        }
#endregion
#region Atributos
        /// <summary>
        /// Part of the identity: the setter ignores an assignment of the current value, otherwise
        /// stores it, sets IsKeyChanged and reports the change under the name "Codigo".
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "clientId", Order = 10)]
        public Int32 Codigo
        {
            get { return codigo; }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Codigo");
                }
            }
        }
        /// <summary>
        /// Second part of the identity, treated like Codigo: a real change sets IsKeyChanged as
        /// well as reporting Modified.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        [DataMember(Name = "contactId", Order = 20)]
        public Int32 Linea
        {
            get { return linea; }
            set
            {
                if (linea != value)
                {
                    linea = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Linea");
                }
            }
        }
        /// <summary>
        /// Contacto is the only text property carrying ValidateRequired; the setter's != compares
        /// strings by value, so reassigning equal text causes no state change.
        /// </summary>
        [ValidateRequired("El campo contacto es obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "contactName", Order = 30)]
        public String Contacto
        {
            get { return contacto; }
            set
            {
                if (contacto != value)
                {
                    contacto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Contacto");
                }
            }
        }
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember(Name = "position", Order = 40)]
        public String Cargo
        {
            get { return cargo; }
            set
            {
                if (cargo != value)
                {
                    cargo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Cargo");
                }
            }
        }
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "telephone", Order = 50)]
        public String Telefono
        {
            get { return telefono; }
            set
            {
                if (telefono != value)
                {
                    telefono = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Telefono");
                }
            }
        }
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "email", Order = 60)]
        public String Mail
        {
            get { return mail; }
            set
            {
                if (mail != value)
                {
                    mail = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Mail");
                }
            }
        }
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "mobile", Order = 70)]
        public String TelMovil
        {
            get { return telMovil; }
            set
            {
                if (telMovil != value)
                {
                    telMovil = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"TelMovil");
                }
            }
        }
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "fax", Order = 80)]
        public String Fax
        {
            get { return fax; }
            set
            {
                if (fax != value)
                {
                    fax = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Fax");
                }
            }
        }
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "assistantName", Order = 90)]
        public String Secretaria
        {
            get { return secretaria; }
            set
            {
                if (secretaria != value)
                {
                    secretaria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Secretaria");
                }
            }
        }
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "assistantTelephone", Order = 100)]
        public String TelSecretaria
        {
            get { return telSecretaria; }
            set
            {
                if (telSecretaria != value)
                {
                    telSecretaria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"TelSecretaria");
                }
            }
        }
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "assistantEmail", Order = 110)]
        public String EMailSecretaria
        {
            get { return emailSecretaria; }
            set
            {
                if (emailSecretaria != value)
                {
                    emailSecretaria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"MailSecretaria");
                }
            }
        }
#endregion
#region Métodos Generados
        /// <summary>
        /// Two contacts are equal when Codigo and Linea match, whatever the other fields hold; e.g.
        /// (12, 3, "Ana") equals (12, 3, "Luis") but not (12, 4, "Ana").
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return (obj is ClienteContacto && this.codigo.Equals(((ClienteContacto)obj).Codigo) && this.linea.Equals(((ClienteContacto)obj).Linea));
        }

        public override Int32 GetHashCode()
        {
            // Sums the hashes of the decimal strings of the two keys, e.g. codigo 12 and linea 3
            // give "12".GetHashCode() + "3".GetHashCode(); the sum wraps on overflow in the
            // default unchecked context. Changing a key changes the hash, so a key should not
            // change while the object sits in a hashed collection.
            return this.codigo.ToString().GetHashCode() + this.linea.ToString().GetHashCode();
        }

        public ClienteContacto Clone()
        {
            // Delegates to the base GetClone and casts the result back to this concrete type.
            return (ClienteContacto)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException when objBO is another BusinessObject type;
            // copying through the setters means only fields that differ mark the object Modified,
            // and differing keys set IsKeyChanged.
            ClienteContacto source = (ClienteContacto)objBO;
            this.Codigo = source.Codigo;
            this.Linea = source.Linea;
            this.Contacto = source.Contacto;
            this.Cargo = source.Cargo;
            this.Telefono = source.Telefono;
            this.Mail = source.Mail;
            this.TelMovil = source.TelMovil;
            this.Fax = source.Fax;
            this.Secretaria = source.Secretaria;
            this.TelSecretaria = source.TelSecretaria;
            this.EMailSecretaria = source.EMailSecretaria;
        }

        public override Boolean IsValid()
        {
            // External errors are cleared first, so the result comes from the base validation run
            // on the current values.
            CleanExternalErrors();
            return base.IsValid();
        }
#endregion

    }

}
