/*
 * Holds one file attached to an opportunity version: its identifying keys, descriptive text, a
 * type id, a default flag, a size in kilobytes, the raw bytes, the user and a registration date,
 * all exposed as data-contract members. Each setter ignores a value equal to the current one;
 * otherwise it stores the value and reports a Modified change, with the property name, to the
 * BusinessObject base. The three key setters also raise IsKeyChanged. Equals and GetHashCode rest
 * only on the key triple IdOportunidad, IdOportunidadVersion and IdArchivo. Copy moves every value
 * through the setters, so the same change tracking applies to it.
 */
#region Usings
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
using NGenerics.DataStructures.General;
#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract()]
    public class CrmOportunidadesArchivos : BusinessObject
    {

		#region Miembros

        /// <summary>
        /// The first three fields form the composite key that Equals and GetHashCode compare; the
        /// remaining fields are data that never affects identity.
        /// </summary>
        private long idOportunidad;
        private long idOportunidadVersion;
        private long idArchivo;
        private string tipo;
        private string nombre;
        private string descripcion;
        private int idTipoArchivo;
        private bool porDefecto;
        /// <summary>
        /// Kept as its own number; nothing in this class derives it from the length of archivo, so
        /// the two agree only if callers keep them in step.
        /// </summary>
        private int size_Kb;
        /// <summary>
        /// The default constructor sets this to an empty array rather than null, so a fresh
        /// instance can be read without a null check.
        /// </summary>
        private byte[] archivo;
        private string usuario;
        private DateTime fechaAlta;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesArchivos.
        /// </summary>
        public CrmOportunidadesArchivos()
        {
            // A fresh instance has zero keys, empty strings, a false default flag, an empty byte
            // array and DateUtil.MinValue as its date, so none of its fields is null.
            this.idOportunidad = 0;
            this.idOportunidadVersion = 0;
            this.idArchivo = 0;
            this.tipo = string.Empty;
            this.nombre = string.Empty;
            this.descripcion = string.Empty;
            this.idTipoArchivo = 0;
            this.porDefecto = false;
            this.size_Kb = 0;
            this.archivo = new byte[] {};
            this.usuario = string.Empty;
            this.fechaAlta = DateUtil.MinValue;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesArchivos con valores 
        /// </summary>
        /// <param name="idOportunidad">IdOportunidad.</param>
        /// <param name="idOportunidadVersion">Version de Oportunidad.</param>
        /// <param name="idArchivo">IdArchivo.</param>
        /// <param name="tipo">Tipo.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="descripcion">Descripcion.</param>
        /// <param name="idTipoArchivo">IdTipoArchivo.</param>
        /// <param name="porDefecto">PorDefecto.</param>
        /// <param name="size_Kb">Tamaño (Kb).</param>
        /// <param name="archivo">Archivo.</param>
        /// <param name="usuario">Usuario.</param>
        /// <param name="fechaAlta">FechaAlta.</param>
        public CrmOportunidadesArchivos(long idOportunidad,long idOportunidadVersion,long idArchivo,string tipo,string nombre,string descripcion,int idTipoArchivo,bool porDefecto,int size_Kb,byte[] archivo,string usuario,DateTime fechaAlta)
        {
            // Fields are assigned directly rather than through the properties, so an object built
            // this way reports no Modified change and leaves IsKeyChanged untouched; null strings
            // or a null array are stored as passed.
            this.idOportunidad = idOportunidad;
            this.idOportunidadVersion = idOportunidadVersion;
            this.idArchivo = idArchivo;
            this.tipo = tipo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.idTipoArchivo = idTipoArchivo;
            this.porDefecto = porDefecto;
            this.size_Kb = size_Kb;
            this.archivo = archivo;
            this.usuario = usuario;
            this.fechaAlta = fechaAlta;
        }

        #endregion Constructor

		#region Propiedades

        /// <summary>
        /// The attributes declare a required rule and a ten-digit limit, but the setter itself does
        /// not check them, so it accepts any long.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo IdOportunidad es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidad no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdOportunidad
        {
            get { return this.idOportunidad; }
            set
            {
                // Returning early on an equal value keeps a no-op assignment from marking the
                // object Modified or flagging a key change.
                if (this.idOportunidad == value) { return; }
                this.idOportunidad = value;
                // The key flag is set before the state change is reported; IdOportunidadVersion
                // and IdArchivo below follow the same order.
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
            }
        }

        [EvilAttributes.ValidateRequired("El campo Version de Oportunidad es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo Version de Oportunidad no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdOportunidadVersion
        {
            get { return this.idOportunidadVersion; }
            set
            {
                if (this.idOportunidadVersion == value) { return; }
                this.idOportunidadVersion = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadVersion");
            }
        }

        [EvilAttributes.ValidateRequired("El campo IdArchivo es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo IdArchivo no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdArchivo
        {
            get { return this.idArchivo; }
            set
            {
                if (this.idArchivo == value) { return; }
                this.idArchivo = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArchivo");
            }
        }

        /// <summary>
        /// Only a 50-character limit is declared; like every non-key setter, this one reports
        /// Modified without touching IsKeyChanged.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(50, "El largo del campo Tipo no puede superar 50 caracteres.")]
        [DataMember()]
        public string Tipo
        {
            get { return this.tipo; }
            set
            {
                if (this.tipo == value) { return; }
                this.tipo = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
            }
        }

        [EvilAttributes.ValidateMaxLength(100, "El largo del campo Nombre no puede superar 100 caracteres.")]
        [DataMember()]
        public string Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre == value) { return; }
                this.nombre = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
            }
        }

        [EvilAttributes.ValidateMaxLength(100, "El largo del campo Descripcion no puede superar 100 caracteres.")]
        [DataMember()]
        public string Descripcion
        {
            get { return this.descripcion; }
            set
            {
                if (this.descripcion == value) { return; }
                this.descripcion = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
            }
        }

        /// <summary>
        /// An int with a declared five-digit limit, so 12345 fits and 123456 would exceed it.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(5, "El largo del campo IdTipoArchivo no puede superar 5 dígitos.")]
        [DataMember()]
        public int IdTipoArchivo
        {
            get { return this.idTipoArchivo; }
            set
            {
                if (this.idTipoArchivo == value) { return; }
                this.idTipoArchivo = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoArchivo");
            }
        }

        [DataMember()]
        public bool PorDefecto
        {
            get { return this.porDefecto; }
            set
            {
                if (this.porDefecto == value) { return; }
                this.porDefecto = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "PorDefecto");
            }
        }

        /// <summary>
        /// The declared nine-digit limit puts 999999999 as the largest size that passes.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(9, "El largo del campo Tamaño (Kb) no puede superar 9 dígitos.")]
        [DataMember()]
        public int Size_KB
        {
            get { return this.size_Kb; }
            set
            {
                if (this.size_Kb == value) { return; }
                this.size_Kb = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Size_KB");
            }
        }

        [DataMember()]
        public byte[] Archivo
        {
            get { return this.archivo; }
            set
            {
                // For arrays, == compares references, so assigning a different array with
                // identical bytes still counts as a change, while assigning the same instance
                // again returns early.
                if (this.archivo ==  value) { return; }
                this.archivo = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
            }
        }

        [EvilAttributes.ValidateMaxLength(255, "El largo del campo Usuario no puede superar 255 caracteres.")]
        [DataMember()]
        public string Usuario
        {
            get { return this.usuario; }
            set
            {
                if (this.usuario == value) { return; }
                this.usuario = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
            }
        }

        [DataMember()]
        public DateTime FechaAlta
        {
            get { return this.fechaAlta; }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value that differs only
                // in Kind is treated as unchanged and is not stored.
                if (this.fechaAlta == value) { return; }
                this.fechaAlta = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
            }
        }

        #endregion Propiedades

		#region Metodos
        /// <summary>
        /// Two instances are equal when all three key values match; names, content, size and date
        /// are ignored. A null argument or an object of another type fails the is test and yields
        /// false.
        /// </summary>
        public override bool Equals(object obj) 
        {
            if (obj is CrmOportunidadesArchivos)
            {
                return this.idOportunidad.Equals(((CrmOportunidadesArchivos)obj).IdOportunidad) && this.idOportunidadVersion.Equals(((CrmOportunidadesArchivos)obj).IdOportunidadVersion) && this.idArchivo.Equals(((CrmOportunidadesArchivos)obj).IdArchivo);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Sums the string hash of each key's decimal text. Because addition ignores order, the
            // keys 5, 1, 9 and 9, 1, 5 give the same hash even though Equals tells them apart.
            // Equal objects share their keys, so they also share this hash.
            return this.idOportunidad.ToString().GetHashCode() + this.idOportunidadVersion.ToString().GetHashCode() + this.idArchivo.ToString().GetHashCode();
        }

        public CrmOportunidadesArchivos Clone()
        {
            // The explicit cast throws InvalidCastException if the base returns an object of
            // another type.
            return (CrmOportunidadesArchivos)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException when objBO is another BusinessObject type; a
            // null objBO passes the cast and then throws NullReferenceException at the first
            // property read.
            CrmOportunidadesArchivos objCopy = (CrmOportunidadesArchivos)objBO;

            // Going through the setters means only values that differ are written, each one
            // reports Modified, and any differing key also raises IsKeyChanged.
            this.IdOportunidad = objCopy.IdOportunidad;
            this.IdOportunidadVersion = objCopy.IdOportunidadVersion;
            this.IdArchivo = objCopy.IdArchivo;
            this.Tipo = objCopy.Tipo;
            this.Nombre = objCopy.Nombre;
            this.Descripcion = objCopy.Descripcion;
            this.IdTipoArchivo = objCopy.IdTipoArchivo;
            this.PorDefecto = objCopy.PorDefecto;
            this.Size_KB = objCopy.Size_KB;
            // The array is shared by reference, not duplicated, so later changes to its bytes show
            // up in both objects.
            this.Archivo = objCopy.Archivo;
            this.Usuario = objCopy.Usuario;
            this.FechaAlta = objCopy.FechaAlta;
        }

        #endregion Metodos
    }
}
