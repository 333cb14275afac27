/*
 * Holds a language-relation record (origin code, origin name, related code) as a serializable
 * BusinessObject. Each setter writes its field only when the new value differs, then calls
 * ChangePersistenceState with Modified; the origin-code setter also sets IsKeyChanged. Equality
 * and hashing use the origin code alone, so two records with the same IdiomaOrigen compare equal
 * whatever their other fields hold. Copy takes values from another instance through the setters,
 * so tracking runs for each field that changes.
 */
using System;


namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class IdiomaRelacionado: BusinessObject
    {
        private string _idiomaorigen;
        private string _idiomaRelacionadoCod;
        private string _idiomaOrigenNombre;

        public IdiomaRelacionado()
        {
            _idiomaorigen = string.Empty;
            _idiomaRelacionadoCod = string.Empty;
            _idiomaOrigenNombre = string.Empty;
        }


        /// <summary>
        /// Assigns the fields directly and skips the setters, so building an instance this way
        /// neither sets IsKeyChanged nor calls ChangePersistenceState.
        /// </summary>
        public IdiomaRelacionado(string idiomaOrigen, string idiomaOrigenNombre, string idiomaRelacionado)
        {
            _idiomaorigen= idiomaOrigen;
            _idiomaOrigenNombre = idiomaOrigenNombre;
            _idiomaRelacionadoCod = idiomaRelacionado;
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]

        [System.Runtime.Serialization.DataMember()]
        public string IdiomaOrigen
        {
            get { return _idiomaorigen; }
            set
            {
                if (_idiomaorigen != value)
                {
                    _idiomaorigen = value;
                    // IdiomaOrigen is the only property here that flags a key change; the other
                    // two setters only report a modification.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdiomaOrigen");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMember()]
        public string IdiomaOrigenNombre
        {
            get { return _idiomaOrigenNombre; }
            set
            {
                if (_idiomaOrigenNombre != value)
                {
                    _idiomaOrigenNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdiomaOrigenNombre");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMember()]
        public string IdiomaRelacionadoCod
        {
            get { return _idiomaRelacionadoCod; }
            set
            {
                if (_idiomaRelacionadoCod != value)
                {
                    _idiomaRelacionadoCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdiomaRelacionado");
                }
            }
        }



        public override bool Equals(object obj)
        {
            // Compares IdiomaOrigen only; for example, two records with origin "es" but different
            // related codes are equal.
            return (obj is IdiomaRelacionado) && (_idiomaorigen.Equals(((IdiomaRelacionado)obj).IdiomaOrigen));
        }

        public override int GetHashCode()
        {
            // Hashes the same single field that Equals compares, so equal records always produce
            // the same hash.
            return _idiomaorigen.GetHashCode();
        }

        public IdiomaRelacionado Clone()
        {
            return (IdiomaRelacionado)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            IdiomaRelacionado c = (IdiomaRelacionado)objBO;
            // Goes through the setters rather than the fields, so a different origin code marks
            // the key as changed on this instance.
            IdiomaOrigen = c.IdiomaOrigen;
            IdiomaOrigenNombre = c.IdiomaOrigenNombre;
            IdiomaRelacionadoCod = c.IdiomaRelacionadoCod;
        }
    }
}
