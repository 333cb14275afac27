/*
 * Describes one file type, identified by the integer IdTipoArchivo, with a text description and a
 * flag named TipoVencimiento. The setters skip identical values and report each real change
 * through ChangePersistenceState. Only an IdTipoArchivo change also raises IsKeyChanged. Equality
 * and hashing rest on IdTipoArchivo alone, so two instances with different descriptions but the
 * same id are treated as the same type.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract]
    public class TipoArchivo : BusinessObject
    {
        private string descripcion; private int idTipoArchivo; private bool tipoVencimiento;

        public TipoArchivo()
        {
            descripcion = string.Empty;
            idTipoArchivo = 0;
            tipoVencimiento = false;
        }
        /// <summary>
        /// Writes the fields directly, so a freshly built instance has no persistence-state change
        /// recorded, unlike setting the properties afterwards.
        /// </summary>
        public TipoArchivo(string descripcion, int idTipoArchivo, bool tipoVencimiento)
        {
            this.descripcion = descripcion; this.idTipoArchivo = idTipoArchivo; this.tipoVencimiento = tipoVencimiento;
        }


        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "descripcion");
                }
            }
        }
        [DataMember]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int IdTipoArchivo
        {
            get { return idTipoArchivo; }
            set
            {
                if (idTipoArchivo != value)
                {
                    idTipoArchivo = value;
                    // The id is the identity used by Equals, so changing it flags the key as
                    // changed besides marking the object Modified.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "idTipoArchivo");
                }
            }
        }
        [DataMember]
        public bool TipoVencimiento
        {
            get { return tipoVencimiento; }
            set
            {
                if (tipoVencimiento != value)
                {
                    tipoVencimiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "tipoVencimiento");
                }
            }
        }

        #region Public Members: Methods
        public override bool Equals(object obj)
        {
            if (!(obj is TipoArchivo)) return false;

            // Only the id is compared; Descripcion and TipoVencimiento play no part.
            return (this.idTipoArchivo.Equals(((TipoArchivo)obj).idTipoArchivo));
        }

        public override int GetHashCode()
        {
            // Hashes the id's decimal text, e.g. 12 hashes as "12". Equal ids give equal strings,
            // which keeps this consistent with Equals.
            return this.idTipoArchivo.ToString().GetHashCode();

        }

        public TipoArchivo Clone()
        {
            return (TipoArchivo)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException when objBO is another subtype. Assigning through the
        /// properties means only fields that actually differ raise the Modified state, and a
        /// differing id also raises IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            TipoArchivo cast = (TipoArchivo)objBO;
            this.Descripcion = cast.Descripcion;
            this.IdTipoArchivo = cast.IdTipoArchivo;
            this.TipoVencimiento = cast.TipoVencimiento;
        }
        #endregion Public Members: Methods
    }
}
