/*
 * Defines one tax regime identified by a short Codigo, with a description, four rates (percentage,
 * surcharge, IGIC and withholding) each validated to lie between 0 and 100, and a non-deductible
 * flag. The data contract exposes English member names in a fixed order. The non-deductible flag
 * is stored as the text IvaNoDeduc, which is not a data member, and is serialized through the
 * boolean EstadoIvaNoDeduc that converts between "S"/"N" and true/false. Equality and hashing use
 * Codigo only.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract(Name = "TaxRegime", Namespace = "Core")]
    public class TipoIva : BusinessObject
    {
        private string codigo; private string descripcion; private decimal porcentaje; private decimal recargo; private decimal iGIC; private string ivaNoDeduc;
        private decimal retencion; private bool estadoIvaNoDeduc;
        /// <summary>
        /// Backing value for NombreCompuesto, rebuilt on every read.
        /// </summary>
        private string _NombreCompuesto = string.Empty;
        /// <summary>
        /// The non-deductible text starts empty, which EstadoIvaNoDeduc reads as false.
        /// </summary>
        public TipoIva()
        {
            codigo = string.Empty;
            descripcion = string.Empty;
            porcentaje = 0;
            recargo = 0;
            iGIC = 0;
            ivaNoDeduc = string.Empty;
            retencion = 0;
        }
        public TipoIva(string codigo, string descripcion, decimal porcentaje, decimal recargo, decimal iGIC, string ivaNoDeduc, decimal retencion)
        {
            this.codigo = codigo; this.descripcion = descripcion; this.porcentaje = porcentaje; this.recargo = recargo; this.iGIC = iGIC; this.ivaNoDeduc = ivaNoDeduc;
            this.retencion = retencion;
        }


        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco")]
        [DataMember(Name = "TaxId", Order = 10)]
        public string Codigo
        {
            get { return codigo; }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    // Codigo is the identity used by Equals and GetHashCode, so changing it flags
                    // the key as changed.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [ValidateNotBlankString("La Descripción no puede quedar en blanco")]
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

        [ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")]
        [ValidatePositiveNumber(true, "El porcentaje no puede ser negativo")]
        [ValidateMaxValue(100d, "El porcentaje asignado está fuera del rango permitido")]
        [DataMember(Name = "Percent", Order = 30)] 
        public decimal Porcentaje
        {
            get { return porcentaje; }
            set
            {
                if (porcentaje != value)
                {
                    porcentaje = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Porcentaje");
                }
            }
        }

        [ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")]
        [ValidatePositiveNumber(true, "El recargo no puede ser negativo")]
        [ValidateMaxValue(100d, "El recargo asignado está fuera del rango permitido")]
        [DataMember(Name = "Surcharge", Order = 40)]
        public decimal Recargo
        {
            get { return recargo; }
            set
            {
                if (recargo != value)
                {
                    recargo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Recargo");
                }
            }
        }

        [ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")] 
        [ValidatePositiveNumber(true, "El IGIC no puede ser negativo")]
        [ValidateMaxValue(100d, "El IGIC asignado está fuera del rango permitido")]
        [DataMember(Name = "IGIC", Order = 50)]
        public decimal IGIC
        {
            get { return iGIC; }
            set
            {
                if (iGIC != value)
                {
                    iGIC = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IGIC");
                }
            }
        }

        [ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")]
        [ValidatePositiveNumber(true, "La retención no puede ser negativa")]
        [ValidateMaxValue(100d, "La retención asignada está fuera del rango permitido")] 
        [DataMember(Name = "Deduction", Order = 60)]
        public decimal Retencion
        {
            get { return retencion; }
            set
            {
                if (retencion != value)
                {
                    retencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Retencion");
                }
            }
        }
        /// <summary>
        /// This text is not a data member, so it travels only as EstadoIvaNoDeduc.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string IvaNoDeduc
        {
            get { return ivaNoDeduc; }
            set
            {
                if (ivaNoDeduc != value)
                {
                    ivaNoDeduc = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IvaNoDeduc");
                }
            }
        }
        [DataMember(Name = "VatNotDeductible", Order = 80)]
        public bool EstadoIvaNoDeduc
        {
            get
            {
                // Only the exact text "S" gives true; null, empty, "N" or any other value gives
                // false.
                if (ivaNoDeduc!=null && ivaNoDeduc.Equals("S"))
                    return true;
                else
                    return false;
            }
            // Writes "S" or "N" straight to the field without the IvaNoDeduc setter. The state
            // change is recorded on every assignment, even when the flag already had that value.
            set
            {
                if (value == true)
                    ivaNoDeduc="S";
                else
                    ivaNoDeduc="N";

                ChangePersistenceState(PersistenceStateEnum.Modified, "EstadoIvaNoDeduc");
            }
        }

        #region [Propiedades que no pertenecen a la tabla]
        /// <summary>
        /// Order 21 serializes this right after Description (20). The value is always rebuilt from
        /// Descripcion and Codigo, so anything assigned to it is dropped.
        /// </summary>
        [DataMember(Name = "readonly_FullNameAndId", Order = 21)]
        public string NombreCompuesto
        {
            get
            {
                // For example, Descripcion "General" and Codigo "G1" give "General [G1]".
                _NombreCompuesto = this.Descripcion + " [" + this.Codigo + "]";
                return _NombreCompuesto;
            }
            set
            {
            }
        }
        #endregion

        #region Public Members: Methods
        public override bool Equals(object obj)
        {
            if (!(obj is TipoIva)) return false;

            // Only the code decides equality; regimes with the same code but different rates
            // compare as equal.
            return (this.codigo.Equals(((TipoIva)obj).Codigo));
        }

        public override int GetHashCode()
        {
            return this.codigo.GetHashCode();

        }

        public TipoIva Clone()
        {
            return (TipoIva)GetClone();
        }

        /// <summary>
        /// Throws InvalidCastException for another subtype. The flag is copied through IvaNoDeduc
        /// as text, which EstadoIvaNoDeduc then reflects.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            TipoIva cast = (TipoIva)objBO;
            this.Codigo = cast.Codigo;
            this.Descripcion = cast.Descripcion;
            this.Porcentaje = cast.Porcentaje;
            this.Recargo = cast.Recargo;
            this.IGIC = cast.IGIC;
            this.IvaNoDeduc = cast.IvaNoDeduc;
            this.Retencion = cast.Retencion;
        }
        #endregion Public Members: Methods
    }
}
