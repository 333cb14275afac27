/*
 * Holds one invoice line tied to a reception: a six-part key (company, invoice type, supplier,
 * invoice number, date and line number) plus reception number, date and counter, and reception
 * amounts in base and origin currency, with and without tax. Persisted setters compare first, then
 * call ChangePersistenceState with Modified, and the key setters also raise IsKeyChanged. Equals
 * and GetHashCode use only the six key values, so two lines with the same key are equal whatever
 * their amounts. Clone delegates to the base GetClone, and Copy moves every persisted value
 * through the setters.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
    /// <summary>
    /// Wire names such as CompanyId, SupplierId and LineId differ from the C# property names; the
    /// DataMember Order values fix their sequence.
    /// </summary>
    [DataContract(Name = "ReceptionInvoiceLine", Namespace = "Core")]
    public class FacturaDeRecepcionLin : BusinessObject
    {
        /// <summary>
        /// The first six fields form the key that Equals and GetHashCode compare.
        /// </summary>
        private string codEmpresa;
        private string tipoFactura;
        private int codProveedor;
        private string nroFactura;
        private DateTime fecha;
        private int nroLinea;
        private string nroRecepcion;
        private DateTime fechaRecepcion;
        private long contRecepcion;
        private decimal importeMonedaBaseRecepcion;
        private decimal importeMonedaOrigenRecepcion;
        private decimal importeMonedaBaseRecepcionConImp;
        private decimal importeMonedaOrigenRecepcionConImp;

        /// <summary>
        /// Sets strings empty, numbers zero and both dates to DateUtil.MinValue; the two with-tax
        /// amounts keep decimal's default of zero. Fields are written directly, so nothing is
        /// marked modified.
        /// </summary>
        public FacturaDeRecepcionLin()
            : base()
        {
            this.codEmpresa = string.Empty;
            this.tipoFactura = string.Empty;
            this.codProveedor = 0;
            this.nroFactura = string.Empty;
            this.fecha = DateUtil.MinValue;
            this.nroLinea = 0;
            this.nroRecepcion = string.Empty;
            this.fechaRecepcion = DateUtil.MinValue;
            this.contRecepcion = 0;
            this.importeMonedaBaseRecepcion = 0;
            this.importeMonedaOrigenRecepcion = 0;
        }


        /// <summary>
        /// Writes every field except the two with-tax amounts and ImgCCosto directly, so no
        /// IsKeyChanged or ChangePersistenceState call happens while building.
        /// </summary>
        public FacturaDeRecepcionLin(string codEmpresa, string tipoFactura, int codProveedor, string nroFactura, DateTime fecha, int nroLinea, string nroRecepcion, DateTime fechaRecepcion, long contRecepcion, decimal importeMonedaBaseRecepcion, decimal importeMonedaOrigenRecepcion)
        {
            this.codEmpresa = codEmpresa;
            this.tipoFactura = tipoFactura;
            this.codProveedor = codProveedor;
            this.nroFactura = nroFactura;
            this.fecha = fecha;
            this.nroLinea = nroLinea;

            this.nroRecepcion = nroRecepcion;
            this.fechaRecepcion = fechaRecepcion;
            this.contRecepcion = contRecepcion;

            this.importeMonedaBaseRecepcion = importeMonedaBaseRecepcion;
            this.importeMonedaOrigenRecepcion = importeMonedaOrigenRecepcion;
        }

        /// <summary>
        /// Key property: a different value raises IsKeyChanged and records a CodEmpresa
        /// modification; the same value does nothing.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "CompanyId", Order = 10)]
        public string CodEmpresa
        {
            get
            {
                return codEmpresa;
            }
            set
            {
                if (this.codEmpresa != value)
                {
                    this.codEmpresa = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "InvoiceType", Order = 20)]
        public string TipoFactura
        {
            get
            {
                return tipoFactura;
            }
            set
            {
                if (this.tipoFactura != value)
                {
                    this.tipoFactura = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFactura");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "SupplierId", Order = 30)]
        public int CodProveedor
        {
            get
            {
                return codProveedor;
            }
            set
            {
                if (this.codProveedor != value)
                {
                    this.codProveedor = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "InvoiceNumber", Order = 40)]
        public string NroFactura
        {
            get
            {
                return nroFactura;
            }
            set
            {
                if (this.nroFactura != value)
                {
                    this.nroFactura = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
                }
            }
        }

        /// <summary>
        /// Key date; DateTime != also compares the time, so a change only in the time still counts
        /// as a key change.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "InvoiceDate", Order = 50)]
        public DateTime Fecha
        {
            get
            {
                return fecha;
            }
            set
            {
                if (this.fecha != value)
                {
                    this.fecha = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember(Name = "LineId", Order = 60)]
        public int NroLinea
        {
            get
            {
                return nroLinea;
            }
            set
            {
                if (this.nroLinea != value)
                {
                    this.nroLinea = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroLinea");
                }
            }
        }

        /// <summary>
        /// From here the setters record modifications without raising IsKeyChanged, since these
        /// fields are outside the key.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "ReceptionNumer", Order = 70)]
        public string NroRecepcion
        {
            get
            {
                return nroRecepcion;
            }
            set
            {
                if (this.nroRecepcion != value)
                {
                    this.nroRecepcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroRecepcion");
                }
            }
        }

        [DataMember(Name = "ReceptionDate", Order = 80)]
        public DateTime FechaRecepcion
        {
            get
            {
                return fechaRecepcion;
            }
            set
            {
                if (this.fechaRecepcion != value)
                {
                    this.fechaRecepcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaRecepcion");
                }
            }
        }

        /// <summary>
        /// Has no DataMember, so the reception counter is tracked for persistence but not
        /// serialized.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public long ContRecepcion
        {
            get
            {
                return contRecepcion;
            }
            set
            {
                if (this.contRecepcion != value)
                {
                    this.contRecepcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContRecepcion");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "ReceptionLegalCurrencyAmount", Order = 100)]
        public decimal ImporteMonedaBaseRecepcion
        {
            get
            {
                return importeMonedaBaseRecepcion;
            }
            set
            {
                if (this.importeMonedaBaseRecepcion != value)
                {
                    this.importeMonedaBaseRecepcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaBaseRecepcion");
                }
            }
        }

        /// <summary>
        /// Neither constructor sets this or the origin-currency with-tax amount, so both start at
        /// zero.
        /// </summary>
        [DataMember(Name = "ReceptionLegalCurrencyAmountWithTax", Order = 110)]
        public decimal ImporteMonedaBaseRecepcionConImp
        {
            get
            {
                return importeMonedaBaseRecepcionConImp;
            }
            set
            {
                if (this.importeMonedaBaseRecepcionConImp != value)
                {
                    this.importeMonedaBaseRecepcionConImp = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaBaseRecepcionConImp");
                }
            }
        }

        /// <summary>
        /// Has no DataMember, and its setter calls OnPropertyChanged rather than
        /// ChangePersistenceState. The constructors, Copy, Equals and GetHashCode all leave it out.
        /// </summary>
        private string imgCCosto;
        public string ImgCCosto
        {
            get { return imgCCosto; }
            set
            {
                if (imgCCosto != value)
                {
                    imgCCosto = value;  
                    OnPropertyChanged("ImgCCosto");
                }
            }
        }
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "ReceptionOriginCurrencyAmount", Order = 120)]
        public decimal ImporteMonedaOrigenRecepcion
        {
            get
            {
                return importeMonedaOrigenRecepcion;
            }
            set
            {
                if (this.importeMonedaOrigenRecepcion != value)
                {
                    this.importeMonedaOrigenRecepcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaOrigenRecepcion");
                }
            }
        }

        [DataMember(Name = "ReceptionOriginCurrencyAmountWithTax", Order = 130)]
        public decimal ImporteMonedaOrigenRecepcionConImp
        {
            get
            {
                return importeMonedaOrigenRecepcionConImp;
            }
            set
            {
                if (this.importeMonedaOrigenRecepcionConImp != value)
                {
                    this.importeMonedaOrigenRecepcionConImp = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaOrigenRecepcionConImp");
                }
            }
        }

        /// <summary>
        /// Compares only the six key parts by value, so lines with the same key but different
        /// reception data or amounts are equal. A null or foreign obj fails the is test and returns
        /// false before any cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is FacturaDeRecepcionLin) &&
                (
                this.codEmpresa.Equals(((FacturaDeRecepcionLin)obj).CodEmpresa)
                && this.tipoFactura.Equals(((FacturaDeRecepcionLin)obj).TipoFactura)
                && this.codProveedor.Equals(((FacturaDeRecepcionLin)obj).CodProveedor)
                && this.nroFactura.Equals(((FacturaDeRecepcionLin)obj).NroFactura)
                && this.fecha.Equals(((FacturaDeRecepcionLin)obj).Fecha)
                && this.nroLinea.Equals(((FacturaDeRecepcionLin)obj).NroLinea));
        }

        /// <summary>
        /// Adds the hashes of the same six key parts Equals uses, so equal lines hash alike. The
        /// sum wraps on overflow under C#'s default unchecked arithmetic; numbers and the date are
        /// hashed through their ToString text.
        /// </summary>
        public override int GetHashCode()
        {
            return this.codEmpresa.GetHashCode()
                    + this.tipoFactura.GetHashCode()
                    + this.codProveedor.ToString().GetHashCode()
                    + this.nroFactura.GetHashCode()
                    + this.fecha.ToString().GetHashCode()
                    + this.nroLinea.ToString().GetHashCode()
                    ;
        }
       
        /// <summary>
        /// Typed wrapper over the base GetClone; the cast throws if GetClone returns another type.
        /// </summary>
        public FacturaDeRecepcionLin Clone()
        {
            return (FacturaDeRecepcionLin)this.GetClone();
        }

        /// <summary>
        /// Casts objBO, so another BusinessObject type throws InvalidCastException. Values pass
        /// through the setters, so only differing fields are marked Modified, and a differing key
        /// part raises IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {

            FacturaDeRecepcionLin objFacturaDeRecepcionLin = (FacturaDeRecepcionLin)objBO;

            this.CodEmpresa = objFacturaDeRecepcionLin.CodEmpresa;
            this.TipoFactura = objFacturaDeRecepcionLin.TipoFactura;
            this.CodProveedor = objFacturaDeRecepcionLin.CodProveedor;
            this.NroFactura = objFacturaDeRecepcionLin.NroFactura;
            this.Fecha = objFacturaDeRecepcionLin.Fecha;
            this.NroLinea = objFacturaDeRecepcionLin.NroLinea;
            // Reception data and the four amounts follow; ImgCCosto is not copied.
            this.NroRecepcion = objFacturaDeRecepcionLin.NroRecepcion;
            this.FechaRecepcion = objFacturaDeRecepcionLin.FechaRecepcion;
            this.ContRecepcion = objFacturaDeRecepcionLin.ContRecepcion;
            this.ImporteMonedaBaseRecepcion = objFacturaDeRecepcionLin.ImporteMonedaBaseRecepcion;
            this.ImporteMonedaOrigenRecepcion = objFacturaDeRecepcionLin.ImporteMonedaOrigenRecepcion;
            this.ImporteMonedaBaseRecepcionConImp = objFacturaDeRecepcionLin.ImporteMonedaBaseRecepcionConImp;
            this.ImporteMonedaOrigenRecepcionConImp = objFacturaDeRecepcionLin.ImporteMonedaOrigenRecepcionConImp;
        }
    }
}
