/*
 * Represents a postal code record tied to a numeric province id, with town name, region and an
 * Automatico flag. It also carries province and country codes and names, used for filtering lists
 * by several conditions. The persisted properties report real changes through
 * ChangePersistenceState, and the postal code and province setters also set IsKeyChanged; the
 * filter fields are plain, untracked properties. Equals treats id, postal code and province
 * together as the identity, and GetHashCode hashes those same three values joined into one string.
 * NomCodProvincia and NomCodPais are read-only labels built from the filter fields.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract]
    public class CodigoPostal : BusinessObject
    {
        #region Variables
        private long id;
        private string codigoPostal;
        private string poblacion;
        private long provincia;
        private string region;
        private bool automatico;

        /* Usados para el filtro de filas por múltipes condiciones de provincia, país */
        private string codProvincia;
        private string nomProvincia;
        private string codPais;
        private string nomPais;

        #endregion      

        #region Constructors

        public CodigoPostal()
        {
            id = 0;
            codigoPostal = string.Empty;
            poblacion = string.Empty;
            provincia = 0;
            region = string.Empty;
            automatico = false;            
        }

        /// <summary>
        /// Parameter order differs from field order: the town comes before the postal code here.
        /// </summary>
        public CodigoPostal(long id, string poblacion, long provincia, string region, string codigoPostal, bool automatico)
        {
            this.id = id;
            this.poblacion = poblacion;
            this.provincia = provincia;
            this.region = region;
            this.codigoPostal = codigoPostal;
            this.automatico = automatico;            
        }

        #endregion

        #region Public Properties

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Id");
                }
            }
        }

        /// <summary>
        /// The postal code must be present, non-blank and at most 20 characters; it belongs to the
        /// identity, hence IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [ValidateNotBlankString("El campo no puede quedar en blanco")]
        [DataMember]
        public string CodPos
        {
            get { return codigoPostal; }
            set
            {
                if (codigoPostal != value)
                {
                    codigoPostal = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodPos");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [ValidateRequired("Campo Requerido")]
        [ValidateNotBlankString("El Nombre no puede quedar en blanco")]
        [DataMember]
        public string Poblacion
        {
            get { return poblacion; }
            set
            {
                if (poblacion != value)
                {
                    poblacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Poblacion");
                }
            }
        }

        /// <summary>
        /// Must be a positive province id, so the default 0 fails validation; as part of the
        /// identity, a change sets IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo Requerido")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [ValidatePositiveNumber("El campo no puede ser 0.")]
        [DataMember]
        public long Provincia
        {
            get { return provincia; }
            set
            {
                if (provincia != value)
                {
                    provincia = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Provincia");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember]
        public string Region
        {
            get { return region; }
            set
            {
                if (region != value)
                {
                    region = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Region");
                }
            }
        }

        [DataMember]
        public bool Automatico
        {
            get { return automatico; }
            set
            {
                if (automatico != value)
                {
                    automatico = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Automatico");
                }
            }
        }
        #endregion
        
        #region Public Methods

        public override bool Equals(object obj)
        {
            // Id, postal code and province must all match. This instance's postal code must be
            // non-null, or the call throws NullReferenceException.
            return obj is CodigoPostal && Id == ((CodigoPostal)obj).Id && codigoPostal.Equals(((CodigoPostal)obj).CodPos) && provincia.Equals(((CodigoPostal)obj).Provincia);
        }

        public override int GetHashCode()
        {
            // Builds one string from the id cast to int, the postal code and the province before
            // hashing. For example, id 12, code "28001" and province 28 give "122800128".
            return this.getSHA1((int)Id + codigoPostal + provincia).GetHashCode();
        }

        public CodigoPostal Clone()
        {
            return (CodigoPostal)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Id and CodPos go through their setters, so a differing value is marked modified
            // (CodPos also sets IsKeyChanged). Town, province and region are written straight to
            // the fields without tracking.
            CodigoPostal aux = (CodigoPostal)objBO;
            Id = aux.Id;
            poblacion = aux.Poblacion;
            provincia = aux.Provincia;
            region = aux.Region;
            CodPos = aux.CodPos;
        }

        /// <summary>
        /// Builds a ", "-separated text starting with the town, then province id, region and record
        /// id; the town and region are left out when empty.
        /// </summary>
        public string getDescripcionCompleta()
        {
            string descripcion = string.Empty;
            if (!poblacion.Equals(string.Empty))
            {
                descripcion += poblacion;
            }
            if (!provincia.Equals(string.Empty))
            {
                descripcion += ", " + provincia;
            }
            if (!region.Equals(string.Empty))
            {
                descripcion += ", " + region;
            }
            if (!id.Equals(string.Empty))
            {
                descripcion += ", " + id;
            }
            return descripcion;
        }


        /* Métodos para soporte de filtrado por distintos campos */
        [DataMember]
        public string CodProvincia
        {
            get { return codProvincia; }
            set { codProvincia = value; }
        }

        [DataMember]
        public string NomProvincia
        {
            get { return nomProvincia; }
            set { nomProvincia = value; }
        }

        /// <summary>
        /// Always concatenates name and bracketed code, even when either is null. For example, only
        /// the code "08" set gives " [08]". The empty setter discards any incoming value.
        /// </summary>
        [DataMember]
        public string NomCodProvincia
        {
            /* Nemotecnico de provincia + código */
            get { return nomProvincia + " [" + codProvincia + "]"; }
            set { }
        }


        [DataMember]
        public string CodPais
        {
            get { return codPais; }
            set { codPais = value; }
        }

        [DataMember]
        public string NomPais
        {
            get { return nomPais; }
            set { nomPais = value; }
        }

        /// <summary>
        /// Same pattern for the country: name plus bracketed code, with assigned values ignored.
        /// </summary>
        [DataMember]
        public string NomCodPais
        {
            /* Nemotecnico de país + código */
            get { return nomPais + " [" + codPais + "]"; }
            set { }
        }

        #endregion
    }
}
