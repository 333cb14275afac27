using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using EvilAttributes;
using System.Runtime.Serialization;                                                     //Para usar DataContract

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Contactos de cuentas.
    /// </summary>
    [DataContract(Name = "CRMAccountContact", Namespace = "Core")]                                   //Data que define la clase padre y el (opcional) namespace donde reside la entidad (por defecto es System). Se define el nombre para identificar a la clase padre.
    public class CrmCuentasContactos : BusinessObject                    //extender con BusinessObject
    {
        /// <summary>
        /// Serialized as CRMAccountContact in namespace Core, with explicit English member names.
        /// Only IdCuenta, IdContacto and the two Principal flags go through change tracking. Every
        /// other member is a display value filled for grids.
        /// </summary>
        private long idcuenta;

        private long idcontacto;

        private Boolean principalCuenta;

        private Boolean principalContacto;

        //atributos de campos compuestos
        private Boolean seleccion;

        /// <summary>
        /// Display fields start as empty strings, so bindings get "" rather than null until they
        /// are filled.
        /// </summary>
        private string nombreContacto = string.Empty;

        private string telFijoContacto = string.Empty;

        private string telMovilContacto = string.Empty;

        private string mailContacto = string.Empty;

        private string dptoContacto = string.Empty;

        private string cargoContacto = string.Empty;

        private string idiomaContacto = string.Empty;

        private string nombreCuenta = string.Empty;

        private string tipoCuenta = string.Empty;

        private string telCuenta = string.Empty;

        private string faxCuenta = string.Empty;

        private string webCuenta = string.Empty;

        /// <summary>
        /// Construye e inicializa una nueva instancia de la entidad CrmCuentasContactos.
        /// </summary>
        public CrmCuentasContactos()
        {
            // Only the tracked fields are set here. The display fields keep their initializers,
            // and seleccion keeps the default false.
            idcuenta = 0;
            idcontacto = 0;
            principalCuenta = false;
            principalContacto = false;
        }

        /// <summary>
        /// IdCuenta - Código de la cuenta a la cual pertence el contacto.
        /// </summary> 
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "AccountCode", Order = 10)]
        public long IdCuenta
        {
            get
            {
                return idcuenta;
            }
            set
            {
                if (idcuenta != value)
                {
                    idcuenta = value;
                    // A changed key sets IsKeyChanged in addition to marking the object Modified.
                    // The non-key flags below only mark it Modified.
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuenta");
                }
            }
        }

        /// <summary>
        /// IdContacto - Código del contacto.
        /// </summary> 
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ContactCode", Order = 20)]
        public long IdContacto
        {
            get
            {
                return idcontacto;
            }
            set
            {
                if (idcontacto != value)
                {
                    idcontacto = value;
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdContacto");
                }
            }
        }

        /// <summary>
        /// PrincipalCuenta - Indica si es el contacto principal de la cuenta.
        /// </summary> 
        [DataMember(Name = "PrincipalAccount", Order = 125)]
        public Boolean PrincipalCuenta
        {
            get
            {
                return principalCuenta;
            }
            set
            {
                // Its DataMember Order of 125 puts it on the wire after Seleccion at 120 and
                // before NombreCuenta at 130, not beside PrincipalContacto at 40.
                if (principalCuenta != value)
                {
                    principalCuenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrincipalCuenta");
                }
            }
        }

        /// <summary>
        /// PrincipalContacto - Indica si es una cuenta principal para el contacto.
        /// </summary> 
        [DataMember(Name = "PrincipalContact", Order = 40)]
        public Boolean PrincipalContacto
        {
            get
            {
                return principalContacto;
            }
            set
            {
                if (principalContacto != value)
                {
                    principalContacto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrincipalContacto");
                }
            }
        }

        /// <summary>
        /// NombreCompuesto - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_FullNameAndCode", Order = 50)]
        public string NombreCompuesto
        {
            get
            {
                return nombreContacto;
            }
            set
            {
                // The display setters never call ChangePersistenceState, so loading them from a
                // query leaves the persistence state as it was.
                if (nombreContacto != value)
                {
                    nombreContacto = value;
                }
            }
        }

        /// <summary>
        /// Telefono - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_Phone", Order = 60)]
        public string Telefono
        {
            get
            {
                // This property returns the fixed-line number. The mobile number is kept
                // separately in TelMovil.
                return telFijoContacto;
            }
            set
            {
                if (telFijoContacto != value)
                {
                    telFijoContacto = value;
                }
            }
        }

        /// <summary>
        /// TelMovil - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_Mobile", Order = 70)]
        public string TelMovil
        {
            get
            {
                return telMovilContacto;
            }
            set
            {
                if (telMovilContacto != value)
                {
                    telMovilContacto = value;
                }
            }
        }

        /// <summary>
        /// Mail - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_Email", Order = 80)]
        public string Mail
        {
            get
            {
                return mailContacto;
            }
            set
            {
                if (mailContacto != value)
                {
                    mailContacto = value;
                }
            }
        }

        /// <summary>
        /// Departamento - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_Department", Order = 90)]
        public string Departamento
        {
            get
            {
                return dptoContacto;
            }
            set
            {
                if (dptoContacto != value)
                {
                    dptoContacto = value;
                }
            }
        }

        /// <summary>
        /// Cargo - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_Position", Order = 100)]
        public string Cargo
        {
            get
            {
                return cargoContacto;
            }
            set
            {
                if (cargoContacto != value)
                {
                    cargoContacto = value;
                }
            }
        }

        /// <summary>
        /// Idioma - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_LanguageAndCode", Order = 110)]
        public string Idioma
        {
            get
            {
                return idiomaContacto;
            }
            set
            {
                if (idiomaContacto != value)
                {
                    idiomaContacto = value;
                }
            }
        }

        /// <summary>
        /// Seleccion - Campo no almacenado que es útil para utilizar en grillas como parámetro a pasar en el procedure.
        /// </summary> 
        [DataMember(Name = "readonly_Selection", Order = 120)]
        public Boolean Seleccion
        {
            get
            {
                return seleccion;
            }
            set
            {
                // Set by the grid to pick rows for the procedure. Toggling it does not mark the
                // object Modified.
                if (seleccion != value)
                {
                    seleccion = value;
                }
            }
        }

        /// <summary>
        /// NombreCuenta - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_AccountName", Order = 130)]
        public string NombreCuenta
        {
            get
            {
                return nombreCuenta;
            }
            set
            {
                if (nombreCuenta != value)
                {
                    nombreCuenta = value;
                }
            }
        }

        /// <summary>
        /// TipoCuenta - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_AccountType", Order = 140)]
        public string TipoCuenta
        {
            get
            {
                return tipoCuenta;
            }
            set
            {
                if (tipoCuenta != value)
                {
                    tipoCuenta = value;
                }
            }
        }

        /// <summary>
        /// TelCuenta - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_AccountPhone", Order = 150)]
        public string TelCuenta
        {
            get
            {
                return telCuenta;
            }
            set
            {
                if (telCuenta != value)
                {
                    telCuenta = value;
                }
            }
        }

        /// <summary>
        /// FaxCuenta - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_AccountFax", Order = 160)]
        public string FaxCuenta
        {
            get
            {
                return faxCuenta;
            }
            set
            {
                if (faxCuenta != value)
                {
                    faxCuenta = value;
                }
            }
        }

        /// <summary>
        /// WebCuenta - Campo no almacenado que es útil para utilizar en grillas que muestren varios registros.
        /// </summary> 
        [DataMember(Name = "readonly_AccountWeb", Order = 170)]
        public string WebCuenta
        {
            get
            {
                return webCuenta;
            }
            set
            {
                if (webCuenta != value)
                {
                    webCuenta = value;
                }
            }
        }

        /// <summary>
        /// Comparata las claves para saber si dos objetos son iguales.
        /// </summary>
        /// <param name="obj">Objeto a comparar.</param>
        public override bool Equals(object obj)
        {
            // Equality uses the pair IdCuenta and IdContacto. The same contact linked to two
            // accounts gives two distinct entries, and display values are ignored.
            return (obj is CrmCuentasContactos && this.idcuenta.Equals(((CrmCuentasContactos)obj).IdCuenta) && this.idcontacto.Equals(((CrmCuentasContactos)obj).IdContacto));
        }
        /// <summary>
        /// Obtiene el código hash del objeto a partir de las claves.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same two keys as Equals. Example: keys 8 and 15 add the hash codes of "8"
            // and "15". The addition wraps on overflow in an unchecked context, and string hash
            // codes may differ between processes, so the result must not be stored.
            return this.idcuenta.ToString().GetHashCode() + this.idcontacto.ToString().GetHashCode();
        }
        /// <summary>
        /// Devuelve un objeto nuevo con los datos del objeto clonado.
        /// </summary>
        public CrmCuentasContactos Clone()
        {
            // The cast throws InvalidCastException if GetClone returns an object of another type.
            return (CrmCuentasContactos)GetClone();
        }
        /// <summary>
        /// Hace una copia MUY superficial de solo algunos miembros.
        /// </summary>
        /// <param name="objBO">Objeto a transferir.</param>
        public override void Copy(BusinessObject objBO)
        {
            // Only the keys and the two Principal flags are copied. Display fields and Seleccion
            // keep this object's values. A null objBO fails with NullReferenceException on the
            // next line.
            CrmCuentasContactos ItemOrigen = (CrmCuentasContactos)objBO;
            // Values go through the setters, so differing keys set IsKeyChanged and any differing
            // value marks this object Modified.
            this.IdCuenta = ItemOrigen.IdCuenta;
            this.IdContacto = ItemOrigen.IdContacto;
            this.PrincipalCuenta = ItemOrigen.PrincipalCuenta;
            this.PrincipalContacto = ItemOrigen.PrincipalContacto;
        }
        /// <summary>
        /// Sobrecarga del método IsValid.
        /// </summary>
        public override bool IsValid()
        {
            // External errors are cleared on every call, before the base check runs.
            this.CleanExternalErrors();
            return base.IsValid();
        }
    }
}
