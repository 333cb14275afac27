/*
 * Represents a distributor account, either an affiliate or a partner, identified by its code. It
 * carries login, contact, phone, tax and address data as a serializable business object. Each
 * setter ignores an unchanged value; otherwise it stores the value and marks the named field
 * Modified through the base class, and changing the code also raises IsKeyChanged. Validation
 * attributes declare that the code is required and set the maximum lengths. Equality and hashing
 * use the code alone, and Copy replays every field through the setters, so the target's change
 * tracking reflects exactly what differed.
 */
using System;
using System.Windows;
using System.ServiceModel;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    [DataContract]
    public class SusDistribuidor : BusinessObject
    {
        /// <summary>
        /// Stored on the object and carried in the data contract; affiliate is both the first
        /// member and the value the parameterless constructor chooses.
        /// </summary>
        public enum TipoDistribuidor
        {
            affiliate,
            partner
        }

        private string codigo;
        private string password;
        private string nombre;
        private string empresa;        
        private string email;
        private string pais;
        private bool activo;
        private string telefonoPais;
        private string telefonoArea;
        private string telefonoNumero;
        private string idFiscal;
        private string direccion;
        private string ciudad;
        private string codigoPostal;
        private string provincia;
        private TipoDistribuidor tipo;

        /// <summary>
        /// Non-null empty strings keep Equals, GetHashCode and the setter comparisons from meeting
        /// a null code; activo starts false.
        /// </summary>
        public SusDistribuidor()
            : base()
        {
            codigo = String.Empty;
            password = String.Empty;
            nombre = String.Empty;
            empresa = String.Empty;
            email = String.Empty;
            pais = String.Empty;
            activo = false;
            telefonoPais = String.Empty;
            telefonoArea = String.Empty;
            telefonoNumero = String.Empty;
            idFiscal = String.Empty;
            direccion = String.Empty;
            ciudad = String.Empty;
            codigoPostal = String.Empty;
            provincia = String.Empty;
            tipo = TipoDistribuidor.affiliate;
        }

        /// <summary>
        /// Writes the fields directly, so a distributor built here is not marked Modified and no
        /// key change is flagged. The length attributes are not applied by this constructor, and
        /// nulls are accepted.
        /// </summary>
        public SusDistribuidor(string codigo, string password, string nombre, string empresa, string email, string pais, bool activo,
                                string telefonoPais, string telefonoArea, string telefonoNumero, string idFiscal,
                                string direccion, string ciudad, string codigoPostal, string provincia, TipoDistribuidor tipo)
            : base()
        {
            this.codigo = codigo;
            this.password = password;
            this.nombre = nombre;
            this.empresa = empresa;
            this.email = email;
            this.pais = pais;
            this.activo = activo;
            this.telefonoPais = telefonoPais;
            this.telefonoArea = telefonoArea;
            this.telefonoNumero = telefonoNumero;
            this.idFiscal = idFiscal;
            this.direccion = direccion;
            this.ciudad = ciudad;
            this.codigoPostal = codigoPostal;
            this.provincia = provincia;
            this.tipo = tipo;
        }

        /// <summary>
        /// The code is required, at most 10 characters and not blank, the same three rules
        /// WebServiciosPrecios puts on its code.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Codigo
        {
            get { return codigo; }
            set
            {
                // String inequality compares contents, so reassigning an equal string leaves the
                // persistence state and the key flag as they were.
                if (this.codigo != value)
                {
                    this.codigo = value;
                    // The code is the distributor's whole identity for Equals, so changing it
                    // flags the key as well as marking the field.
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember]
        public string Password
        {
            get { return password; }
            set
            {
                if (this.password != value)
                {
                    this.password = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Password");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Empresa
        {
            get { return empresa; }
            set
            {
                if (this.empresa != value)
                {
                    this.empresa = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
                }
            }
        }

        /// <summary>
        /// Only a length limit is declared for Email; no format rule is attached here.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember]
        public string Email
        {
            get { return email; }
            set
            {
                if (this.email != value)
                {
                    this.email = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Email");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember]
        public string Pais
        {
            get { return pais; }
            set
            {
                if (this.pais != value)
                {
                    this.pais = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Pais");
                }
            }
        }

        /// <summary>
        /// Activo has no validation attribute; like the other setters, it marks Modified only when
        /// the flag actually flips.
        /// </summary>
        [DataMember]
        public bool Activo
        {
            get { return activo; }
            set
            {
                if (this.activo != value)
                {
                    this.activo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }

        /// <summary>
        /// The phone is held in three separately limited parts: country up to 5, area up to 5 and
        /// number up to 20 characters. Nothing in this class joins them.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string TelefonoPais
        {
            get { return telefonoPais; }
            set
            {
                if (this.telefonoPais != value)
                {
                    this.telefonoPais = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TelefonoPais");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string TelefonoArea
        {
            get { return telefonoArea; }
            set
            {
                if (this.telefonoArea != value)
                {
                    this.telefonoArea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TelefonoArea");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember]
        public string TelefonoNumero
        {
            get { return telefonoNumero; }
            set
            {
                if (this.telefonoNumero != value)
                {
                    this.telefonoNumero = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TelefonoNumero");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember]
        public string IdFiscal
        {
            get { return idFiscal; }
            set
            {
                if (this.idFiscal != value)
                {
                    this.idFiscal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdFiscal");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Direccion
        {
            get { return direccion; }
            set
            {
                if (this.direccion != value)
                {
                    this.direccion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Ciudad
        {
            get { return ciudad; }
            set
            {
                if (this.ciudad != value)
                {
                    this.ciudad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Ciudad");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember]
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set
            {
                if (this.codigoPostal != value)
                {
                    this.codigoPostal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoPostal");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Provincia
        {
            get { return provincia; }
            set
            {
                if (this.provincia != value)
                {
                    this.provincia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Provincia");
                }
            }
        }

        /// <summary>
        /// Switching between affiliate and partner is tracked like any other field but does not
        /// touch the key flag.
        /// </summary>
        [DataMember]
        public TipoDistribuidor Tipo
        {
            get { return tipo; }
            set
            {
                if (this.tipo != value)
                {
                    this.tipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        /// <summary>
        /// Distributors are equal when their codes are equal under case-sensitive string.Equals;
        /// every other field is ignored, and null or another type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SusDistribuidor))
                return false;

            return this.codigo.Equals(((SusDistribuidor)obj).Codigo);
        }

        /// <summary>
        /// Hashes only the code, matching Equals; a null code, possible through the full
        /// constructor, makes this throw.
        /// </summary>
        public override int GetHashCode()
        {
            return this.codigo.GetHashCode();
        }

        /// <summary>
        /// Assigning through the properties means each differing field marks the target Modified
        /// and a different code sets IsKeyChanged, while identical fields leave tracking untouched.
        /// Any argument that is not a SusDistribuidor makes the cast throw.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            SusDistribuidor objResult = (SusDistribuidor)objBO;
            this.Codigo = objResult.Codigo;
            this.Password = objResult.Password;
            this.Nombre = objResult.Nombre;
            this.Empresa = objResult.Empresa;
            this.Email = objResult.Email;
            this.Pais = objResult.Pais;
            this.Activo = objResult.Activo;
            this.TelefonoPais = objResult.TelefonoPais;
            this.TelefonoArea = objResult.TelefonoArea;
            this.TelefonoNumero = objResult.TelefonoNumero;
            this.IdFiscal = objResult.IdFiscal;
            this.Direccion = objResult.Direccion;
            this.Ciudad = objResult.Ciudad;
            this.CodigoPostal = objResult.CodigoPostal;
            this.Provincia = objResult.Provincia;
            this.Tipo = objResult.Tipo;
        }

    } //end SusDistribuidor
}
