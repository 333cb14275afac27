/*
 * Holds one medical examination entry for a worker, keyed by worker code and line number, with the
 * examination date, a supplier code, the result text and the next-examination date. It is a
 * BusinessObject whose setters compare before writing and then report the property name to
 * ChangePersistenceState as Modified; the two key setters also raise IsKeyChanged. Equals and
 * GetHashCode look only at the key, and Copy moves another instance's values through the setters
 * so tracking fires.
 */
using System;
namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
    [System.Runtime.Serialization.DataContract(Name = "MedicalExamination", Namespace = "Core")]
    public class HistorialMedico : BusinessObject
    {
        /// <summary>
        /// Together with nroLinea this forms the identity used by Equals, GetHashCode and the
        /// key-change flag.
        /// </summary>
        private int codTrabajador;
        private int nroLinea;
        private DateTime fechaReconocimiento;
        private int codProveedor;
        private string resulRevision;
        private DateTime fechaProxRevision;
        /// <summary>
        /// Produces a blank entry dated now (UTC), with a zero supplier code and the next
        /// examination at DateTime.MinValue.
        /// </summary>
        public HistorialMedico()
        {
            codTrabajador = 0;
            nroLinea = 0;
            fechaReconocimiento = DateTime.UtcNow;
            codProveedor = 0;
            resulRevision = string.Empty;
            fechaProxRevision = DateTime.MinValue;
        }
        /// <summary>
        /// Assigns the fields directly, so loading stored values does not mark the object Modified.
        /// </summary>
        public HistorialMedico(int codTrabajador, int linea, DateTime fechaReconocimiento, int codProveedor, string resulRevision, DateTime fechaProxRevision)
        {
            this.codTrabajador = codTrabajador;
            this.nroLinea = linea;
            this.fechaReconocimiento = fechaReconocimiento;
            this.codProveedor = codProveedor;
            this.resulRevision = resulRevision;
            this.fechaProxRevision = fechaProxRevision;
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
                if (this.codTrabajador != value)
                {
                    // This is a key field, so a change raises IsKeyChanged as well as the Modified
                    // state.
                    this.codTrabajador = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajador");
                }
            }
        }
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "LineId", Order = 20)]
        public int NroLinea
        {
            get
            {
                return this.nroLinea;
            }
            set
            {
                if (this.nroLinea != value)
                {
                    // The line number allows up to 5 digits here, compared with 4 for the line
                    // number in the course record.
                    this.nroLinea = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NroLinea");
                }
            }
        }
        [EvilAttributes.ValidateDateTimeNullValue("FechaReconocimiento", "Debe ingresar una fecha de reconocimiento válida")]
        [System.Runtime.Serialization.DataMember(Name = "ExaminationDate", Order = 30)]
        public DateTime FechaReconocimiento
        {
            get
            {
                return this.fechaReconocimiento;
            }
            set
            {
                if (this.fechaReconocimiento != value.Date)
                {
                    this.fechaReconocimiento = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaReconocimiento");
                }
            }
        }
        /// <summary>
        /// Validation requires a positive supplier code, so the default 0 from the constructor
        /// fails until a code is set.
        /// </summary>
        [EvilAttributes.ValidatePositiveNumber(false, "Debe ingresar un codigo para el proveedor")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "SupplierId", Order = 40)]
        public int CodProveedor
        {
            get
            {
                return this.codProveedor;
            }
            set
            {
                if (this.codProveedor != value)
                {
                    this.codProveedor = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(250, "El largo no puede superar 250 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "ExaminationResults", Order = 50)]
        public string ResulRevision
        {
            get
            {
                return this.resulRevision;
            }
            set
            {
                if (this.resulRevision != value)
                {
                    this.resulRevision = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "ResulRevision");
                }
            }
        }
        /// <summary>
        /// Has no validation attribute, so DateTime.MinValue from the default constructor passes as
        /// it is.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "NextExaminationDate", Order = 60)]
        public DateTime FechaProxRevision
        {
            get
            {
                return this.fechaProxRevision;
            }
            set
            {
                if (this.fechaProxRevision != value)
                {
                    this.fechaProxRevision = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaProxRevision");
                }
            }
        }
        #endregion
        /// <summary>
        /// Entries are equal on worker code and line number alone, whatever their other fields
        /// hold.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is HistorialMedico) && ((this.codTrabajador.Equals(((HistorialMedico)obj).CodTrabajador)) && (this.nroLinea.Equals(((HistorialMedico)obj).NroLinea))));
        }
        public override int GetHashCode()
        {
            return this.codTrabajador.ToString().GetHashCode() + this.nroLinea.ToString().GetHashCode();
        }
        public HistorialMedico Clone()
        {
            return (HistorialMedico)this.GetClone();
        }
        /// <summary>
        /// Casts the argument, which throws for other types, and then sets each property in turn.
        /// Only values that differ update this object's state.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            HistorialMedico objT = (HistorialMedico)objBO;
            this.CodTrabajador = objT.CodTrabajador;
            this.NroLinea = objT.NroLinea;
            this.FechaReconocimiento = objT.FechaReconocimiento;
            this.CodProveedor = objT.CodProveedor;
            this.ResulRevision = objT.ResulRevision;
            this.FechaProxRevision = objT.FechaProxRevision;
        }
    }
}
