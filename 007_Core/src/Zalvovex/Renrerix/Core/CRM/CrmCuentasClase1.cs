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
    /// Datos de las cuentas de tipo 'Clase 1'.
    /// </summary>
    [DataContract]                                                     //Data que habilita la serialización e indica que la clase es serializable.
    public class CrmCuentasClase1 : BusinessObject                  //extender con BusinessObject
    {
        /// <summary>
        /// No Name is given on the contract or on the members, so the wire names are the class and
        /// property names. Renaming either one changes the serialized form.
        /// </summary>
        private long codigo;
        private string nombre;
        private Boolean activo;
        /// <summary>
        /// Construye e inicializa una nueva instancia de la entidad CrmCuentasClase1.
        /// </summary>
        public CrmCuentasClase1()
        {
            codigo = 0;
            nombre = string.Empty;
            // New entries start active.
            activo = true;
        }
        /// <summary>
        /// Codigo - Código de la clase 1.
        /// </summary>        
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;                                                //se usa sólo para campos clave. podría ser utilizado por algún método de Save() del controlador y provocar un excepción.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }
        /// <summary>
        /// Nombre - Nombre de la clase 1.
        /// </summary>        
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Nombre
        {
            get
            {
                return nombre;
            }
            set
            {
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }
        /// <summary>
        /// Activo - Es ACTIVO para las pantallas de altas y edición.
        /// </summary>        
        [DataMember]
        public Boolean Activo
        {
            get
            {
                return activo;
            }
            set
            {
                if (activo != value)
                {
                    activo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }
        /// <summary>
        /// Comparata las claves para saber si dos objetos son iguales.
        /// </summary>
        /// <param name="obj">Objeto a comparar.</param>
        public override bool Equals(object obj)
        {
            // Equality rests on Codigo alone, and Nombre and Activo are ignored. Null or another
            // type yields false.
            return (obj is CrmCuentasClase1 && this.codigo.Equals(((CrmCuentasClase1)obj).Codigo));
        }
        /// <summary>
        /// Obtiene el código hash del objeto a partir de las claves.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes only the text of Codigo, matching Equals, so equal objects hash alike.
            return this.codigo.ToString().GetHashCode();
        }
        /// <summary>
        /// Devuelve un objeto nuevo con los datos del objeto clonado.
        /// </summary>
        public CrmCuentasClase1 Clone()
        {
            return (CrmCuentasClase1)GetClone();
        }
        /// <summary>
        /// Hace una copia MUY superficial de solo algunos miembros.
        /// </summary>
        /// <param name="objBO">Objeto a transferir.</param>
        public override void Copy(BusinessObject objBO)
        {
            // Values go through the setters, so a differing Codigo sets IsKeyChanged and any
            // differing value marks this object Modified. A null objBO fails with
            // NullReferenceException on the next line.
            CrmCuentasClase1 ItemOrigen = (CrmCuentasClase1)objBO;
            this.Codigo = ItemOrigen.Codigo;
            this.Nombre = ItemOrigen.Nombre;
            this.Activo = ItemOrigen.Activo;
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
