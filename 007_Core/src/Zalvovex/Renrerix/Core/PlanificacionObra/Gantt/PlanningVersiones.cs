/*
 * Models one version of a Gantt schedule, identified by a work code, a budget-type code and a
 * version number. Each version carries its dates, status flags and audit data, plus collections of
 * tasks, division tasks, predecessor links, nested versions and a task list. Scalar setters report
 * each real change to the base class's persistence tracking, and the three identity setters also
 * raise IsKeyChanged. Equals and GetHashCode are built on those same three identity values. Copy
 * replays the scalar values through the setters, so the target is marked modified wherever a value
 * differed.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures.General;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
    /// <summary>
    /// The contract name and namespace fix the wire names, so renaming the class leaves the
    /// serialized form unchanged, while changing either string changes it.
    /// </summary>
    [DataContract(Name = "PlanningVersions", Namespace = "Core")]
    public class PlanningVersiones : BusinessObject
    {

        #region Atributos
        /// <summary>
        /// First part of the identity; together with tPreCod and idVersion it feeds Equals and
        /// GetHashCode.
        /// </summary>
        private string obrCod;
        private string tPreCod;
        private long idVersion;
        private long idCalendario;
        private DateTime fechaInicio;
        private DateTime fechaFin;
        private bool lineaBase;
        private bool bloqueada;
        private bool activa;
        private bool actualizarAvance;
        private bool actualizarFechaInicio;
        private DateTime fechaAlta;
        private string usuarioAlta;
        private DateTime fechaModificacion;
        private string usuarioModificacion;
        /// <summary>
        /// Neither constructor sets this field, so it stays null until assigned.
        /// </summary>
        private string usuarioModificacionNombre;
        /// <summary>
        /// Neither constructor sets this field, so it starts at 0.
        /// </summary>
        private int cantidadDecimales;
        /// <summary>
        /// Copy, Equals and GetHashCode never touch the four containers or the task list. They
        /// travel with the object only through serialization or direct property access.
        /// </summary>
        private BusinessContainer<PlanningTareas> tareas;
        private BusinessContainer<PlanningTareasDivision> tareasDivision;
        private BusinessContainer<PlanningTareasPredecesoras> tareasPredecesoras;
        private BusinessContainer<PlanningVersiones> versiones;
        private List<PlanningTareas> arbolTareas;
        #endregion

        #region Constructores
        public PlanningVersiones()
        {
            this.obrCod = String.Empty;
            this.tPreCod = String.Empty;
            this.idVersion = 0;
            this.idCalendario = 0;
            // Start and end begin at DateUtil.NullValueGenexus rather than a real date, while the
            // audit dates below take the local current time at construction.
            this.fechaInicio = DateUtil.NullValueGenexus;
            this.fechaFin = DateUtil.NullValueGenexus;
            this.lineaBase = false;
            this.bloqueada = false;
            // Every status flag starts false, so a fresh version is neither a baseline, locked nor
            // active.
            this.activa = false;
            this.actualizarAvance = false;
            this.actualizarFechaInicio = false;
            this.fechaAlta = DateTime.Now;
            this.usuarioAlta = String.Empty;
            this.fechaModificacion = DateTime.Now;
            this.usuarioModificacion = String.Empty;
            // Collections start empty, never null, so callers can add to them right after
            // construction.
            this.tareas = new BusinessContainer<PlanningTareas>();
            this.tareasDivision = new BusinessContainer<PlanningTareasDivision>();
            this.tareasPredecesoras = new BusinessContainer<PlanningTareasPredecesoras>();
            this.versiones = new BusinessContainer<PlanningVersiones>();
            this.arbolTareas = new List<PlanningTareas>();
        }

        /// <summary>
        /// Takes every scalar except UsuarioModificacionNombre and CantidadDecimales, which stay
        /// null and 0. Values are stored as given, nulls included, without passing through the
        /// setters.
        /// </summary>
        public PlanningVersiones(string obrCod, string tPreCod, long idVersion, long idCalendario, DateTime fechaInicio, DateTime fechaFin, bool lineaBase, bool bloqueada, bool activa, bool actualizarAvance, bool actualizarFechaInicio, DateTime fechaAlta, string usuarioAlta, DateTime fechaModificacion, string usuarioModificacion)
        {
            this.obrCod = obrCod;
            this.tPreCod = tPreCod;
            this.idVersion = idVersion;
            this.idCalendario = idCalendario;
            this.fechaInicio = fechaInicio;
            this.fechaFin = fechaFin;
            this.lineaBase = lineaBase;
            this.bloqueada = bloqueada;
            this.activa = activa;
            this.actualizarAvance = actualizarAvance;
            this.actualizarFechaInicio = actualizarFechaInicio;
            this.fechaAlta = fechaAlta;
            this.usuarioAlta = usuarioAlta;
            this.fechaModificacion = fechaModificacion;
            this.usuarioModificacion = usuarioModificacion;
            // Collections are created fresh and empty here too, so a version built this way has no
            // tasks until some are added.
            this.tareas = new BusinessContainer<PlanningTareas>();
            this.tareasDivision = new BusinessContainer<PlanningTareasDivision>();
            this.tareasPredecesoras = new BusinessContainer<PlanningTareasPredecesoras>();
            this.versiones = new BusinessContainer<PlanningVersiones>();
            this.arbolTareas = new List<PlanningTareas>();
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// The attributes declare the code required, non-blank and at most 5 characters. The setter
        /// itself does not check these rules.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "ProjectId", Order = 10)]
        public string ObrCod
        {
            get
            {
                return this.obrCod;
            }
            set
            {
                // Only a real change updates the field, so reassigning the same code leaves the
                // persistence state untouched.
                if (this.obrCod != value)
                {
                    this.obrCod = value;
                    // Changing any of the three identity properties sets IsKeyChanged and also
                    // changes what Equals and GetHashCode return. The object must therefore not be
                    // changed this way while it sits in a hash-based collection.
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "BudgetId", Order = 20)]
        public string TPreCod
        {
            get
            {
                return this.tPreCod;
            }
            set
            {
                if (this.tPreCod != value)
                {
                    this.tPreCod = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TPreCod");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "VersionId", Order = 30)]
        public long IdVersion
        {
            get
            {
                return this.idVersion;
            }
            set
            {
                if (this.idVersion != value)
                {
                    this.idVersion = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdVersion");
                }
            }
        }

        /// <summary>
        /// The calendar is not part of the identity, so changing it marks the object Modified
        /// without setting IsKeyChanged.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "CalendarId", Order = 40)]
        public long IdCalendario
        {
            get
            {
                return this.idCalendario;
            }
            set
            {
                if (this.idCalendario != value)
                {
                    this.idCalendario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCalendario");
                }
            }
        }

        /// <summary>
        /// Start and end dates are not checked against each other, so a start later than the end is
        /// accepted.
        /// </summary>
        [DataMember(Name = "StartDate", Order = 50)]
        public DateTime FechaInicio
        {
            get
            {
                return this.fechaInicio;
            }
            set
            {
                if (this.fechaInicio != value)
                {
                    this.fechaInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaInicio");
                }
            }
        }

        [DataMember(Name = "EndDate", Order = 60)]
        public DateTime FechaFin
        {
            get
            {
                return this.fechaFin;
            }
            set
            {
                if (this.fechaFin != value)
                {
                    this.fechaFin = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFin");
                }
            }
        }

        [DataMember(Name = "Baseline", Order = 70)]
        public bool LineaBase
        {
            get
            {
                return this.lineaBase;
            }
            set
            {
                if (this.lineaBase != value)
                {
                    this.lineaBase = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "LineaBase");
                }
            }
        }

        [DataMember(Name = "Locked", Order = 80)]
        public bool Bloqueada
        {
            get
            {
                return this.bloqueada;
            }
            set
            {
                if (this.bloqueada != value)
                {
                    this.bloqueada = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Bloqueada");
                }
            }
        }

        [DataMember(Name = "Active", Order = 90)]
        public bool Activa
        {
            get
            {
                return this.activa;
            }
            set
            {
                if (this.activa != value)
                {
                    this.activa = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activa");
                }
            }
        }

        /// <summary>
        /// Active, ProgressUpdate and UpdateStartDate all use Order 90. Their relative position in
        /// the serialized output comes from the serializer's rule for equal orders, not from these
        /// numbers.
        /// </summary>
        [DataMember(Name = "ProgressUpdate", Order = 90)]
        public bool ActualizarAvance
        {
            get
            {
                return this.actualizarAvance;
            }
            set
            {
                if (this.actualizarAvance != value)
                {
                    this.actualizarAvance = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ActualizarAvance");
                }
            }
        }

        [DataMember(Name = "UpdateStartDate", Order = 90)]
        public bool ActualizarFechaInicio
        {
            get
            {
                return this.actualizarFechaInicio;
            }
            set
            {
                if (this.actualizarFechaInicio != value)
                {
                    this.actualizarFechaInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ActualizarFechaInicio");
                }
            }
        }

        /// <summary>
        /// The audit fields are set like any other property. Nothing here updates FechaModificacion
        /// or UsuarioModificacion when other properties change.
        /// </summary>
        [DataMember(Name = "DateAdded", Order = 100)]
        public DateTime FechaAlta
        {
            get
            {
                return this.fechaAlta;
            }
            set
            {
                if (this.fechaAlta != value)
                {
                    this.fechaAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "UserAdded", Order = 110)]
        public string UsuarioAlta
        {
            get
            {
                return this.usuarioAlta;
            }
            set
            {
                if (this.usuarioAlta != value)
                {
                    this.usuarioAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioAlta");
                }
            }
        }

        [DataMember(Name = "ModificationDate", Order = 120)]
        public DateTime FechaModificacion
        {
            get
            {
                return this.fechaModificacion;
            }
            set
            {
                if (this.fechaModificacion != value)
                {
                    this.fechaModificacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaModificacion");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "UserModification", Order = 130)]
        public string UsuarioModificacion
        {
            get
            {
                return this.usuarioModificacion;
            }
            set
            {
                if (this.usuarioModificacion != value)
                {
                    this.usuarioModificacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioModificacion");
                }
            }
        }

        /// <summary>
        /// Collection setters just replace the reference. They do not mark the object Modified, and
        /// assigning null makes the getter return null.
        /// </summary>
        [DataMember(Name = "Tasks", Order = 140)]
        public BusinessContainer<PlanningTareas> Tareas
        {
            get
            {
                return this.tareas;
            }
            set
            {
                this.tareas = value;
            }
        }

        [DataMember(Name = "DivisionTasks", Order = 150)]
        public BusinessContainer<PlanningTareasDivision> TareasDivision
        {
            get
            {
                return this.tareasDivision;
            }
            set
            {
                this.tareasDivision = value;
            }
        }

        [DataMember(Name = "PredecessorTasks", Order = 160)]
        public BusinessContainer<PlanningTareasPredecesoras> TareasPredecesoras
        {
            get
            {
                return this.tareasPredecesoras;
            }
            set
            {
                this.tareasPredecesoras = value;
            }
        }

        [DataMember(Name = "Versions", Order = 180)]
        public BusinessContainer<PlanningVersiones> Versiones
        {
            set
            {
                this.versiones = value;
            }
            get
            {
                return this.versiones;
            }
        }

        [DataMember(Name = "TreeTasks", Order = 190)]
        public List<PlanningTareas> ArbolTareas
        {
            get
            {
                return this.arbolTareas;
            }
            set
            {
                this.arbolTareas = value;
            }
        }

        /// <summary>
        /// Order 170 places this member between PredecessorTasks and Versions on the wire, even
        /// though it is declared after them.
        /// </summary>
        [DataMember(Name = "UserModificationName", Order = 170)]
        public string UsuarioModificacionNombre
        {
            get
            {
                return this.usuarioModificacionNombre;
            }
            set
            {
                if (this.usuarioModificacionNombre != value)
                {
                    this.usuarioModificacionNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioModificacionNombre");
                }
            }
        }

        [DataMember(Name = "DecimalQuantity", Order = 200)]
        public int CantidadDecimales
        {
            get
            {
                return this.cantidadDecimales;
            }
            set
            {
                if (this.cantidadDecimales != value)
                {
                    this.cantidadDecimales = value;
                    // The change is reported under the contract name DecimalQuantity, whereas the
                    // other setters here report the C# property name.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DecimalQuantity");
                }
            }
        }
        #endregion

        #region Métodos
        public override bool Equals(object obj)
        {
            // Two versions are equal when both are PlanningVersiones with the same ObrCod, TPreCod
            // and IdVersion. Strings compare case-sensitively, so codes that differ only in letter
            // case mean different versions. This instance's two codes must not be null, or the
            // call throws.
            return ((obj is PlanningVersiones) && obrCod.Equals(((PlanningVersiones)obj).ObrCod) && tPreCod.Equals(((PlanningVersiones)obj).TPreCod) && idVersion.Equals((((PlanningVersiones)obj).IdVersion)));
        }

        public override int GetHashCode()
        {
            // Sums the hashes of the three identity values, hashing idVersion through its decimal
            // text; for example, version 42 contributes the string hash of "42". Equal objects
            // therefore give equal hashes, and a null code on this instance throws.
            return obrCod.GetHashCode() + tPreCod.GetHashCode() + idVersion.ToString().GetHashCode();
        }

        private PlanningVersiones Clone()
        {
            // Relies on the base GetClone returning an object of this runtime type; the cast
            // throws otherwise.
            return (PlanningVersiones)this.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for any other BusinessObject type. A null
            // argument passes the cast and then throws on the next line.
            PlanningVersiones obj = (PlanningVersiones)objBO;
            // Assigning through the properties marks this object Modified for every value that
            // differs, and differing identity values also set IsKeyChanged. Identical values leave
            // the state alone.
            this.ObrCod = obj.ObrCod;
            this.TPreCod = obj.TPreCod;
            this.IdVersion = obj.IdVersion;
            this.IdCalendario = obj.IdCalendario;
            this.FechaInicio = obj.FechaInicio;
            this.FechaFin = obj.FechaFin;
            this.LineaBase = obj.LineaBase;
            this.Bloqueada = obj.Bloqueada;
            this.Activa = obj.Activa;
            this.ActualizarAvance = obj.ActualizarAvance;
            this.ActualizarFechaInicio = obj.ActualizarFechaInicio;
            this.FechaAlta = obj.FechaAlta;
            this.UsuarioAlta = obj.UsuarioAlta;
            this.FechaModificacion = obj.FechaModificacion;
            // Copying covers only the scalars the full constructor takes.
            // UsuarioModificacionNombre, CantidadDecimales, the four containers and ArbolTareas
            // keep this instance's own values.
            this.UsuarioModificacion = obj.UsuarioModificacion;
        }
        #endregion
    }
}
