/*
 * Holds one estimate of a project: its key (project code and estimate code), a description, the
 * tax data of its additional charges, several flags, the decimal-place settings for prices and
 * quantities, and currency codes. Tracked setters compare first and, only on a real change, call
 * ChangePersistenceState with Modified and the property name; the two key setters also set
 * IsKeyChanged. ObrMonPC feeds EmMonCod. EmMonCod and EmMonDes only raise OnPropertyChanged, so
 * they notify listeners without marking the object modified. Equals and GetHashCode depend on the
 * two key codes alone, and Copy moves the tracked properties through their setters.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    /// <summary>
    /// Serialized under the contract name Estimate; the Order values, not the declaration order,
    /// decide member sequence, and members without DataMember are left out of the contract.
    /// </summary>
    [DataContractAttribute(Namespace = "Core", Name = "Estimate")]
    public class Presupuesto : BusinessObject
    {
        #region "ATRIBUTOS"

        private string obrCod;
        private string tPreCod;      
        private int finNumL;
        private string finIvaLit;
        private decimal finIvaPor;
        private int finIvaLin;
        private decimal finIvaBI;
        private decimal finIvaTot;
        private bool obrTPreCer;
        private bool obrTPreCos;
        private bool tPreAISN;
        private long obrPNumL;
        private int obrCerDec;
        private int obrCosDec;
        private int obrCanDec;
        private int obrPCosDe;
        private int obrPVenDe;
        private string finIvaCod;
        /// <summary>
        /// tPreDes, emMonCod and emMonDes have initializers, so they are empty strings even when a
        /// constructor does not set them; empresa has none and stays null until assigned.
        /// </summary>
        private string tPreDes = string.Empty;
        private string obrMonPC;
        private string emMonCod = string.Empty;
        private string emMonDes = string.Empty;
        private string empresa;

        #endregion

        #region "CONSTRUCCIÓN"
        /// <summary>
        /// Starts with the three flags true and every count, amount and decimal setting at zero,
        /// all written directly so no change is recorded; Empresa and the two Img properties remain
        /// null.
        /// </summary>
        public Presupuesto()
        {
            this.obrCod = string.Empty;
            this.tPreCod = string.Empty;
            this.finNumL = 0;
            this.finIvaLit = string.Empty;
            this.finIvaPor = 0;
            this.finIvaLin = 0;
            this.finIvaBI = 0;
            this.finIvaTot = 0;
            this.obrTPreCer = true;
            this.obrTPreCos = true;
            this.tPreAISN = true;
            this.obrPNumL = 0;
            this.obrCerDec = 0;
            this.obrCosDec = 0;
            this.obrCanDec = 0;
            this.obrPCosDe = 0;
            this.obrPVenDe = 0;
            this.tPreDes = string.Empty;
            this.finIvaCod = string.Empty;
            this.obrMonPC = string.Empty;
        }

        /// <summary>
        /// Arguments map by position onto fields, with tPreDes right after obrPNumL rather than in
        /// field order. Fields are assigned directly, so no change is recorded and the
        /// ObrMonPC-to-EmMonCod copy done by the setter does not happen here; EmMonCod keeps its
        /// empty initial value.
        /// </summary>
        public Presupuesto(string obrCod, string tPreCod, int finNumL, string finIvaLit, decimal finIvaPor,
            int finIvaLin, decimal finIvaBI, decimal finIvaTot, bool obrTPreCer, bool obrTPreCos, bool tPreAISN,
            long obrPNumL, string tPreDes, int ObrCerDec, int ObrCosDec, int ObrCanDec, int ObrPCosDe, int ObrPVenDe, string finIvaCod, string ObrMonPC)
        {
            this.obrCod = obrCod;
            this.tPreCod = tPreCod;
            this.finNumL = finNumL;
            this.finIvaLit = finIvaLit;
            this.finIvaPor = finIvaPor;
            this.finIvaLin = finIvaLin;
            this.finIvaBI = finIvaBI;
            this.finIvaTot = finIvaTot;
            this.obrTPreCer = obrTPreCer;
            this.obrTPreCos = obrTPreCos;
            this.tPreAISN = tPreAISN;
            this.obrPNumL = obrPNumL;
            this.tPreDes = tPreDes;
            this.obrCerDec = ObrCerDec;
            this.obrCosDec = ObrCosDec;
            this.obrCanDec = ObrCanDec;
            this.obrPCosDe = ObrPCosDe;
            this.obrPVenDe = ObrPVenDe;
            this.finIvaCod = finIvaCod;
            this.obrMonPC = ObrMonPC;
        }

        #endregion

        #region "PROPIEDADES"

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Order = 10, Name = "ProjectId")]
        public string ObrCod
        {
            get { return this.obrCod; }
            set
            {
                if (this.obrCod != value)
                {
                    this.obrCod = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        /// <summary>
        /// Only length is checked on this key, while ObrCod also carries required and not-blank
        /// validators; a change here still sets IsKeyChanged.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Order = 20, Name = "EstimateId")]
        public string TPreCod
        {
            get { return this.tPreCod; }
            set 
            {
                if (this.tPreCod != value)
                {
                    this.tPreCod = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TPreCod");
                }
            }
        }

        /// <summary>
        /// Serialized as AddChargesMaxLineNum. As with the other numeric properties, the setter
        /// accepts any value, and limits come only from the validation attributes.
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember(Order = 30, Name = "AddChargesMaxLineNum")]
        public int FinNumL
        {
            get { return this.finNumL; }
            set 
            {
                if (this.finNumL != value)
                {
                    this.finNumL = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinNumL");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember(Order = 40, Name = "AddChargesDescription")]
        public string FinIvaLit
        {
            get { return this.finIvaLit; }
            set 
            {
                if (this.finIvaLit != value)
                {
                    this.finIvaLit = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinIvaLit");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Order = 50, Name = "AddChargesTaxPercentage")]
        public decimal FinIvaPor
        {
            get { return this.finIvaPor; }
            set 
            {
                if (this.finIvaPor != value)
                {
                    this.finIvaPor = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinIvaPor");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember(Order = 60, Name = "AddChargesLineNum")]
        public int FinIvaLin
        {
            get { return this.finIvaLin; }
            set 
            {
                if (this.finIvaLin != value)
                {
                    this.finIvaLin = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinIvaLin");
                }
            }
        }

        /// <summary>
        /// FinIvaBI and FinIvaTot are stored as given; nothing in this class derives the tax total
        /// from the base and FinIvaPor.
        /// </summary>
        [ValidateMaxLength(21, "El largo no puede superar 21 dígitos.")]
        [DataMember(Order = 70, Name = "AddChargesTaxBase")]
        public decimal FinIvaBI
        {
            get { return this.finIvaBI; }
            set 
            {
                if (this.finIvaBI != value)
                {
                    this.finIvaBI = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinIvaBI");
                }
            }
        }

        [ValidateMaxLength(21, "El largo no puede superar 21 dígitos.")]
        [DataMember(Order = 80, Name = "AddChargesTaxes")]
        public decimal FinIvaTot
        {
            get { return this.finIvaTot; }
            set 
            {
                if (this.finIvaTot != value)
                {
                    this.finIvaTot = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinIvaTot");
                }
            }
        }

        /// <summary>
        /// ObrTPreCer and ObrTPreCos serialize as IsCertification and IsCostManagement and default
        /// to true in the parameterless constructor.
        /// </summary>
        [DataMember(Order = 90, Name = "IsCertification")]
        public bool ObrTPreCer
        {
            get { return this.obrTPreCer; }
            set 
            {
                if (this.obrTPreCer != value)
                {
                    this.obrTPreCer = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrTPreCer");
                }
            }
        }

        [DataMember(Order = 100, Name = "IsCostManagement")]
        public bool ObrTPreCos
        {
            get { return this.obrTPreCos; }
            set 
            {
                if (this.obrTPreCos != value)
                {
                    this.obrTPreCos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrTPreCos");
                }
            }
        }

        /// <summary>
        /// Has no DataMember, so it is not part of the data contract, although its changes are
        /// still tracked for persistence.
        /// </summary>
        public bool TPreAISN
        {
            get { return this.tPreAISN; }
            set 
            {
                if (this.tPreAISN != value)
                {
                    this.tPreAISN = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TPreAISN");
                }
            }
        }

        /// <summary>
        /// Also outside the data contract. The value is a long, but it is still tracked and copied
        /// like the serialized members.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long ObrPNumL
        {
            get { return this.obrPNumL; }
            set
            {
                if (this.obrPNumL != value)
                {
                    this.obrPNumL = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrPNumL");
                }
            }
        }

        /// <summary>
        /// The valid range is 0 to 6 through the MinValue and MaxValue attributes, so 2 passes and
        /// 7 fails validation; the setter itself stores any int. The same range applies to the four
        /// decimal settings that follow.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 dígito.")]
        [ValidateMaxValue(6, "El valor máximo es 6")]
        [ValidateMinValue(0, "El valor minimo es 0")]
        [DataMember(Order = 110, Name = "DecimalsTotalSalePrice")]
        public int ObrCerDec
        {
            get { return this.obrCerDec; }
            set 
            {
                if (this.obrCerDec != value)
                {
                    this.obrCerDec = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCerDec");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 dígito.")]
        [ValidateMaxValue(6, "El valor máximo es 6")]
        [ValidateMinValue(0, "El valor minimo es 0")]
        [DataMember(Order = 120, Name = "DecimalsTotalCost")]
        public int ObrCosDec
        {
            get { return this.obrCosDec; }
            set 
            {
                if (this.obrCosDec != value)
                {
                    this.obrCosDec = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCosDec");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 1 dígito.")]
        [ValidateMaxValue(6, "El valor máximo es 6")]
        [ValidateMinValue(0, "El valor minimo es 0")]
        [DataMember(Order = 130, Name = "DecimalsQuantity")]
        public int ObrCanDec
        {
            get { return this.obrCanDec; }
            set 
            {
                if (this.obrCanDec != value)
                {
                    this.obrCanDec = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCanDec");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 1 dígito.")]
        [ValidateMaxValue(6, "El valor máximo es 6")]
        [ValidateMinValue(0, "El valor minimo es 0")]
        [DataMember(Order = 140, Name = "DecimalsCostPrice")]
        public int ObrPCosDe
        {
            get { return this.obrPCosDe; }
            set 
            {
                if (this.obrPCosDe != value)
                {
                    this.obrPCosDe = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrPCosDe");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 1 dígito.")]
        [ValidateMaxValue(6, "El valor máximo es 6")]
        [ValidateMinValue(0, "El valor minimo es 0")]
        [DataMember(Order = 150, Name = "DecimalsSalePrice")]
        public int ObrPVenDe
        {
            get { return this.obrPVenDe; }
            set
            {
                if (this.obrPVenDe != value)
                {
                    this.obrPVenDe = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrPVenDe");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember(Order = 160, Name = "AddChargesTaxId")]
        public string FinIvaCod
        {
            get { return this.finIvaCod; }
            set 
            {
                if (this.finIvaCod != value)
                {
                    this.finIvaCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinIvaCod");
                }
            }
        }

        /// <summary>
        /// Orders 25 to 28 place Description, CurrencyId, CompanyId and CompanyCurrencyId between
        /// EstimateId (20) and AddChargesMaxLineNum (30) in the serialized output.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Order = 26, Name = "CurrencyId")]
        public string ObrMonPC
        {
            get { return this.obrMonPC; }
            set
            {
                if (this.obrMonPC != value)
                {
                    this.obrMonPC = value;
                    // Also writes the same code into EmMonCod through its setter, which raises
                    // EmMonCod's notification before ObrMonPC is marked modified. For example,
                    // setting "EUR" leaves both properties at "EUR".
                    this.EmMonCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrMonPC");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember(Order = 25, Name = "Description")]
        public string TPreDes
        {
            get { return this.tPreDes; }
            set 
            {
                if (this.tPreDes != value)
                {
                    this.tPreDes = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TPreDes");
                }
            }
        }

        /// <summary>
        /// Can also be set on its own, but any later change to ObrMonPC overwrites it.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Order = 28, Name = "CompanyCurrencyId")]
        public string EmMonCod
        {
            get { return this.emMonCod; }
            set
            {
                if (this.emMonCod != value)
                {
                    this.emMonCod = value;
                    // Only a property-changed notification is raised here; the persistence state
                    // is left as it was.
                    this.OnPropertyChanged("EmMonCod");
                }
            }
        }

        /// <summary>
        /// Not in the data contract and not tracked for persistence; it only notifies listeners of
        /// changes.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string EmMonDes
        {
            get { return this.emMonDes; }
            set
            {
                if (this.emMonDes != value)
                {
                    this.emMonDes = value;
                    this.OnPropertyChanged("EmMonDes");
                }
            }
        }

        /// <summary>
        /// Serialized as CompanyId, but the setter neither records a state change nor raises a
        /// notification, so editing it alone does not mark the estimate modified.
        /// </summary>
        [DataMember(Order = 27, Name = "CompanyId")]
        public string Empresa
        {
            get { return this.empresa; }
            set
            {
                if (this.empresa != value)
                {
                    this.empresa = value;
                }
            }
        }

        /// <summary>
        /// ImgEsControlCostos and ImgEsCertificacion are plain auto-properties: they are not
        /// serialized, not tracked and not copied by Copy.
        /// </summary>
        public string ImgEsControlCostos { get; set; }

        public string ImgEsCertificacion { get; set; }

        #endregion

        #region "OVERRIDES"

        public override bool Equals(object obj)
        {
            // Null or a non-Presupuesto returns false; a PresupuestoBCtl passes this check because
            // it derives from Presupuesto.
            if (!(obj is Presupuesto))
                return false;
            // Only the two key codes are compared, ordinally, so estimates differing in any other
            // field are still equal.
            return (this.obrCod.Equals(((Presupuesto)obj).ObrCod) &&
                this.tPreCod.Equals(((Presupuesto)obj).TPreCod));
        }

        public override int GetHashCode()
        {
            // Concatenates the keys, so "A1" and "P01" give "A1P01", and hashes what getSHA1
            // returns for that text. Equal keys always produce the same text; "A1P" with "01"
            // produces it too, which only makes the hashes collide, since Equals still tells the
            // two apart.
            string company = obrCod + tPreCod;
            return this.getSHA1(company).GetHashCode();
        }

        #endregion

        #region "METODOS OVERRIDE"

        public override void Copy(BusinessObject objBO)
        {
            // Passing any other BusinessObject type throws InvalidCastException before anything is
            // copied.
            Presupuesto c = (Presupuesto)objBO;
            // The setters mark only values that differ as modified, and a change in either key
            // code sets IsKeyChanged.
            this.ObrCod = c.ObrCod;
            this.TPreCod = c.TPreCod;
            this.FinNumL = c.FinNumL;
            this.FinIvaLit = c.FinIvaLit;
            this.FinIvaPor = c.FinIvaPor;
            this.FinIvaLin = c.FinIvaLin;
            this.FinIvaBI = c.FinIvaBI;
            this.FinIvaTot = c.FinIvaTot;
            this.ObrTPreCer = c.ObrTPreCer;
            this.ObrTPreCos = c.ObrTPreCos;
            this.TPreAISN = c.TPreAISN;
            this.ObrPNumL = c.ObrPNumL;
            this.ObrCerDec = c.ObrCerDec;
            this.ObrCosDec = c.ObrCosDec;
            this.ObrCanDec = c.ObrCanDec;
            this.ObrPCosDe = c.ObrPCosDe;
            this.ObrPVenDe = c.ObrPVenDe;
            this.FinIvaCod = c.FinIvaCod;
            // Copying a different ObrMonPC also overwrites EmMonCod through the setter. EmMonDes,
            // Empresa and the two Img properties are not copied.
            this.ObrMonPC = c.ObrMonPC;
            this.TPreDes = c.TPreDes;
        }

        #endregion

    }
}
