/*
 * Holds one period of a worker's employment with a company, keyed by worker code and start date,
 * together with hour counts and two sets of four rates (costo and nomina) for normal, overtime,
 * night and holiday hours. It is a BusinessObject whose setters write only on a change and then
 * report the property name to ChangePersistenceState as Modified; the two key setters also raise
 * IsKeyChanged. Only members carrying DataMember take part in the "CompanyHistory" data contract,
 * so the hour counts and the nomina values are left out of it. Equals and GetHashCode use the key
 * alone, and Copy replays another instance through the setters.
 */
using System;
namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
    [System.Runtime.Serialization.DataContract(Name = "CompanyHistory", Namespace = "Core")]
    public class HistorialEmpresa : BusinessObject
    {
        /// <summary>
        /// Together with fechaAlta this forms the record's identity for Equals, GetHashCode and the
        /// key-change flag.
        /// </summary>
        private int codTrabajador;
        /// <summary>
        /// The default constructor sets this to DateTime.Today, the local date at midnight.
        /// </summary>
        private DateTime fechaAlta;
        /// <summary>
        /// Starts at DateTime.MinValue in the default constructor and carries no validation
        /// attribute.
        /// </summary>
        private DateTime fechaBaja;
        private string empresa;
        /// <summary>
        /// The two hour counts are validated against a maximum value but are not serialized by the
        /// data contract.
        /// </summary>
        private decimal horas;
        private decimal horasSabado;
        /// <summary>
        /// These four values are serialized, under the names StandardWorkHours, OvertimeWorkHours,
        /// NightWorkHours and HolidayWorkHours.
        /// </summary>
        private decimal costoHorasNormales;
        private decimal costoHorasExtras;
        private decimal costoHorasNocturnas;
        private decimal costoHorasFestivas;
        /// <summary>
        /// These four values are limited by ValidateMaxValue and have no DataMember, so they are
        /// not serialized.
        /// </summary>
        private decimal nominaHorasNormales;
        private decimal nominaHorasExtras;
        private decimal nominaHorasNocturnas;
        private decimal nominaHorasFestivas;
        /// <summary>
        /// Creates an empty record: worker 0, start today, end at DateTime.MinValue, empty company,
        /// and every amount zero.
        /// </summary>
        public HistorialEmpresa()
        {
            codTrabajador = 0;
            fechaAlta = DateTime.Today;
            fechaBaja = DateTime.MinValue;
            empresa = string.Empty;
            horas = 0;
            horasSabado = 0;
            costoHorasNormales = 0;
            costoHorasExtras = 0;
            costoHorasNocturnas = 0;
            costoHorasFestivas = 0;
            nominaHorasNormales = 0;
            nominaHorasExtras = 0;
            nominaHorasNocturnas = 0;
            nominaHorasFestivas = 0;
        }
        /// <summary>
        /// Fills the fields directly, bypassing the setters, so the new object is not marked
        /// Modified. The four imp/horas parameters after horasSabado go to the costo fields in the
        /// order normal, extra, night, holiday. The four T-named parameters that follow go to the
        /// nomina fields in the same order, so callers must keep this positional order.
        /// </summary>
        public HistorialEmpresa(int codTrabajdor, DateTime fechaAlta, DateTime fechaBaja, string empresaTrab,
            decimal horas,
            decimal horasSabado,
            decimal impHorasNormales,
            decimal horasExtrasNormales,
            decimal horasNocturnas,
            decimal impHorasFestivas,
            decimal impTHorasNormales,
            decimal horasTExtrasNormales,
            decimal horasTNocturnas,
            decimal impTHorasFestivas)
        {
            this.codTrabajador = codTrabajdor;
            this.fechaAlta = fechaAlta;
            this.fechaBaja = fechaBaja;
            this.empresa = empresaTrab;
            this.horas = horas;
            this.horasSabado = horasSabado;
            this.costoHorasNormales = impHorasNormales;
            this.costoHorasExtras = horasExtrasNormales;
            this.costoHorasNocturnas = horasNocturnas;
            this.costoHorasFestivas = impHorasFestivas;
            this.nominaHorasNormales = impTHorasNormales;
            this.nominaHorasExtras = horasTExtrasNormales;
            this.nominaHorasNocturnas = horasTNocturnas;
            this.nominaHorasFestivas = impTHorasFestivas;

        }
        #region Accessors
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "EmployeeId", Order = 10)]
        public int CodTrabajador
        {
            get
            {
                return this.codTrabajador;
            }
            set
            {
                // Part of the key, so a real change raises IsKeyChanged along with the Modified
                // state.
                if (this.codTrabajador != value)
                {
                    this.codTrabajador = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajdor");
                }
            }
        }
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateDateTimeNullValue("FechaAlta", "Debe ingresar una fecha de alta válida")]
        [System.Runtime.Serialization.DataMember(Name = "StartDate", Order = 20)]
        public DateTime FechaAlta
        {
            get
            {
                return this.fechaAlta;
            }
            set
            {
                // The start date is the second key field. Any change, even to the time of day,
                // counts as a key change, because DateTime comparison includes the time.
                if (this.fechaAlta != value)
                {
                    this.fechaAlta = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "EndDate", Order = 30)]
        public DateTime FechaBaja
        {
            get
            {
                return this.fechaBaja;
            }
            set
            {
                // The end date is not part of the key, so changing it marks the object Modified
                // without raising IsKeyChanged.
                if (this.fechaBaja != value)
                {
                    this.fechaBaja = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaBaja");
                }
            }
        }
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("La empresa no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember(Name = "CompanyId", Order = 40)]
        public string Empresa
        {
            get
            {
                return this.empresa;
            }
            set
            {
                // The company value must be present, non-blank and at most 10 characters according
                // to its validation attributes; the setter itself does not check any of this.
                if (this.empresa != value)
                {
                    this.empresa = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
                }
            }
        }
        [EvilAttributes.ValidateMaxValue(99999.99, "El valor máximo es number(5.2)")]
        public decimal Horas
        {
            get
            {
                return this.horas;
            }
            set
            {
                // Hour values go through the same change check, so setting an equal decimal (for
                // example 8.0 against 8) leaves the state untouched, since decimal equality
                // ignores trailing zeros.
                if (this.horas != value)
                {
                    this.horas = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Horas");
                }
            }
        }
        [EvilAttributes.ValidateMaxValue(99999.99, "El valor máximo es number(5.2)")]
        public decimal HorasSabado
        {
            get
            {
                return this.horasSabado;
            }
            set
            {
                if (this.horasSabado != value)
                {
                    this.horasSabado = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "HorasSabado");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "StandardWorkHours", Order = 70)]
        public decimal CostoHorasNormales
        {
            get
            {
                return this.costoHorasNormales;
            }
            set
            {
                // Each rate setter compares and then reports its own property name, which lets the
                // change tracking tell the rates apart.
                if (this.costoHorasNormales != value)
                {
                    this.costoHorasNormales = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CostoHorasNormales");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "OvertimeWorkHours", Order = 80)]
        public decimal CostoHorasExtras
        {
            get
            {
                return this.costoHorasExtras;
            }
            set
            {
                if (this.costoHorasExtras != value)
                {
                    this.costoHorasExtras = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CostoHorasExtras");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "NightWorkHours", Order = 90)]
        public decimal CostoHorasNocturnas
        {
            get
            {
                return this.costoHorasNocturnas;
            }
            set
            {
                if (this.costoHorasNocturnas != value)
                {
                    this.costoHorasNocturnas = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CostoHorasNocturnas");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "HolidayWorkHours", Order = 100)]
        public decimal CostoHorasFestivas
        {
            get
            {
                return this.costoHorasFestivas;
            }
            set
            {
                if (this.costoHorasFestivas != value)
                {
                    this.costoHorasFestivas = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CostoHorasFestivas");
                }
            }
        }
        /// <summary>
        /// The nomina amounts are capped at 1e+17 by validation and only reach persistence through
        /// this object's state, not the data contract.
        /// </summary>
        [EvilAttributes.ValidateMaxValue(1e+17, "El valor máximo es number(17.2)")]
        public decimal NominaHorasNormales
        {
            get
            {
                return this.nominaHorasNormales;
            }
            set
            {
                if (this.nominaHorasNormales != value)
                {
                    this.nominaHorasNormales = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NominaHorasNormales");
                }
            }
        }
        [EvilAttributes.ValidateMaxValue(1e+17, "El valor máximo es number(17.2)")]
        public decimal NominaHorasExtras
        {
            get
            {
                return this.nominaHorasExtras;
            }
            set
            {
                if (this.nominaHorasExtras != value)
                {
                    this.nominaHorasExtras = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NominaHorasExtras");
                }
            }
        }
        [EvilAttributes.ValidateMaxValue(1e+17, "El valor máximo es number(17.2)")]
        public decimal NominaHorasNocturnas
        {
            get
            {
                return this.nominaHorasNocturnas;
            }
            set
            {
                if (this.nominaHorasNocturnas != value)
                {
                    this.nominaHorasNocturnas = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NominaHorasNocturnas");
                }
            }
        }
        [EvilAttributes.ValidateMaxValue(1e+17, "El valor máximo es number(17.2)")]
        public decimal NominaHorasFestivas
        {
            get
            {
                return this.nominaHorasFestivas;
            }
            set
            {
                if (this.nominaHorasFestivas != value)
                {
                    this.nominaHorasFestivas = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NominaHorasFestivas");
                }
            }
        }
        #endregion
        /// <summary>
        /// Two periods are equal when worker code and start date match. DateTime.Equals compares
        /// ticks, so two starts on the same day but at different times are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is HistorialEmpresa) && ((this.codTrabajador.Equals(((HistorialEmpresa)obj).CodTrabajador)) && (this.fechaAlta.Equals(((HistorialEmpresa)obj).FechaAlta))));
        }
        public override int GetHashCode()
        {
            // Combines the string hashes of the worker code and the start date. Because
            // DateTime.ToString follows the current culture, equal dates produce equal hashes as
            // long as the culture stays the same.
            return this.codTrabajador.ToString().GetHashCode() + this.fechaAlta.ToString().GetHashCode();
        }
        public HistorialEmpresa Clone()
        {
            return (HistorialEmpresa)this.GetClone();
        }
        /// <summary>
        /// Throws InvalidCastException for any other BusinessObject type. Values are copied key
        /// first through the setters, so this object ends up marked Modified, and key-changed where
        /// the worker or start date differ. Only the fields that actually differ trigger the
        /// tracking.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            HistorialEmpresa objT = (HistorialEmpresa)objBO;
            this.CodTrabajador = objT.CodTrabajador;
            this.FechaAlta = objT.FechaAlta;
            this.FechaBaja = objT.FechaBaja;
            this.Empresa = objT.Empresa;
            this.Horas = objT.Horas;
            this.HorasSabado = objT.HorasSabado;
            this.CostoHorasNormales = objT.CostoHorasNormales;
            this.CostoHorasExtras = objT.CostoHorasExtras;
            this.CostoHorasNocturnas = objT.CostoHorasNocturnas;
            this.CostoHorasFestivas = objT.CostoHorasFestivas;
            this.NominaHorasNormales = objT.NominaHorasNormales;
            this.NominaHorasExtras = objT.NominaHorasExtras;
            this.NominaHorasNocturnas = objT.NominaHorasNocturnas;
            this.NominaHorasFestivas = objT.NominaHorasFestivas;
        }
    }
}
