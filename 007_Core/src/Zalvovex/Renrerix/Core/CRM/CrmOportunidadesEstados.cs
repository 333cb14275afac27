/*
 * Describes one opportunity state as an id, a name and an Activo flag, plus a display text built
 * from the name and id. Both the id and the name count as key: their setters raise IsKeyChanged,
 * and Equals and GetHashCode use exactly these two values. The three persisted setters report real
 * changes to the BusinessObject base, and Copy moves those three values through them.
 */
namespace Zalvovex.Renrerix.Core.CRM
{        
    using System;
    using Zalvovex.Renrerix.Core.CRM;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    
        
    [DataContract]   
    public class CrmOportunidadesEstados : BusinessObject
    {
        #region Atributos
        private long idOportunidadEstado;
        private string nombre;
        private bool activo;
        //CAMPOS CALCULADOS
        private string _NombreCompuesto = string.Empty;
        #endregion        
        #region Constructores

        public CrmOportunidadesEstados()
        { 
            this.idOportunidadEstado = 0;
            this.nombre = string.Empty;
            // A new state starts active. The parameterized constructor instead takes Activo from
            // its caller and bypasses the setters.
            this.activo = true;
        }

        public CrmOportunidadesEstados(long idOportunidadEstado, string nombre, bool activo)
        {
            this.idOportunidadEstado = idOportunidadEstado;
            this.nombre = nombre;
            this.activo = activo;
        }
        #endregion
        #region Properties 

        [EvilAttributes.ValidateRequired("Identificador de Estado: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Estado: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidadEstado
        { 
            get
            { 
                return this.idOportunidadEstado; 
            }
            set
            {
                if (this.idOportunidadEstado != value)
                { 
                    this.idOportunidadEstado = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadEstado");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Nombre:Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(100, "Nombre: El largo no puede superar 100 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("Nombre: El Código no puede quedar en blanco.")]
        [DataMember]
        public string Nombre
        { 
            get
            { 
                return this.nombre; 
            }
            set
            {
                if (this.nombre != value)
                { 
                    this.nombre = value;
                    // Nombre counts as part of the key here, which matches its role in Equals and
                    // GetHashCode.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }
        
        [DataMember]
        public bool Activo
        { 
            get
            { 
                return this.activo; 
            }
            set
            {
                if (this.activo != value)
                { 
                    this.activo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }
        [DataMember]
        public string NombreCompuesto
        {
            get
            {
                // The text is rebuilt on every read, so a value given to the setter is replaced at
                // the next get. With Nombre "Abierta" and id 3, the result is "Abierta [3]".
                this._NombreCompuesto = this.Nombre + " [" + this.IdOportunidadEstado + "]";
                return this._NombreCompuesto;
            }
            // Stores the value only until the next read overwrites it, and does not change the
            // persistence state.
            set { this._NombreCompuesto = value; }
        }

        #endregion
        #region Metodos

        public override bool Equals(object obj)
        {
            if (!(obj is CrmOportunidadesEstados))
            { 
                return false;
            }

            // Two states are equal only when both the id and the name match. The string comparison
            // is ordinal and case-sensitive, so "Abierta" and "abierta" differ.
            return this.idOportunidadEstado.Equals(((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesEstados)obj).IdOportunidadEstado) && this.nombre.Equals(((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesEstados)obj).Nombre);
        }

        public override int GetHashCode()
        {
            // Sums the hash of the id's decimal text and the name's hash, so equal objects, which
            // share both values, get the same result.
            return (this.idOportunidadEstado).ToString().GetHashCode() + (this.nombre).GetHashCode();
        }

        public CrmOportunidadesEstados Clone()
        {
            return ((CrmOportunidadesEstados)(this.GetClone()));
        }

        public override void Copy(BusinessObject objBO)
        {
            CrmOportunidadesEstados tmp = ((CrmOportunidadesEstados)(objBO));
            this.IdOportunidadEstado = tmp.IdOportunidadEstado;
            // Passes through the setters, so a differing name raises IsKeyChanged just as a
            // differing id does. NombreCompuesto is not copied, but it follows from the copied
            // values on its next read.
            this.Nombre = tmp.Nombre;
            this.Activo = tmp.Activo;
        }

        #endregion
    }
}
