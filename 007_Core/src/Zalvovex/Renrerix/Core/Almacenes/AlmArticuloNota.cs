/*
 * Holds one note attached to an item, identified by the item id plus a note id, with a date, a
 * user, the note text and a user display name, in the Core contract namespace. Setters store a
 * value only when it changes and call ChangePersistenceState. The two id setters also set
 * IsKeyChanged. Equals and GetHashCode use only the two ids. Copy moves five of the six values
 * through the setters.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using EvilAttributes;

    [DataContractAttribute(Name = "WarehouseItemNote", Namespace = "Core")]
    public class AlmArticuloNota : BusinessObject {
        private long idArticulo;
        private long idNota;
        private DateTime fecha;
        private string usuario;
        private string nota;
        /// <summary>
        /// Written only through its property. Neither the five-argument constructor nor Copy
        /// assigns it, so a constructed instance leaves it null and a copy keeps its own value.
        /// </summary>
        private string usuarioNombre;

        public AlmArticuloNota() {
            idArticulo = 0;
            idNota = 0;
            // Defaults to today's date at midnight, with Kind set to Local.
            fecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Local);
            usuario = string.Empty;
            nota = string.Empty;
            usuarioNombre = string.Empty;        }

        /// <summary>
        /// Assigns the fields directly, without setters, so no modification or key change is
        /// recorded.
        /// </summary>
        public AlmArticuloNota(long idArticulo, long idNota, DateTime fecha, string usuario, string nota) {
            this.idArticulo = idArticulo;
            this.idNota = idNota;
            this.fecha = fecha;
            this.usuario = usuario;
            this.nota = nota;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemId", Order = 10)]
        public long IdArticulo {
            get { return idArticulo; }
            set { if (idArticulo != value) { idArticulo = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo"); } }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "NoteId", Order = 20)]
        public long IdNota {
            get { return idNota; }
            set { if (idNota != value) { idNota = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdNota"); } }
        }

        [DataMemberAttribute(Name = "Date", Order = 30)]
        public DateTime Fecha {
            get { return fecha; }
            // DateTime inequality compares ticks only, so a value that differs just in Kind is not
            // treated as a change.
            set { if (fecha != value) { fecha = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha"); } }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMemberAttribute(Name = "User", Order = 40)]
        public string Usuario {
            get { return usuario; }
            set { if (usuario != value) { usuario = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario"); } }
        }

        /// <summary>
        /// The note text is marked required and may be up to 4000 characters. The user field allows
        /// 255.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        [DataMemberAttribute(Name = "Note", Order = 50)]
        public string Nota {
            get { return nota; }
            set { if (nota != value) { nota = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Nota"); } }
        }

        /// <summary>
        /// With no Name or Order given, this member is serialized under its property name,
        /// UsuarioNombre.
        /// </summary>
        [DataMemberAttribute]
        public string UsuarioNombre {
            get { return usuarioNombre; }
            set { if (usuarioNombre != value) { usuarioNombre = value; ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioNombre"); } }
        }

        public override Boolean Equals(Object obj) {
            // The same note id under two different items gives unequal notes, because both ids
            // must match.
            return (obj is AlmArticuloNota) &&
                idArticulo.Equals(((AlmArticuloNota)obj).IdArticulo) &&
                idNota.Equals(((AlmArticuloNota)obj).IdNota) 
                ;
        }

        public override int GetHashCode() {
            // Adds the two text hashes, so swapping the item id and note id values gives the same
            // hash.
            return idArticulo.ToString().GetHashCode()
                 + idNota.ToString().GetHashCode()
                 ;
        }

        public AlmArticuloNota Clone() {
            return (AlmArticuloNota)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            // The cast throws for any other type. The key fields are copied first, then the date,
            // user and text.
            AlmArticuloNota c = (AlmArticuloNota)objBO;
            this.IdArticulo = c.IdArticulo;
            this.IdNota = c.IdNota;
            this.Fecha = c.Fecha;
            this.Usuario = c.Usuario;
            this.Nota = c.Nota;

        }

    }
}
