/*
 * Models a general timesheet line for a worker, keyed by date and line number, carrying
 * cost-centre, project and unit codes, hours, an hourly rate and currency fields. Each
 * change-tracked setter stores only a differing value and then calls ChangePersistenceState; the
 * key setters Fecha and CodLinea also set IsKeyChanged. Setters keep two derived amounts in step:
 * ImpCentroCosto is PrecioHoraEmp × Horas and ImpTrabajador is ImpMonedaOrigen × Horas.
 * ParteTrabajadorBCtl adds a display date and bases equality and hashing on the date-and-line key.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra
{
    /// <summary>
    /// Serialized under the contract name generalTimesheet; each DataMember has an explicit Order,
    /// and readonly_ members hold derived or display values.
    /// </summary>
    [DataContract(Name = "generalTimesheet", Namespace = "Core")]
    public class ParteTrabajador : BusinessObject
    {

        #region "Constructores"

        /// <summary>
        /// The date starts at DateUtil.MinValue, which ParteTrabajadorBCtl.FechaToString renders as
        /// an empty string. Strings start empty rather than null and numbers at zero, so both
        /// derived amounts begin consistent at 0 × 0 = 0. Fields are assigned directly, so
        /// construction records no change.
        /// </summary>
        public ParteTrabajador()
        {
            fecha = DateUtil.MinValue;
            codLinea = 0;
            codTrabajador = 0;
            comentario = string.Empty;
            centroCosto = string.Empty;
            codObra = string.Empty;
            presupObra = string.Empty;
            codCapitulo = string.Empty;
            codDescompuesto = string.Empty;
            codContrato = 0;
            precioHoraEmp = 0;
            centroCostoDes = string.Empty;
            horas = 0;
            tipoHora = string.Empty;
            tipoUnidad = string.Empty;
            codUnitario = string.Empty;
            gpTrabajador = 0;
            codMonedaOrigen = string.Empty;
            codMonedaDestino = string.Empty;
            impTipoCambio = 0;
            // Same value as DateTime.MinValue.
            fechaTipoCambio = new DateTime(1, 1, 1);
            impMonedaOrigen = 0;
        }

        #endregion

        #region "Variables miembro"
        /// <summary>
        /// parTrab1.partFecha - number(8)
        /// </summary>
        protected DateTime fecha;

        /// <summary>
        /// parTrab2.partFecha - number(8)
        /// </summary>
        protected int codLinea;

        /// <summary>
        /// parTrab1.traOrden - number(6)
        /// </summary>
        protected int codTrabajador;

        /// <summary>
        /// par1.partComen - number(8)
        /// </summary>
        protected string comentario;

        /// <summary>
        /// parTrab2.imputCen - number(4)
        /// </summary>
        protected string centroCosto;

        /// <summary>
        /// parTrab2.partObra - number(6)
        /// </summary>
        protected string codObra;

        /// <summary>
        /// parTrab2.partPres - number(10)
        /// </summary>
        protected string presupObra;

        /// <summary>
        /// parTrab2.partCap - number(20)
        /// </summary>
        protected string codCapitulo;

        /// <summary>
        /// parTrab2.partDes - number(20)
        /// </summary>
        protected string codDescompuesto;

        /// <summary>
        /// parTrab2.partCon - number(6)
        /// </summary>
        protected int codContrato;

        /// <summary>
        /// parTrab2.partHorPrec - number(17, 5)
        /// </summary>
        protected decimal precioHoraEmp;

        /// <summary>
        /// CenCostes.CenDesc - number(50)
        /// </summary>
        protected string centroCostoDes;

        /// <summary>
        /// parTrab2.partHoras - number(9.8)
        /// </summary>
        protected decimal horas;

        /// <summary>
        /// parTrab2.partTipHor - number(1)
        /// </summary>
        protected string tipoHora;

        /// <summary>
        /// parTrab2.partTipUni - number(2)
        /// </summary>
        protected string tipoUnidad;

        /// <summary>
        /// parTrab2.partUniCod - number(20)
        /// </summary>
        protected string codUnitario;

        /// <summary>
        /// parTrab1.traGpt - number(6)
        /// </summary>
        protected int gpTrabajador;

        /// <summary>
        /// parTrab1.divcodOrigen - number(6)
        /// </summary>
        protected string codMonedaOrigen;

        /// <summary>
        /// parTrab1.divcodDestino - number(6)
        /// </summary>
        protected string codMonedaDestino;

        /// <summary>
        /// parTrab1.impTipoCambio - number(22,11)
        /// </summary>
        protected decimal impTipoCambio;

        /// <summary>
        /// parTrab1.fechaTipoCambio - number(22,11)
        /// </summary>
        protected DateTime fechaTipoCambio;

        /// <summary>
        /// parTrab1.impmonedaOrigen - number(17, 5)
        /// </summary>
        protected decimal impMonedaOrigen;
        #endregion

        #region "Propiedades Operacionales"

        /// <summary>
        /// Part of the key: a real change also sets IsKeyChanged to true. The label passed to
        /// ChangePersistenceState is 'PFech', not the property name; most setters in this class
        /// pass such short labels, so anything matching on them must use these strings.
        /// </summary>
        [DataMember(Name = "TimesheetDate", Order = 10)]
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        public DateTime Fecha
        {
            get
            {
                return fecha;
            }

            set
            {
                if (fecha != value)
                {
                    fecha = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PFech");
                }
            }
        }

        /// <summary>
        /// Second half of the key with Fecha; a change sets IsKeyChanged the same way, and
        /// ParteTrabajadorBCtl compares and hashes on these two values alone.
        /// </summary>
        [DataMember(Name = "LineId", Order = 20)]
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public int CodLinea
        {
            get
            {
                return codLinea;
            }

            set
            {
                if (codLinea != value)
                {
                    codLinea = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodLinea");
                }
            }
        }

        /// <summary>
        /// The constructor's default of 0 is below the declared minimum of 1. Unlike the key
        /// setters, a change here does not set IsKeyChanged.
        /// </summary>
        [DataMember(Name = "EmployeeId", Order = 30)]
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [EvilAttributes.ValidateMinValue(1, "El código de trabajador no pueden ser negativo ni cero")]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TraOrden");
                }
            }
        }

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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PComen");
                }
            }
        }

        [DataMember(Name = "CostCenter", Order = 50)]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string CentroCosto
        {
            get
            {
                return centroCosto;
            }

            set
            {
                if (centroCosto != value)
                {
                    centroCosto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CentroCosto");
                }
            }
        }

        [DataMember(Name = "ProjectId", Order = 60)]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PObra");
                }
            }
        }

        [DataMember(Name = "EstimateId", Order = 70)]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PPres");
                }
            }
        }

        [DataMember(Name = "DivisionId", Order = 80)]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PCap");
                }
            }
        }

        [DataMember(Name = "TaskId", Order = 90)]
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PDes");
                }
            }
        }

        [DataMember(Name = "ContractNum", Order = 100)]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PCon");
                }
            }
        }

        /// <summary>
        /// A change recomputes impCentroCosto from the new rate and the current horas: a rate of
        /// 12.5 with 8 hours gives 100. Assigning an equal value skips the recompute, and the
        /// stored product is already current in that case.
        /// </summary>
        [DataMember(Name = "HourlyRateEmployee", Order = 110)]
        [EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal PrecioHoraEmp
        {
            get
            {
                return precioHoraEmp;
            }

            set
            {
                if (precioHoraEmp != value)
                {
                    precioHoraEmp = value;
                    impCentroCosto = precioHoraEmp * horas;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PHorPrec");
                }
            }
        }

        [DataMember(Name = "CostCenterDescription", Order = 120)]
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string CentroCostoDes
        {
            get
            {
                return centroCostoDes;
            }

            set
            {
                if (centroCostoDes != value)
                {
                    centroCostoDes = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PCenDes");
                }
            }
        }

        /// <summary>
        /// Hours feed both derived amounts, so a change recomputes impCentroCosto with
        /// precioHoraEmp and impTrabajador with impMonedaOrigen. Example: with rate 12.5 and origin
        /// price 10, moving from 8 to 6 hours takes ImpCentroCosto from 100 to 75 and ImpTrabajador
        /// from 80 to 60.
        /// </summary>
        [DataMember(Name = "Hours", Order = 130)]
        [EvilAttributes.ValidateMaxValue(9999999.99, "El valor máximo es number(7.2)")]
        public decimal Horas
        {
            get
            {
                return horas;
            }

            set
            {
                if (horas != value)
                {
                    horas = value;
                    impCentroCosto = precioHoraEmp * horas;
                    impTrabajador = impMonedaOrigen * horas;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PHoras");
                }
            }
        }

        [DataMember(Name = "TimeType", Order = 140)]
        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string TipoHora
        {
            get
            {
                return tipoHora;
            }

            set
            {
                if (tipoHora != value)
                {
                    tipoHora = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PTipHor");
                }
            }
        }

        [DataMember(Name = "UnitType", Order = 150)]
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string TipoUnidad
        {
            get
            {
                return tipoUnidad;
            }

            set
            {
                if (tipoUnidad != value)
                {
                    tipoUnidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PTipUni");
                }
            }
        }

        [DataMember(Name = "ResourceId", Order = 160)]
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PUniCod");
                }
            }
        }

        [DataMember(Name = "EmplooyeSE", Order = 170)]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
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
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PGpt");
                }
            }
        }

        [DataMember(Name = "CurrencyCodeOri", Order = 180)]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodMonedaOrigen
        {
            get
            {
                return codMonedaOrigen;
            }

            set
            {
                if (codMonedaOrigen != value)
                {
                    codMonedaOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodMonedaOrigen");
                }
            }
        }

        [DataMember(Name = "CurrencyCodeDest", Order = 190)]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodMonedaDestino
        {
            get
            {
                return codMonedaDestino;
            }

            set
            {
                if (codMonedaDestino != value)
                {
                    codMonedaDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodMonedaDestino");
                }
            }
        }

        /// <summary>
        /// Stored only; neither derived amount uses it, so ImpTrabajador remains impMonedaOrigen ×
        /// horas with no rate applied.
        /// </summary>
        [DataMember(Name = "ExchangeRate", Order = 200)]
        [EvilAttributes.ValidateMaxLength(22, "El largo no puede superar 22 dígitos.")]
        public decimal ImpTipoCambio
        {
            get
            {
                return impTipoCambio;
            }

            set
            {
                if (impTipoCambio != value)
                {
                    impTipoCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpTipoCambio");
                }
            }
        }

        /// <summary>
        /// Has no validation attribute; the constructor default is DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "DateExchangeRate", Order = 210)]
        public DateTime FechaTipoCambio
        {
            get
            {
                return fechaTipoCambio;
            }

            set
            {
                if (fechaTipoCambio != value)
                {
                    fechaTipoCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaTipoCambio");
                }
            }
        }

        /// <summary>
        /// A change recomputes impTrabajador with the current horas, for example 10 × 8 = 80. It
        /// leaves impCentroCosto alone, since that amount depends on PrecioHoraEmp.
        /// </summary>
        [DataMember(Name = "PriceCurrencyOri", Order = 220)]
        [EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImpMonedaOrigen
        {
            get
            {
                return impMonedaOrigen;
            }

            set
            {
                if (impMonedaOrigen != value)
                {
                    impMonedaOrigen = value;
                    impTrabajador = impMonedaOrigen * horas;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpMonedaOrigen");
                }
            }
        }

        /// <summary>
        /// NombreCompleto, NombreGPTrabajador, NombreCompletoConCodigo, TipoUnidadDes and
        /// TipoHoraDes have plain setters that never call ChangePersistenceState, so filling them
        /// does not mark the line modified, and Copy does not transfer them.
        /// </summary>
        private string nombrecompleto = string.Empty;
        [DataMember(Name = "readonly_FullName", Order = 230)]
        public string NombreCompleto
        {
            get
            {
                return nombrecompleto;
            }
            set { nombrecompleto = value; }
        }

        private string nomGPTrabajador = string.Empty;
        [DataMember(Name = "readonly_EmployeeNameSE", Order = 240)]
        public string NombreGPTrabajador
        {
            get
            {
                return nomGPTrabajador;
            }
            set { nomGPTrabajador = value; }
        }
        [DataMember(Name = "readonly_NameAndCode", Order = 245)]
        public string NombreCompletoConCodigo { get; set; }

        /// <summary>
        /// The empty setter discards any assigned value, including one supplied during DataContract
        /// deserialization. The value changes only through the Horas and ImpMonedaOrigen setters,
        /// which deserialization also calls, so a deserialized line ends up holding the product
        /// recomputed from those inputs.
        /// </summary>
        [DataMember(Name = "readonly_AmountEmployee", Order = 250)]
        public decimal ImpTrabajador
        { 
            get
            {
                return impTrabajador;
            }
            set { }
        }

        private decimal impTrabajador = 0;

        /// <summary>
        /// Same pattern as ImpTrabajador: writes are ignored, and the value is precioHoraEmp ×
        /// horas, refreshed by the PrecioHoraEmp and Horas setters.
        /// </summary>
        [DataMember(Name = "readonly_CostCenter", Order = 260)]
        public decimal ImpCentroCosto
        {
            get
            {
                return impCentroCosto;
            }
            set
            {
            }
        }

        private decimal impCentroCosto = 0;



        private string tipoUnidadDes = string.Empty;
        /// <summary>
        /// Order 151 places it right after TipoUnidad (150) in the serialized sequence; TipoHoraDes
        /// uses 141 to follow TipoHora (140) in the same way.
        /// </summary>
        [DataMember(Name = "readonly_UnitsTypeDesc", Order = 151)]
        public string TipoUnidadDes
        {
            get { return tipoUnidadDes; }
            set { tipoUnidadDes = value; }
        }

        private string tipoHoraDes = string.Empty;
        [DataMember(Name = "readonly_TimeTypeDesc", Order = 141)]
        public string TipoHoraDes
        {
            get { return tipoHoraDes; }
            set { tipoHoraDes = value; }
        }

        #endregion

        #region "Funciones Operacionales"

        /// <summary>
        /// Copies each change-tracked property through its setter, so every differing value is
        /// flagged, and a different Fecha or CodLinea also sets IsKeyChanged. PrecioHoraEmp, Horas
        /// and ImpMonedaOrigen are copied in that order, and each setter recomputes from the fields
        /// already copied, so both derived amounts end up matching the source's inputs. An argument
        /// that is not a ParteTrabajador throws InvalidCastException.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ParteTrabajador objOriginal = (ParteTrabajador)objBO;
            this.Fecha = objOriginal.Fecha;
            this.CodLinea = objOriginal.CodLinea;
            this.CodTrabajador = objOriginal.CodTrabajador;
            this.Comentario = objOriginal.Comentario;
            this.CentroCosto = objOriginal.CentroCosto;
            this.CodObra = objOriginal.CodObra;
            this.PresupObra = objOriginal.PresupObra;
            this.CodCapitulo = objOriginal.CodCapitulo;
            this.CodDescompuesto = objOriginal.CodDescompuesto;
            this.CodContrato = objOriginal.CodContrato;
            this.PrecioHoraEmp = objOriginal.PrecioHoraEmp;
            this.CentroCostoDes = objOriginal.CentroCostoDes;
            this.Horas = objOriginal.Horas;
            this.TipoHora = objOriginal.TipoHora;
            this.TipoUnidad = objOriginal.TipoUnidad;
            this.CodUnitario = objOriginal.CodUnitario;
            this.GPTrabajador = objOriginal.GPTrabajador;
            this.CodMonedaOrigen = objOriginal.CodMonedaOrigen;
            this.CodMonedaDestino = objOriginal.CodMonedaDestino;
            this.ImpTipoCambio = objOriginal.ImpTipoCambio;
            this.FechaTipoCambio = objOriginal.FechaTipoCambio;
            this.ImpMonedaOrigen = objOriginal.ImpMonedaOrigen;
        }

        public override int GetHashCode()
        {
            return (getSHA1(Fecha.ToString() + CodLinea.ToString())).GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Adds a text form of the date and identity based on the date-and-line key; serialized under
    /// the contract name Timesheet.
    /// </summary>
    [DataContract(Name = "Timesheet", Namespace = "Core")]
    public class ParteTrabajadorBCtl : ParteTrabajador
    {

        #region "Constructores"
        public ParteTrabajadorBCtl()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Returns the culture's short date, or an empty string while fecha still equals
        /// DateUtil.MinValue, as it does right after construction.
        /// </summary>
        [DataMember(Name = "readonly_TimesheetDate", Order = 10)]
        public string FechaToString
        {
            get
            {
                if (fecha != null)
                {
                    if (!fecha.Equals(DateUtil.MinValue))
                    {
                        return fecha.ToShortDateString();
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                //Esta propiedad no es necesaria y me sobreescribe el valor de fecha
            }
        }

        #region "Funciones Operacionales"

        /// <summary>
        /// Equal when the argument is a ParteTrabajadorBCtl with the same fecha, time included, and
        /// the same codLinea. Null or any other type gives false, because the is test
        /// short-circuits before the casts run. Worker, hours and the other fields are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool flagCompare = (obj is ParteTrabajadorBCtl && 
                                this.fecha.Equals(((ParteTrabajadorBCtl)obj).fecha) &&
                                this.codLinea.Equals(((ParteTrabajadorBCtl)obj).codLinea));
            
            return flagCompare;
        }

        public override int GetHashCode()
        {
            return (getSHA1(this.fecha.ToShortDateString() + this.codLinea.ToString())).GetHashCode();
        }

        /// <summary>
        /// The cast makes any argument that is not a ParteTrabajadorBCtl throw InvalidCastException
        /// before base.Copy runs. The copying itself, including the derived amounts and
        /// IsKeyChanged, is done by ParteTrabajador.Copy.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ParteTrabajadorBCtl objOriginal = (ParteTrabajadorBCtl)objBO;
            base.Copy(objBO);
         }

        #endregion
    }
}
