using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Cuentas que se asocian a la cuenta principal.
    /// </summary>
    [DataContract]                                                     //Data que habilita la serialización e indica que la clase es serializable.
    public class CrmCuentasAsociadas : BusinessObject                  //extender con BusinessObject
    {
        /// <summary>
        /// The contract has no explicit name, so the class name forms the wire type name.
        /// CuentaAsociada_NombreCompuesto has no Name either and serializes under its own property
        /// name, so renaming it changes the format.
        /// </summary>
        private long idCuenta;
        private long idCuentaAsociada;
        private long idCuentaTipo;
        private string comentario;
        /// <summary>
        /// Construye e inicializa una nueva instancia de la entidad CrmCuentasAsociadas.
        /// </summary>
        public CrmCuentasAsociadas()
        {
            idCuenta = 0;
            idCuentaAsociada = 0;
            idCuentaTipo = 0;
            comentario = string.Empty;
        }
        /// <summary>
        /// Construye e inicializa una nueva instancia de la entidad CrmCuentasAsociadas con los parámetros indicados.
        /// </summary>
        public CrmCuentasAsociadas(long idCuenta, long idCuentaAsociada, long idCuentaTipo, string comentario)
        {
            // Stored as given. A null comentario stays null, unlike the empty string set by the
            // parameterless constructor.
            this.idCuenta = idCuenta;
            this.idCuentaAsociada = idCuentaAsociada;
            this.idCuentaTipo = idCuentaTipo;
            this.comentario = comentario;
        }
        /// <summary>
        /// IdCuenta - Id de la cuenta.
        /// </summary>        
        [ValidateRequired("El campo IdCuenta es obligatorio.")]
        [ValidateMaxLength(10, "El largo del campo IdCuenta no puede superar 10 dígitos.")]
        [DataMember(Name = "AccountId", Order = 10)]
        public long IdCuenta
        {
            get
            {
                return idCuenta;
            }
            set
            {
                if (idCuenta != value)
                {
                    idCuenta = value;
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuenta");
                }
            }
        }
        /// <summary>
        /// IdCuentaAsociada - Id de la cuenta a asociar.
        /// </summary>        
        [ValidateRequired("El campo IdCuentaAsociada es obligatorio.")]
        [ValidateMaxLength(10, "El largo del campo IdCuentaAsociada no puede superar 10 dígitos.")]
        [DataMember(Name = "AssociatedAccountId", Order = 20)]
        public long IdCuentaAsociada
        {
            get
            {
                return idCuentaAsociada;
            }
            set
            {
                if (idCuentaAsociada != value)
                {
                    idCuentaAsociada = value;
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuentaAsociada");
                }
            }
        }
        /// <summary>
        /// IdCuentaTipo - Id del tipo de relación de la cuenta.
        /// </summary>        
        [ValidateRequired("El campo IdCuentaTipo es obligatorio.")]
        [ValidateMaxLength(10, "El largo del campo IdCuentaTipo no puede superar 10 dígitos.")]
        [DataMember(Name = "AccountTypeId", Order = 30)]
        public long IdCuentaTipo
        {
            get
            {
                return idCuentaTipo;
            }
            set
            {
                // Not a key field. Changing the relationship type marks the object Modified but
                // leaves IsKeyChanged as it was.
                if (idCuentaTipo != value)
                {
                    idCuentaTipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuentaTipo");
                }
            }
        }
        /// <summary>
        /// Comentario - Texto alfanumérico que describa la relación.
        /// </summary>        
        [DataMember(Name = "Comment", Order = 40)]
        public string Comentario
        {
            get
            {
                return comentario;
            }
            set
            {
                if (comentario != value)
                {
                    comentario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }
        /// <summary>
        /// CuentaAsociada_NombreCompuesto - Campo no almacenado pero es útil para mostrar en una grilla el resultado de una búsqueda.
        /// </summary>        
        [DataMember]
        public string CuentaAsociada_NombreCompuesto { get; set; }
        /// <summary>
        /// Comparata las claves para saber si dos objetos son iguales.
        /// </summary>
        /// <param name="obj">Objeto a comparar.</param>
        public override bool Equals(object obj)
        {
            // Only IdCuenta and IdCuentaAsociada decide equality. Two links between the same
            // accounts with different IdCuentaTipo compare equal.
            return (obj is CrmCuentasAsociadas && this.idCuenta.Equals(((CrmCuentasAsociadas)obj).idCuenta) && this.idCuentaAsociada.Equals(((CrmCuentasAsociadas)obj).IdCuentaAsociada));
        }
        /// <summary>
        /// Obtiene el código hash del objeto a partir de las claves.
        /// </summary>
        public override int GetHashCode()
        {
            // Combines the same two keys as Equals, so equal objects hash alike. The sum wraps on
            // overflow in an unchecked context.
            return this.idCuenta.ToString().GetHashCode() + this.idCuentaAsociada.GetHashCode();
        }
        /// <summary>
        /// Devuelve un objeto nuevo con los datos del objeto clonado.
        /// </summary>
        public CrmCuentasAsociadas Clone()
        {
            return (CrmCuentasAsociadas)GetClone();
        }
        /// <summary>
        /// Hace una copia MUY superficial de solo algunos miembros.
        /// </summary>
        /// <param name="objBO">Objeto a transferir.</param>
        public override void Copy(BusinessObject objBO)
        {
            // A null objBO fails with NullReferenceException on the next line. A different
            // BusinessObject type throws InvalidCastException.
            CrmCuentasAsociadas ItemOrigen = (CrmCuentasAsociadas)objBO;
            // Each setter runs, so differing values mark this object Modified and differing keys
            // set IsKeyChanged. CuentaAsociada_NombreCompuesto is not copied and keeps this
            // object's value.
            this.IdCuenta = ItemOrigen.idCuenta;
            this.IdCuentaAsociada = ItemOrigen.IdCuentaAsociada;
            this.IdCuentaTipo = ItemOrigen.IdCuentaTipo;
            this.Comentario = ItemOrigen.Comentario;
        }
    }
}
