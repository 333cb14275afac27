/*
 * Holds one invoice tax line: a tax code, a description, an amount, a tax amount, a taxable base
 * and a tax percentage. It is exposed as a data contract named InvoiceTax in the "Core" namespace.
 * Each setter assigns only when the value differs and then raises OnPropertyChanged with the
 * property name. Copy pulls all six values from another instance through those setters, so a copy
 * notifies only for values that actually change.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Facturas
{
    [DataContract(Namespace = "Core", Name = "InvoiceTax")]
    public class ImpuestoFactura : BusinessObject
    {
        #region Propiedades
        private string codigoIva;

        /// <summary>
        /// Order values 10 to 60 fix the serialized element order. The Name values are the contract
        /// names, so renaming a C# property keeps the wire format, but changing a Name breaks it.
        /// </summary>
        [DataMember(Name = "TaxId", Order = 10)]
        public string CodigoIva
        {
            get
            {
                return codigoIva;
            }
            set
            {
                if (codigoIva != value)
                {
                    codigoIva = value;
                    OnPropertyChanged("CodigoIva");
                }
            }
        }

        private string descripcion;

        [DataMember(Name = "Description", Order = 20)]
        public string Descripcion
        {
            get
            {
                return descripcion;
            }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    OnPropertyChanged("Descripcion");
                }
            }
        }

        private decimal importe;

        [DataMember(Name = "Amount", Order = 30)]
        public decimal Importe
        {
            get
            {
                return importe;
            }
            set
            {
                // decimal != compares by value, so setting 1.00m over a stored 1.0m counts as
                // equal: no notification fires and the stored scale stays at one decimal place.
                if (importe != value)
                {
                    importe = value;
                    OnPropertyChanged("Importe");
                }
            }
        }

        private decimal importeIva;

        [DataMember(Name = "TaxAmount", Order = 40)]
        public decimal ImporteIva
        {
            get
            {
                return importeIva;
            }
            set
            {
                if (importeIva != value)
                {
                    importeIva = value;
                    OnPropertyChanged("ImporteIva");
                }
            }
        }

        private decimal importeBaseImponible;

        /// <summary>
        /// Serialized as TotalAmount, not under the property name, so clients of the contract only
        /// see TotalAmount.
        /// </summary>
        [DataMember(Name = "TotalAmount", Order = 50)]
        public decimal ImporteBaseImponible
        {
            get
            {
                return importeBaseImponible;
            }
            set
            {
                if (importeBaseImponible != value)
                {
                    importeBaseImponible = value;
                    OnPropertyChanged("ImporteBaseImponible");
                }
            }
        }

        private decimal porcentajeIva; 
        [DataMember(Name = "TaxPercentage", Order = 60)]
        public decimal PorcentajeIva
        {
            get
            {
                return porcentajeIva;
            }
            set
            {
                if (porcentajeIva != value)
                {
                    porcentajeIva = value;
                    OnPropertyChanged("PorcentajeIva");
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes the backing fields directly, so building an instance raises no OnPropertyChanged.
        /// Strings start empty rather than null.
        /// </summary>
        public ImpuestoFactura()
        {
            codigoIva = string.Empty;
            descripcion = string.Empty;
            importe = 0;
            importeBaseImponible = 0;
            importeIva = 0;
            porcentajeIva = 0;
        }

        #region Copia
        /// <summary>
        /// The cast throws InvalidCastException if objBO is another BusinessObject type, and a null
        /// objBO fails at the first property read. Assigning through the properties raises
        /// OnPropertyChanged once for each value that differs, in the order listed.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ImpuestoFactura objDTO = (ImpuestoFactura)objBO;
            this.CodigoIva = objDTO.CodigoIva;
            this.Descripcion = objDTO.Descripcion;
            this.Importe = objDTO.Importe;
            this.ImporteIva = objDTO.ImporteIva;
            this.ImporteBaseImponible = objDTO.ImporteBaseImponible;
            this.PorcentajeIva = objDTO.PorcentajeIva;
        }

        #endregion
    }
}
