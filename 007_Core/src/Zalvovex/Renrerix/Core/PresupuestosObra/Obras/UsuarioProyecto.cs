/*
 * Pairs a code with a name and builds a display string from both, with the code alone as the key
 * for Equals and GetHashCode. Setters record a modification only for a real change, and the code
 * setter also sets IsKeyChanged. IsValid clears external errors before delegating to the base
 * validation.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System;
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Namespace = "Core")]
    public class UsuarioProyecto : BusinessObject
    {
        private string codigo;
        private string nombre;
        /// <summary>
        /// Overwritten on every read of NombreCompuesto.
        /// </summary>
        private string _NombreCompuesto = string.Empty;
        public UsuarioProyecto()
        {
            codigo = string.Empty;
            nombre = string.Empty;
        }

        public UsuarioProyecto(string codigo, string nombre)
        {
            this.codigo = codigo;
            this.nombre = nombre;
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "userId", Order = 45)]
        public string Codigo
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
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "name", Order = 45)]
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
        /// All three data members share Order 45, so the data contract serializer orders them
        /// alphabetically by their serialized names among themselves.
        /// </summary>
        [DataMember(Name = "readonly_nameAndId", Order = 45)]
        public string NombreCompuesto
        {
            get
            {
                // Built on each read. For example, Nombre "Ventas" and Codigo "V01" give "Ventas
                // [V01]". A value passed to the setter, including one set during deserialization,
                // lasts only until the next read.
                this._NombreCompuesto = this.Nombre + " [" + this.Codigo + "]";
                return _NombreCompuesto;
            }

            set
            {
                _NombreCompuesto = value;
            }
        }
        public override bool Equals(object obj)
        {
            // Equal when the codes match; names are ignored.
            return obj is UsuarioProyecto && this.codigo.Equals(((UsuarioProyecto)obj).Codigo);
        }

        public override int GetHashCode()
        {
            return this.codigo.GetHashCode();
        }

        /// <summary>
        /// Uses the setters, so a differing code marks the object modified and key-changed, and a
        /// differing name marks it modified.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            UsuarioProyecto c = (UsuarioProyecto)objBO;
            this.Codigo = c.Codigo;
            this.Nombre = c.Nombre;
        }

        /// <summary>
        /// Calls CleanExternalErrors first and then returns the result of the base validation.
        /// </summary>
        public override bool IsValid()
        {
            CleanExternalErrors();
            return base.IsValid();
        }
    }
}
