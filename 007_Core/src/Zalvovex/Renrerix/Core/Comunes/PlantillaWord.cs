/*
 * Holds one document template record: a numeric key, type, description, document name, raw
 * document bytes and language, plus a display image and type description. Each persisted setter
 * compares the old and new value and, only on a change, calls ChangePersistenceState with the
 * property name so the BusinessObject base records the object as modified. Changing Codigo also
 * sets IsKeyChanged. Equality and hashing rest on Codigo alone, and Copy goes through the setters,
 * so copying marks the target modified wherever values differ.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract(Name = "RtfTemplate", Namespace = "Core")]
    public class PlantillaWord : BusinessObject
    {
        private int codigo;
        private string tipo;
        private string descripcion;
        private string nombreDocumento;
        private byte[] documento;
        private string idioma;
        private string imagen;
        private string tipoDescripcion = string.Empty;

        public PlantillaWord()
        {
            codigo = 0;
            tipo = string.Empty;
            descripcion = string.Empty;
            nombreDocumento = string.Empty;
            // Starts as an empty array rather than null, so Documento is never null on a default
            // instance.
            documento = new byte[]{};
            idioma = string.Empty;
        }

        /// <summary>
        /// Assigns fields directly, bypassing the setters, so building an object this way reports
        /// no modification and leaves IsKeyChanged untouched.
        /// </summary>
        public PlantillaWord(int codigo, string tipo, string descripcion, string nombreDocumento, byte[] documento, string idioma)
        {
            this.codigo = codigo;
            this.tipo = tipo;
            this.descripcion = descripcion;
            this.nombreDocumento = nombreDocumento;
            this.documento = documento;
            this.idioma = idioma;
        }

        /// <summary>
        /// Not a DataMember, so it is not serialized. The setter raises OnPropertyChanged on every
        /// assignment, even with the same value, and never changes persistence state.
        /// </summary>
        public string Imagen
        {
            get { return imagen; }
            set { imagen=value;
                OnPropertyChanged("Imagen");
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember(Name = "RtfTemplateId", Order = 10)]
        public int Codigo
        {
            get { return codigo; }
            set { if (codigo != value)
            {
                codigo = value;
                // A key change is flagged separately from the ordinary modified state.
                IsKeyChanged = true;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
            }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [ValidateNotBlankString("Tipo de documento no puede quedar en blanco.")]
        [DataMember(Name = "Type", Order = 20)]
        public string Tipo
        {
            get { return tipo; }
            set { if (tipo != value)
            {
                tipo = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
            }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [ValidateNotBlankString("Descripción no puede quedar en blanco.")]
        [DataMember(Name = "Description", Order = 30)]
        public string Descripcion
        {
            get { return descripcion; }
            set { if (descripcion != value)
            {
                descripcion = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
            }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "DocumentName", Order = 40)]
        public string NombreDocumento
        {
            get { return nombreDocumento; }
            set { if (nombreDocumento != value)
            {
                nombreDocumento = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "NombreDocumento");
            }
            }
        }

        [DataMember(Name = "Document", Order = 50)]
        public byte[] Documento
        {
            get { return documento; }
            set { if (documento != value)
            {
                documento = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Documento");
            }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "Language", Order = 60)]
        public string Idioma
        {
            get { return idioma; }
            set { if (idioma != value)
            {
                idioma = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Idioma");
            }
            }
        }

        [DataMember(Name = "DescriptionType", Order = 70)]
        public string TipoDescripcion
        {
            get { return tipoDescripcion; }
            set
            {
                // Although serialized, a change here is not reported to ChangePersistenceState, so
                // altering only this value leaves the record's persistence state as it was.
                if (tipoDescripcion != value)
                {
                    tipoDescripcion = value;
                }
            }
        }

        /// <summary>
        /// Determina si el objeto especificado es igual que el objeto actual.
        /// </summary>
        /// <param name="obj">El objeto especificado, con el que se va a comparar el objeto actual.</param>
        /// <returns>true si el objeto especificado es igual que el objeto actual; en caso contrario, false.</returns>
        public override bool Equals(object obj)
        {
            // Only the code matters: two templates with Codigo 7 and different descriptions or
            // documents compare equal.
            return obj is PlantillaWord && this.codigo.Equals(((PlantillaWord)obj).Codigo);
        }

        /// <summary>
        /// Obtiene el código hash para este objeto.
        /// </summary>
        /// <returns>Hash Code de la Plantilla.</returns>
        public override int GetHashCode()
        {
            // Hashes the text form of the code (7 gives the hash of "7"), so templates that are
            // equal by Codigo always hash alike.
            return codigo.ToString().GetHashCode();
        }

        /// <summary>
        /// Copia los valores de un objeto al otro
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // A BusinessObject of another type makes this cast throw InvalidCastException, and a
            // null argument fails on the next line.
            PlantillaWord otro = (PlantillaWord)objBO;
            this.Codigo = otro.Codigo;
            this.Tipo = otro.Tipo;
            this.Descripcion = otro.Descripcion;
            this.NombreDocumento = otro.NombreDocumento;
            // Copies the array reference, so both objects share the same byte array. Imagen and
            // TipoDescripcion are not copied.
            this.Documento = otro.Documento;
            this.Idioma = otro.Idioma;
        }
    }
}
