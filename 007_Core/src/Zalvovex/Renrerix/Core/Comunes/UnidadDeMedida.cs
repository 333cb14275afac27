/*
 * Represents a unit of measure identified by a code of at most three characters, with a
 * description. It is serialized as "UnitOfMeasure" with English member names. The setters record a
 * change only when the value differs, and a code change also flags the key. Equality and hashing
 * use the code alone.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract(Name = "UnitOfMeasure", Namespace = "Core")]
    public class UnidadDeMedida : BusinessObject
    {
        private string codigo; private string descripcion;

        public UnidadDeMedida()
        {
            codigo = string.Empty;
            descripcion = string.Empty;
        }

        /// <summary>
        /// Assigns the fields directly, so no persistence-state change is recorded while building
        /// the object.
        /// </summary>
        public UnidadDeMedida(string codigo, string descripcion)
        {
            this.codigo = codigo; this.descripcion = descripcion;
        }
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "Code", Order = 10)]
        public string Codigo
        {
            get { return codigo; }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    // The code is the identity used by Equals and GetHashCode, so changing it
                    // flags the key as changed.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [ValidateNotBlankString("Descripción no puede quedar en blanco.")]
        [DataMember(Name = "Description", Order = 20)]
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        #region Public Members: Methods
        public override bool Equals(object obj)
        {
            if (!(obj is UnidadDeMedida)) return false;

            // Only the code is compared; two units with the same code but different descriptions
            // are equal.
            return (this.codigo.Equals(((UnidadDeMedida)obj).Codigo));
        }

        public override int GetHashCode()
        {
            return this.codigo.GetHashCode();

        }

        public UnidadDeMedida Clone()
        {
            return (UnidadDeMedida)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException for another subtype. Going through the setters marks only
        /// fields that actually differ.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            UnidadDeMedida cast = (UnidadDeMedida)objBO;
            this.Codigo = cast.Codigo;
            this.Descripcion = cast.Descripcion;
        }
        #endregion Public Members: Methods
    }
}
