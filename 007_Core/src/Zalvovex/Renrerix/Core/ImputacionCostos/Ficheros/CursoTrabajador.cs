/*
 * Holds one training-course record for a worker as a BusinessObject whose persistence state is
 * driven by its property setters. Each setter compares before writing, and on a change reports the
 * property name to ChangePersistenceState as Modified. The worker code and line number act as the
 * key: their setters also raise IsKeyChanged, and Equals and GetHashCode look only at them. The
 * next-course code is held both as an int and as a string mirror, and their setters keep each
 * other in step. Copy replays another instance's values through the setters, so change tracking
 * fires as if each property had been edited.
 */
using System;
namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
    [System.Runtime.Serialization.DataContract(Name = "Course", Namespace = "Core")]
    public class CursoTrabajador : BusinessObject
    {
        /// <summary>
        /// Together with nroLinea this is the record's identity, used by Equals, GetHashCode and
        /// the key-change flag.
        /// </summary>
        private int codTrabajador;
        private int nroLinea;
        /// <summary>
        /// The default constructor seeds this with the current UTC date and time.
        /// </summary>
        private DateTime fechaEntrega;
        private int codCurso;
        private string observaciones;
        /// <summary>
        /// Starts at DateTime.MinValue in the default constructor; no validation attribute is
        /// applied to it.
        /// </summary>
        private DateTime fechaProxCurso;
        private int proxCursoRealizar;
        private string descripcionProxCurso;
        /// <summary>
        /// Gives a new, blank record: zero codes, empty strings, delivery date set to now (UTC),
        /// and next-course date at DateTime.MinValue. The string mirror of the next-course code is
        /// not set here, so it stays null.
        /// </summary>
        public CursoTrabajador()
        {
            codTrabajador = 0;
            nroLinea = 0;
            fechaEntrega = DateTime.UtcNow;
            codCurso = 0;
            observaciones = string.Empty;
            fechaProxCurso = DateTime.MinValue;
            proxCursoRealizar = 0;
            descripcionProxCurso = string.Empty;
        }
        /// <summary>
        /// Assigns the fields directly instead of going through the setters, so building from
        /// stored values does not mark the object Modified or key-changed. It does not fill
        /// AuxiliarProxCursoRealizar either, so that mirror stays null until ProxCursoRealizar or
        /// the mirror itself is set.
        /// </summary>
        public CursoTrabajador(int codTrabajador, int linea, DateTime fechaEntrega, int codCurso, string observaciones, DateTime fechaProxCurso, int proxCursoRealizar, string descripcionProxCurso)
        {
            this.codTrabajador = codTrabajador;
            this.nroLinea = linea;
            this.fechaEntrega = fechaEntrega;
            this.codCurso = codCurso;
            this.observaciones = observaciones;
            this.fechaProxCurso = fechaProxCurso;
            this.proxCursoRealizar = proxCursoRealizar;
            this.descripcionProxCurso = descripcionProxCurso;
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
                // Setting the same number again does nothing, so reloading an unchanged value
                // leaves the persistence state alone.
                if (this.codTrabajador != value)
                {
                    this.codTrabajador = value;
                    // This field is part of the key, so a change flags IsKeyChanged as well as the
                    // Modified state.
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajador");
                }
            }
        }
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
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
                    this.nroLinea = value;
                    // NroLinea is the second key field and is flagged the same way as
                    // CodTrabajador.
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NroLinea");
                }
            }
        }
        [EvilAttributes.ValidateDateTimeNullValue("FechaEntrega", "Debe ingresar una fecha de entrega válida")]
        [System.Runtime.Serialization.DataMember(Name = "Date", Order = 30)]
        public DateTime FechaEntrega
        {
            get
            {
                return this.fechaEntrega;
            }
            set
            {
                if (this.fechaEntrega != value.Date)
                {
                    this.fechaEntrega = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaEntrega");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [EvilAttributes.ValidatePositiveNumber(false, "Debe ingresar un curso")]
        [System.Runtime.Serialization.DataMember(Name = "CourseId", Order = 40)]
        public int CodCurso
        {
            get
            {
                return this.codCurso;
            }
            set
            {
                if (this.codCurso != value)
                {
                    this.codCurso = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CodCurso");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(250, "El largo no puede superar 250 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Comments", Order = 50)]
        public string Observaciones
        {
            get
            {
                return this.observaciones;
            }
            set
            {
                if (this.observaciones != value)
                {
                    this.observaciones = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Observaciones");
                }
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "NextTrainingDate", Order = 60)]
        public DateTime FechaProxCurso
        {
            get
            {
                return this.fechaProxCurso;
            }
            set
            {
                if (this.fechaProxCurso != value)
                {
                    this.fechaProxCurso = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaProxCurso");
                }
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "NextCourseId", Order = 70)]
        public int ProxCursoRealizar
        {
            get
            {
                return this.proxCursoRealizar;
            }

            set
            {
                // Writes the field first, then pushes the value's text into the string mirror. For
                // example, setting 7 stores 7, sets the mirror to "7" (whose setter parses it back
                // to 7), and then reports ProxCursoRealizar as Modified.
                if (this.proxCursoRealizar != value)
                {
                    this.proxCursoRealizar = value;
                    try
                    {
                        this.AuxiliarProxCursoRealizar = value.ToString();
                    }
                    catch (Exception) { }
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "ProxCursoRealizar");
                }
            }
        }
        /// <summary>
        /// String form of proxCursoRealizar, kept for text-based input; it has no DataMember, so it
        /// is not part of the serialized contract.
        /// </summary>
        private string _AuxiliarProxCursoRealizar;
        public string AuxiliarProxCursoRealizar
        {
            get
            {
                return this._AuxiliarProxCursoRealizar;
            }
            // Parses text back into the int code. "12" stores 12 straight into the field. Null or
            // empty routes through the ProxCursoRealizar property to reset the code to 0. Each
            // path then reports AuxiliarProxCursoRealizar as Modified.
            set
            {
                if (this._AuxiliarProxCursoRealizar != value)
                {
                    this._AuxiliarProxCursoRealizar = value;
                    if (string.IsNullOrEmpty(value))
                    {
                        // Going through the property means the mirror is set again to "0" when the
                        // code was non-zero. If the code was already 0, nothing further happens
                        // and the mirror keeps the empty value.
                        this.ProxCursoRealizar = 0;
                    }
                    else
                    {
                        // Writes the field directly rather than the property, so the two setters
                        // do not keep calling each other. Int32.Parse throws on text that is not a
                        // whole number, before the Modified state is reported.
                        this.proxCursoRealizar = Int32.Parse(value);
                    }
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "AuxiliarProxCursoRealizar");
                }
            }
        }
        [EvilAttributes.ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "NextCourseDescription", Order = 80)]
        public string DescripcionProxCurso
        {
            get
            {
                return this.descripcionProxCurso;
            }
            set
            {
                if (this.descripcionProxCurso != value)
                {
                    this.descripcionProxCurso = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionProxCurso");
                }
            }
        }
        #endregion
        /// <summary>
        /// Two records are equal when worker code and line number match, whatever their other
        /// fields hold.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is CursoTrabajador) && ((this.codTrabajador.Equals(((CursoTrabajador)obj).CodTrabajador)) && (this.nroLinea.Equals(((CursoTrabajador)obj).NroLinea))));
        }
        public override int GetHashCode()
        {
            return this.codTrabajador.ToString().GetHashCode() + this.nroLinea.ToString().GetHashCode();
        }
        public CursoTrabajador Clone()
        {
            return (CursoTrabajador)this.GetClone();
        }
        /// <summary>
        /// Throws InvalidCastException if objBO is not a CursoTrabajador. Each value goes through
        /// its setter, so only the values that differ mark this object Modified. Key differences
        /// also set IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            CursoTrabajador objT = (CursoTrabajador)objBO;
            this.CodTrabajador = objT.CodTrabajador;
            this.NroLinea = objT.NroLinea;
            this.FechaEntrega = objT.FechaEntrega;
            this.CodCurso = objT.CodCurso;
            this.Observaciones = objT.Observaciones;
            this.FechaProxCurso = objT.FechaProxCurso;
            this.ProxCursoRealizar = objT.ProxCursoRealizar;
            this.DescripcionProxCurso = objT.DescripcionProxCurso;
        }
    }
}
