/*
 * Stores one note on an opportunity version, keyed by IdOportunidad, IdOportunidadVersion and
 * IdNota, with a date, a user name and the note text. Setters store only real changes and report
 * them to the BusinessObject base, and the three id setters also raise IsKeyChanged. Equals and
 * GetHashCode use the ids alone, Copy moves the six values through the setters, and IsValid clears
 * external errors before the base check.
 */
namespace Zalvovex.Renrerix.Core.CRM
{        
    using System;
    using Zalvovex.Renrerix.Core.CRM;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    
        
    [DataContract]   
    public class CrmOportunidadesNotas : BusinessObject
    {
        #region Atributos
        private long idOportunidad;
        private long idOportunidadVersion;
        private long idNota;
        private DateTime fecha;
        private string usuario;
        private string nota;
        #endregion        
        #region Constructores

        public CrmOportunidadesNotas()
        { 
            this.idOportunidad = 0;
            this.idOportunidadVersion = 0;
            this.idNota = 0;
            // A new note is stamped with the current UTC time, so its Kind is Utc. The
            // parameterized constructor stores the given date unchanged with whatever Kind it has.
            this.fecha = DateTime.UtcNow;
            this.usuario = string.Empty;
            this.nota = string.Empty;
        }

        /// <summary>
        /// Assigns the fields directly, so nothing here is marked Modified and IsKeyChanged stays
        /// untouched.
        /// </summary>
        public CrmOportunidadesNotas(long idOportunidad, long idOportunidadVersion, long idNota, DateTime fecha, string usuario, string nota)
        {
            this.idOportunidad = idOportunidad;
            this.idOportunidadVersion = idOportunidadVersion;
            this.idNota = idNota;
            this.fecha = fecha;
            this.usuario = usuario;
            this.nota = nota;
        }
        #endregion
        #region Properties 

        [EvilAttributes.ValidateRequired("Identificador de Oportunidad: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Oportunidad: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidad
        { 
            get
            { 
                return this.idOportunidad; 
            }
            set
            {
                if (this.idOportunidad != value)
                { 
                    this.idOportunidad = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Version de Oportunidad: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Version de Oportunidad: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidadVersion
        { 
            get
            { 
                return this.idOportunidadVersion; 
            }
            set
            {
                if (this.idOportunidadVersion != value)
                { 
                    this.idOportunidadVersion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadVersion");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Identificador de Nota: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Nota: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdNota
        { 
            get
            { 
                return this.idNota; 
            }
            set
            {
                if (this.idNota != value)
                { 
                    this.idNota = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdNota");
                }
            }
        }
        
        [DataMember]
        public DateTime Fecha
        { 
            get
            { 
                return this.fecha; 
            }
            set
            {
                // DateTime inequality compares ticks and ignores Kind, so setting the same instant
                // as Local over a Utc value is no change and the stored Kind remains Utc.
                if (this.fecha != value)
                { 
                    this.fecha = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }
        
        /// <summary>
        /// Usuario only declares a 255-character limit and may be empty, while Nota is declared
        /// required with a limit of 30000.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(255, "Usuario: El largo no puede superar 255 caracteres.")]
        [DataMember]
        public string Usuario
        { 
            get
            { 
                return this.usuario; 
            }
            set
            {
                if (this.usuario != value)
                { 
                    this.usuario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Nota: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(30000, "El largo no puede superar 30000 caracteres.")]
        [DataMember]
        public string Nota
        { 
            get
            { 
                return this.nota; 
            }
            set
            {
                if (this.nota != value)
                { 
                    this.nota = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nota");
                }
            }
        }

        #endregion
        #region Metodos

        public override bool Equals(object obj)
        {
            if (!(obj is CrmOportunidadesNotas))
            { 
                return false;
            }

            // Equality rests on the three ids, so two notes with the same ids but different text
            // or dates are equal. Null or another type gives false.
            return ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesNotas)obj).IdOportunidad.Equals(this.IdOportunidad) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesNotas)obj).IdOportunidadVersion.Equals(this.IdOportunidadVersion) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesNotas)obj).IdNota.Equals(this.IdNota);
        }

        public override int GetHashCode()
        {
            // Adds the hash codes of the ids' decimal strings. Because addition ignores order,
            // notes (3, 1, 8) and (8, 1, 3) collide, and Equals separates them.
            return (this.idOportunidad).ToString().GetHashCode() + (this.idOportunidadVersion).ToString().GetHashCode() + (this.idNota).ToString().GetHashCode();
        }

        public CrmOportunidadesNotas Clone()
        {
            return ((CrmOportunidadesNotas)(this.GetClone()));
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws for another BusinessObject type. A null argument passes the cast and
            // fails when read on the next line.
            CrmOportunidadesNotas tmp = ((CrmOportunidadesNotas)(objBO));
            this.IdOportunidad = tmp.IdOportunidad;
            this.IdOportunidadVersion = tmp.IdOportunidadVersion;
            this.IdNota = tmp.IdNota;
            // Copying Fecha through its setter replaces the time stamped at construction with the
            // source's date and marks it Modified when the two differ.
            this.Fecha = tmp.Fecha;
            this.Usuario = tmp.Usuario;
            this.Nota = tmp.Nota;
        }

        public override bool IsValid()
        {
            // External errors are cleared first, so the returned result is produced after that
            // clearing by base.IsValid.
            this.CleanExternalErrors();
            return base.IsValid();
        }
        #endregion
    }
}
