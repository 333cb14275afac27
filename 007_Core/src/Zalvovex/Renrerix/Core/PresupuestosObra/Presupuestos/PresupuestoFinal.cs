/*
 * Holds one line of an estimate's final section, identified by project code, estimate code and the
 * line number FinLNum, with a label, a one-character operation code, a percentage, two line
 * references, a total and a one-character flag. Each setter compares first and, only on a real
 * change, calls ChangePersistenceState with Modified and the property name; the three key setters
 * also set IsKeyChanged. Equals and GetHashCode use the same three keys, and Copy moves all ten
 * properties through the setters.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    /// <summary>
    /// No Name or Namespace is given, so the contract and member names default to the class and
    /// property names, unlike the neighbouring classes.
    /// </summary>
    [DataContractAttribute]
    public class PresupuestoFinal : BusinessObject
    {
        #region " ATRIBUTOS"

        private string obrCod;      
        private string tPreCod;     
        private int finLNum;      
        private string finLit;
        private string finOpe;
        private decimal finPor;
        private int finLin1;
        private int finLin2;
        private decimal finTot;
        private string finSN;

        #endregion

        # region "CONSTRUCCIÓN"

        /// <summary>
        /// Starts with empty strings and zeros, written directly so no change is recorded.
        /// </summary>
        public PresupuestoFinal()
        {
            this.obrCod = string.Empty;
            this.tPreCod = string.Empty;
            this.finLNum = 0;
            this.finLit = string.Empty;
            this.finOpe = string.Empty;
            this.finPor = 0;
            this.finLin1 = 0;
            this.finLin2 = 0;
            this.finTot = 0;
            this.finSN = string.Empty;
        }

        /// <summary>
        /// Assigns fields directly: nothing is marked modified and IsKeyChanged is untouched.
        /// </summary>
        public PresupuestoFinal(string obrCod, string tPreCod, int finLNum, string finLit, string finOpe, decimal finPor,
                                int finLin1, int finLin2, decimal finTot, string finSN)
        {
            this.obrCod = obrCod;
            this.tPreCod = tPreCod;
            this.finLNum = finLNum;
            this.finLit = finLit;
            this.finOpe = finOpe;
            this.finPor = finPor;
            this.finLin1 = finLin1;
            this.finLin2 = finLin2;
            this.finTot = finTot;
            this.finSN = finSN;
        }

        #endregion

        #region "PROPIEDADES"

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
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

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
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
        /// FinLNum is part of the identity, so changing it sets IsKeyChanged just like the two
        /// codes.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember]
        public int FinLNum
        {
            get { return this.finLNum; }
            set
            {
                if (this.finLNum != value)
                {
                    this.finLNum = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinLNum");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [ValidateRequired("Campo obligatorio")]
        [DataMember]
        public string FinLit
        {
            get { return this.finLit; }
            set
            {
                if (this.finLit != value)
                {
                    this.finLit = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinLit");
                }
            }
        }

        /// <summary>
        /// Validation limits FinOpe, and FinSN below, to one character; the setters themselves
        /// store any string.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string FinOpe
        {
            get { return this.finOpe; }
            set
            {
                if (this.finOpe != value)
                {
                    this.finOpe = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinOpe");
                }
            }
        }

        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember]
        public decimal FinPor
        {
            get { return this.finPor; }
            set
            {
                if (this.finPor != value)
                {
                    this.finPor = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinPor");
                }
            }
        }

        /// <summary>
        /// Validated by ValidatePositiveNumber and a length limit, while the setter accepts any
        /// int; FinLin2 below has the same rules.
        /// </summary>
        [ValidateMaxLength(7, "El largo no puede superar 7 caracteres.")]
        [ValidatePositiveNumber(true, "El valor no es positivo.")]
        [DataMember]
        public int FinLin1
        {
            get { return this.finLin1; }
            set
            {
                if (this.finLin1 != value)
                {
                    this.finLin1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinLin1");
                }
            }
        }

        [ValidateMaxLength(7, "El largo no puede superar 7 caracteres.")]
        [ValidatePositiveNumber(true, "El valor no es positivo.")]
        [DataMember]
        public int FinLin2
        {
            get { return this.finLin2; }
            set
            {
                if (this.finLin2 != value)
                {
                    this.finLin2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinLin2");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember]
        public decimal FinTot
        {
            get { return this.finTot; }
            set
            {
                if (this.finTot != value)
                {
                    this.finTot = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinTot");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember]
        public string FinSN
        {
            get { return this.finSN; }
            set
            {
                if (this.finSN != value)
                {
                    this.finSN = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FinSN");
                }
            }
        }

        #endregion

        #region "OVERRIDES"
        public override bool Equals(object obj)
        {
            // Null or any other type returns false before the casts run.
            if (!(obj is PresupuestoFinal))
                return false;
            // Lines with the same three keys are equal even when their label, percentage or total
            // differ.
            return (this.obrCod.Equals(((PresupuestoFinal)obj).ObrCod) &&
                this.tPreCod.Equals(((PresupuestoFinal)obj).TPreCod) &&
                this.FinLNum.Equals(((PresupuestoFinal)obj).FinLNum));
        }
        public override int GetHashCode()
        {
            // Hashes the same three keys as Equals; the line number is hashed through its text, so
            // 3 contributes the hash of "3".
            return this.obrCod.GetHashCode() +
                this.tPreCod.GetHashCode() +
                this.FinLNum.ToString().GetHashCode(); ;
        }
        #endregion

        #region " Métodos Publicos"
        public PresupuestoFinal Clone()
        {
            // The cast throws InvalidCastException if GetClone returns another type.
            return (PresupuestoFinal)GetClone();
        }

        #endregion

        #region "METODOS OVERRIDE"

        public override void Copy(BusinessObject objBO)
        {
            // Any other BusinessObject type throws InvalidCastException here.
            PresupuestoFinal c = (PresupuestoFinal)objBO;
            // Through the setters, only differing values are marked modified, and copying a
            // different line number or code sets IsKeyChanged.
            this.ObrCod = c.ObrCod;
            this.TPreCod = c.TPreCod;
            this.FinLNum = c.FinLNum;
            this.FinLit = c.FinLit;
            this.FinOpe = c.FinOpe;
            this.FinPor = c.FinPor;
            this.FinLin1 = c.FinLin1;
            this.FinLin2 = c.FinLin2;
            this.FinTot = c.FinTot;
            this.FinSN = c.FinSN;
        }

        #endregion
    }
}
