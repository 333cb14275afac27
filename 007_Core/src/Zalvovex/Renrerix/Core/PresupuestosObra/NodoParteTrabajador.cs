/*
 * Holds one worker's timesheet row for a date: hour counts, allowance flags, kilometres, a cost
 * centre and, for rows whose cost centre equals IMPUTACION_OBRA, project, estimate, chapter, task,
 * contract and unit codes. Each field-backed setter stores a value only when it differs from the
 * current one, then calls ChangePersistenceState with Modified and the property name. Copy goes
 * through those setters, so only fields that actually change get flagged. Equals and GetHashCode
 * branch on the same IMPUTACION_OBRA test. isEmpty reports whether the row carries no quantities.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra
{
    [DataContract(Name = "TimesheetNode", Namespace = "Core")]
    public class NodoParteTrabajador : BusinessObject
    {
        /// <summary>
        /// Cost-centre value that switches Equals and GetHashCode into their extended mode, where
        /// the project codes also count; it is compared with plain string ==, so case and
        /// surrounding spaces matter.
        /// </summary>
        private const string IMPUTACION_OBRA = "OB";
        private const string IMPUTACION_PERSONAL = "GP";

        #region "Constructores"

        /// <summary>
        /// Starts a blank row dated with the current UTC instant, time of day included, so Equals,
        /// which compares Fecha exactly, treats two blank rows built at different moments as
        /// different. Numbers start at zero, flags false and texts empty, while the project codes
        /// stay null; Equals and GetHashCode both accept null there.
        /// </summary>
        public NodoParteTrabajador()
        {
            fechaParte = DateTime.UtcNow;
            codTrabajador = 0;
            gpTrabajador = 0;
            nombreTrab = string.Empty;
            comentario = string.Empty;
            centroCostos = string.Empty;
            descCCostos = string.Empty;
            hsNormales = 0;
            hsExtras = 0;
            hsNocturnas = 0;
            hsFestivas = 0;
            kilometros = 0;
            dieta = false;
            mediaDieta = false;
            dietaExt = false;
            gastos = false;
        }

        /// <summary>
        /// Builds a row from values already at hand, assigning fields directly so no
        /// ChangePersistenceState call is made. Arguments are stored as given, with no null or
        /// range checks. CodObra, PresupObra, CodCapitulo, CodDescompuesto, CodContrato and
        /// CodUnitario are not parameters, so they stay null or zero until set through their
        /// properties.
        /// </summary>
        internal NodoParteTrabajador(
            DateTime fechaParte, 
            int codTrabajador,
            int gpTrabajador,
            string nombreTrab, 
            string comentario,
            string centroCostos, 
            string descCCostos, 
            decimal hsNormales,
            decimal hsExtras, 
            decimal hsNocturnas, 
            decimal hsFestivas, 
            bool dieta,
            bool mediaDieta, 
            bool dietaExt, 
            bool gastos, 
            decimal kilometros
            )
        {
            this.fechaParte = fechaParte;
            this.codTrabajador = codTrabajador;
            this.gpTrabajador = gpTrabajador;
            this.nombreTrab = nombreTrab;
            this.comentario = comentario;
            this.centroCostos = centroCostos;
            this.descCCostos = descCCostos;
            this.hsNormales = hsNormales;
            this.hsExtras = hsExtras;
            this.hsNocturnas = hsNocturnas;
            this.hsFestivas = hsFestivas;
            this.kilometros = kilometros;
            this.dieta = dieta;
            this.mediaDieta = mediaDieta;
            this.dietaExt = dietaExt;
            this.gastos = gastos;
        }

        #endregion

        #region "Variables miembro"
        /// <summary>
        /// parte.pFecha - DATE (NOT NULL)
        /// </summary>
        private DateTime fechaParte;

        /// <summary>
        /// parte.TraOrden - NUMBER (NOT NULL)
        /// </summary>
        private int codTrabajador;

        private string nombreTrab;

        /// <summary>
        /// parte.PCODD - NVARCHAR2 (300)
        /// </summary>
        private string comentario;

        /// <summary>
        /// parte.PFTAO - Number(4)
        /// </summary>
        private string centroCostos;

        /// <summary>
        /// parte.descuentos - Number(50)
        /// </summary>
        private string descCCostos;

        /// <summary>
        /// parte.PHORAS - Number(7.2)
        /// </summary>
        private decimal hsNormales;

        /// <summary>
        /// parte.Pextras - Number(7.2)
        /// </summary>
        private decimal hsExtras;

        /// <summary>
        /// parte.Pnoches - Number(7.2)
        /// </summary>
        private decimal hsNocturnas;

        /// <summary>
        /// parte.PFESTIV - Number(7.2)
        /// </summary>
        private decimal hsFestivas;

        /// <summary>
        /// parte.pDieta - number(1)
        /// </summary>
        private bool dieta;

        /// <summary>
        /// parte.PMediaD - number(1)
        /// </summary>
        private bool mediaDieta;

        /// <summary>
        /// parte.PDieEx - number(1)
        /// </summary>
        private bool dietaExt;

        /// <summary>
        /// parte.PGASToS - number(1)
        /// </summary>
        private bool gastos;

        /// <summary>
        /// parte.Pkm - number(6.2)
        /// </summary>
        private decimal kilometros;

        /// <summary>
        /// parte.GPT - number(6)
        /// </summary>
        private int gpTrabajador;

        /// <summary>
        /// obrasCab.ObraCod - number(6)
        /// </summary>
        private string codObra;

        /// <summary>
        /// obrasCab.capPresupCod - number(10)
        /// </summary>
        private string presupObra;

        /// <summary>
        /// obrasPre.prCap - number(20)
        /// </summary>
        private string codCapitulo;

        /// <summary>
        /// obrasPre.prDes - number(20)
        /// </summary>
        private string codDescompuesto;

        /// <summary>
        /// obrasPre.prContrata - number(6)
        /// </summary>
        private int codContrato;

        /// <summary>
        /// obrasPre.uniCod - number(20)
        /// </summary>
        private string codUnitario;

        #endregion
        #region "Propiedades Operacionales"

        /// <summary>
        /// Equals compares the full DateTime, time included, while GetHashCode uses only
        /// ToShortDateString, so two rows on the same day at different times are unequal but hash
        /// alike.
        /// </summary>
        [DataMember(Name = "TimesheetDate", Order = 10)]
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateDateTimeNullValue("Fecha", "La fecha no es válida.")]
        public DateTime Fecha
        {
            get
            {
                return fechaParte;
            }

            set
            {
                // The inequality guard keeps reassigning the same value from flagging the row as
                // Modified; the other field-backed setters below follow the same pattern.
                if (fechaParte != value)
                {
                    fechaParte = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        /// <summary>
        /// Part of the identity in both branches of Equals and in GetHashCode; the declared maximum
        /// is 99999.
        /// </summary>
        [DataMember(Name = "EmployeeId", Order = 20)]
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxValue(99999, "El valor no puede superar los 5 digitos")]
        public int CodTrabajador
        {
            get
            {
                return codTrabajador;
            }

            set
            {
                if (codTrabajador != value)
                {
                    codTrabajador = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajador");
                }
            }
        }

        /// <summary>
        /// Not used by Equals, GetHashCode or isEmpty, so renaming the worker does not change the
        /// row's identity.
        /// </summary>
        [DataMember(Name = "Name", Order = 30)]
        public string Nombre
        {
            get
            {
                return nombreTrab;
            }

            set
            {
                if (nombreTrab != value)
                {
                    nombreTrab = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }
        /// <summary>
        /// Plain auto-property: assigning it never calls ChangePersistenceState, and Copy does not
        /// transfer it.
        /// </summary>
        [DataMember(Name = "NameAndCode", Order = 35)]
        public string DescrTrabajador { get; set; }

        /// <summary>
        /// Ignored by isEmpty, so a row holding only a comment still counts as empty.
        /// </summary>
        [DataMember(Name = "Comment", Order = 40)]
        [EvilAttributes.ValidateMaxLength(300, "El largo no puede superar 300 caracteres.")]
        public string Comentario
        {
            get
            {
                return comentario;
            }

            set
            {
                if (comentario != value)
                {
                    comentario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }

        /// <summary>
        /// Decides the comparison mode. When it equals IMPUTACION_OBRA, Equals and GetHashCode add
        /// the project codes; any other value, including empty, keys on date, worker and centre
        /// only. Changing it on a row already stored in a hash-based collection changes that row's
        /// hash.
        /// </summary>
        [DataMember(Name = "CostCenter", Order = 50)]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string CentroCostos
        {
            get
            {
                return centroCostos;
            }

            set
            {
                if (centroCostos != value)
                {
                    centroCostos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CentroCostos");
                }
            }
        }

        [DataMember(Name = "CostCenterDesc", Order = 60)]
        public string DescCCostos
        {
            get
            {
                return descCCostos;
            }

            set
            {
                if (descCCostos != value)
                {
                    descCCostos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescCCostos");
                }
            }
        }

        /// <summary>
        /// One of the four hour counts that isEmpty requires to be zero; none of them enter Equals,
        /// so rows that differ only in hours compare equal.
        /// </summary>
        [DataMember(Name = "StandardWorkHours", Order = 70)]
        public decimal HsNormales
        {
            get
            {
                return hsNormales;
            }

            set
            {
                if (hsNormales != value)
                {
                    hsNormales = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HsNormales");
                }
            }
        }

        [DataMember(Name = "HolidayWorkHours", Order = 80)]
        public decimal HsFestivas
        {
            get
            {
                return hsFestivas;
            }

            set
            {
                if (hsFestivas != value)
                {
                    hsFestivas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HsFestivas");
                }
            }
        }

        [DataMember(Name = "OvertimeWorkHours", Order = 90)]
        public decimal HsExtras
        {
            get
            {
                return hsExtras;
            }

            set
            {
                if (hsExtras != value)
                {
                    hsExtras = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HsExtras");
                }
            }
        }

        [DataMember(Name = "NightWorkHours", Order = 100)]
        public decimal HsNocturnas
        {
            get
            {
                return hsNocturnas;
            }

            set
            {
                if (hsNocturnas != value)
                {
                    hsNocturnas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HsNocturnas");
                }
            }
        }

        /// <summary>
        /// Checked by isEmpty; a value such as 0.5 on its own makes the row non-empty.
        /// </summary>
        [DataMember(Name = "Kilometers", Order = 110)]
        public decimal Kilometros
        {
            get
            {
                return kilometros;
            }

            set
            {
                if (kilometros != value)
                {
                    kilometros = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Kilometros");
                }
            }
        }

        /// <summary>
        /// Dieta, MediaDieta, DietaExt and Gastos are independent flags: nothing here stops more
        /// than one being true, and any single true flag makes isEmpty return false.
        /// </summary>
        [DataMember(Name = "IsDiet", Order = 120)]
        public bool Dieta
        {
            get
            {
                return dieta;
            }

            set
            {
                if (dieta != value)
                {
                    dieta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Dieta");
                }
            }
        }

        [DataMember(Name = "IsAverageDiet", Order = 130)]
        public bool MediaDieta
        {
            get
            {
                return mediaDieta;
            }

            set
            {
                if (mediaDieta != value)
                {
                    mediaDieta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MediaDieta");
                }
            }
        }

        [DataMember(Name = "IsForeignDiet", Order = 140)]
        public bool DietaExt
        {
            get
            {
                return dietaExt;
            }

            set
            {
                if (dietaExt != value)
                {
                    dietaExt = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DietaExt");
                }
            }
        }

        [DataMember(Name = "IsExpenses", Order = 150)]
        public bool Gastos
        {
            get
            {
                return gastos;
            }

            set
            {
                if (gastos != value)
                {
                    gastos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Gastos");
                }
            }
        }

        /// <summary>
        /// Compared by Equals only in the IMPUTACION_OBRA branch, and never part of the GetHashCode
        /// string.
        /// </summary>
        [DataMember(Name = "EmplooyeSE", Order = 160)]
        [EvilAttributes.ValidateMaxValue(99999, "El valor no puede superar los 5 digitos")]
        public int GPTrabajador
        {
            get
            {
                return gpTrabajador;
            }

            set
            {
                if (gpTrabajador != value)
                {
                    gpTrabajador = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GPTrabajador");
                }
            }
        }

        /// <summary>
        /// Used by Equals and GetHashCode only when CentroCostos equals IMPUTACION_OBRA; Equals
        /// trims it and treats null as empty.
        /// </summary>
        [DataMember(Name = "ProjectId", Order = 170)]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodObra
        {
            get
            {
                return codObra;
            }

            set
            {
                if (codObra != value)
                {
                    codObra = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodObra");
                }
            }
        }

        /// <summary>
        /// Compared by Equals in the IMPUTACION_OBRA branch but not added to the GetHashCode
        /// string, so rows differing only here share a hash.
        /// </summary>
        [DataMember(Name = "EstimateId", Order = 180)]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string PresupObra
        {
            get
            {
                return presupObra;
            }

            set
            {
                if (presupObra != value)
                {
                    presupObra = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PresupObra");
                }
            }
        }

        [DataMember(Name = "DivisionId", Order = 190)]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CodCapitulo
        {
            get
            {
                return codCapitulo;
            }

            set
            {
                if (codCapitulo != value)
                {
                    codCapitulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodCapitulo");
                }
            }
        }

        [DataMember(Name = "TaskId", Order = 200)]
        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodDescompuesto
        {
            get
            {
                return codDescompuesto;
            }

            set
            {
                if (codDescompuesto != value)
                {
                    codDescompuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodDescompuesto");
                }
            }
        }

        /// <summary>
        /// Like PresupObra, it is compared by Equals in the IMPUTACION_OBRA branch but is not
        /// hashed.
        /// </summary>
        [DataMember(Name = "ContractNum", Order = 210)]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public int CodContrato
        {
            get
            {
                return codContrato;
            }

            set
            {
                if (codContrato != value)
                {
                    codContrato = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodContrato");
                }
            }
        }

        [DataMember(Name = "ResourceId", Order = 220)]
        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodUnitario
        {
            get
            {
                return codUnitario;
            }

            set
            {
                if (codUnitario != value)
                {
                    codUnitario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodUnitario");
                }
            }
        }

        #endregion

        #region "Funciones Operacionales"

        /// <summary>
        /// Casts the argument to NodoParteTrabajador. Another BusinessObject type throws
        /// InvalidCastException before anything is copied, and a null argument fails at the first
        /// read. Values go through the public setters, so each differing value calls
        /// ChangePersistenceState for its property, while values that are already equal stay
        /// unflagged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoParteTrabajador objOriginal = (NodoParteTrabajador)objBO;
            this.Fecha = objOriginal.Fecha;
            this.CodTrabajador = objOriginal.CodTrabajador;
            this.GPTrabajador = objOriginal.GPTrabajador;
            this.Nombre = objOriginal.Nombre;
            this.Comentario = objOriginal.Comentario;
            this.CentroCostos = objOriginal.CentroCostos;
            this.DescCCostos = objOriginal.DescCCostos;
            this.HsNormales = objOriginal.HsNormales;
            this.HsExtras = objOriginal.HsExtras;
            this.HsNocturnas = objOriginal.HsNocturnas;
            this.HsFestivas = objOriginal.HsFestivas;
            this.Kilometros = objOriginal.Kilometros;
            this.Dieta = objOriginal.Dieta;
            this.MediaDieta = objOriginal.MediaDieta;
            this.DietaExt = objOriginal.DietaExt;
            this.Gastos = objOriginal.Gastos;
            this.CodObra = objOriginal.CodObra;
            this.PresupObra = objOriginal.PresupObra;
            this.CodCapitulo = objOriginal.CodCapitulo;
            this.CodDescompuesto = objOriginal.CodDescompuesto;
            this.CodContrato = objOriginal.CodContrato;
            this.CodUnitario = objOriginal.CodUnitario;

            // IsInvalid is assigned directly, not through a change-tracked setter of this class,
            // so the target takes over the source's validation state.
            this.IsInvalid = objOriginal.IsInvalid;
        }

        /// <summary>
        /// Builds one string, hashes it with getSHA1 and returns that result's GetHashCode. Because
        /// + binds tighter than ?:, the project codes are appended only when CentroCostos equals
        /// IMPUTACION_OBRA. Example: worker 12 with centre 'C1' gives short date + '12' + 'C1'. In
        /// the project case with CodObra '105', CodUnitario 'U1', CodDescompuesto 'D2' and
        /// CodCapitulo 'K3', the tail becomes the IMPUTACION_OBRA text + '105U1D2K3'.
        /// ToShortDateString follows the current culture.
        /// </summary>
        public override int GetHashCode()
        {
            return (getSHA1(Fecha.ToShortDateString() +
                            CodTrabajador.ToString() +
                            CentroCostos +
                            (CentroCostos != IMPUTACION_OBRA ? "" :
                            CodObra +
                            CodUnitario +
                            CodDescompuesto +
                            CodCapitulo))
                            ).GetHashCode();
        }

        /// <summary>
        /// True only when all four hour counts and Kilometros are zero and all four flags are
        /// false; date, worker, cost centre, comment and project codes do not matter. Example:
        /// every count zero but Gastos true gives false.
        /// </summary>
        public bool isEmpty()
        {
            return (HsNormales == 0 &&
                    HsFestivas == 0 &&
                    HsExtras == 0 &&
                    HsNocturnas == 0 &&
                    Dieta == false &&
                    MediaDieta == false &&
                    DietaExt == false &&
                    Gastos == false &&
                    Kilometros == 0);
        }

        /// <summary>
        /// Returns false for null or any object that is not a NodoParteTrabajador. The branch
        /// follows this row's CentroCostos, but both branches also require equal CentroCostos on
        /// the other row, so the result does not depend on which side is the receiver. Example:
        /// same Fecha, worker 7, centre IMPUTACION_OBRA and CodObra ' 105' versus '105', other
        /// codes equal, compare equal thanks to the trim.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool flagCompare = false;
            NodoParteTrabajador obj2 = obj as NodoParteTrabajador;

            if (obj2 == null)
            {
                return false;
            }

            if (this.CentroCostos == IMPUTACION_OBRA)
            {
                 // String codes are compared after null becomes empty and both sides are trimmed,
                 // so null, empty and all-blank values match each other.
                 flagCompare =  (this.Fecha == obj2.Fecha &&
                              this.CodTrabajador == obj2.CodTrabajador &&
                              this.CentroCostos == obj2.CentroCostos &&
                              (this.CodObra ?? string.Empty).Trim() == (obj2.CodObra ?? string.Empty).Trim() &&
                              (this.PresupObra ?? string.Empty).Trim() == (obj2.PresupObra ?? string.Empty).Trim() &&
                              (this.CodCapitulo ?? string.Empty).Trim() == (obj2.CodCapitulo ?? string.Empty).Trim() &&
                              (this.CodDescompuesto ?? string.Empty).Trim() == (obj2.CodDescompuesto ?? string.Empty).Trim() &&
                              this.CodContrato == obj2.CodContrato &&
                              (this.CodUnitario ?? string.Empty).Trim() == (obj2.CodUnitario ?? string.Empty).Trim() && 
                              this.GPTrabajador == obj2.GPTrabajador);
            }
            else
            {
                // Outside the project branch, hours, flags and codes do not affect equality: two
                // rows for the same worker, Fecha and centre compare equal.
                flagCompare = (this.Fecha == obj2.Fecha &&
                               this.CodTrabajador == obj2.CodTrabajador &&
                               this.CentroCostos == obj2.CentroCostos);
            }

            return flagCompare;
        }

        #endregion
    }
}
