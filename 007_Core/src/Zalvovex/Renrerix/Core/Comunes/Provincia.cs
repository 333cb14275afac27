/*
 * Represents a province or state record, serialized under the contract name State in namespace
 * Core, with a numeric id, a string code, a name, a ZTCOD value, a country code and an automatic
 * flag. Setters write only on a real change and call ChangePersistenceState; the code and country
 * setters also set IsKeyChanged. Those two fields are the same pair that Equals and GetHashCode
 * use as identity. The numeric REGICOD is serialized as Id but takes no part in equality.
 */
using System;


namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract(Name = "State", Namespace = "Core")]
    public partial class Provincia: BusinessObject
    {
        // campos privados
        private long _codigo;
        private string _provinciaCodigo;
        private string _provinciaNombre;
        private string _zTransportCodigo;
        private string _codigoPais;
        private bool _automatico;
        // constructores

        public Provincia()
        {
            _codigo = 0;
            _provinciaCodigo = string.Empty;
            _provinciaNombre = string.Empty;
            _zTransportCodigo = string.Empty;
            _codigoPais = string.Empty;
            _automatico = false;
        }

        /// <summary>
        /// Parameters follow the property names (regicod for REGICOD and so on); fields are set
        /// directly, so no tracking call runs.
        /// </summary>
        public Provincia(long regicod, string regiacod, string regiden, String ztcod, string paiscod, bool automatico)
        {
            _codigo = regicod;
            _provinciaCodigo = regiacod;
            _provinciaNombre = regiden;
            _zTransportCodigo = ztcod;
            _codigoPais = paiscod;
            _automatico = automatico;
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "Id", Order = 10)]
        public long REGICOD
        {
            get { return _codigo; }
            set 
            {
                if (_codigo != value)
                {
                    _codigo = value;
                    // REGICOD changes report a modification but do not flag a key change; equality
                    // does not use this field either.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "REGICOD");
                }
            }
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]        
        [EvilAttributes.ValidateMaxLength(10, "El campo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El campo no puede quedar en blanco")]
        [System.Runtime.Serialization.DataMember(Name = "Code", Order = 20)]
        public string REGIACOD
        {
            get { return _provinciaCodigo; }
            set
            {
                if (_provinciaCodigo != value)
                {
                    _provinciaCodigo = value;
                    // REGIACOD is half of the identity pair, so a change here flags the key.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "REGIACOD");
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(30, "El Nombre no puede superar los 30 caracteres")]
        [EvilAttributes.ValidateRequired("Campo Requerido")]
        [EvilAttributes.ValidateNotBlankString("El Nombre no puede quedar en blanco")]
        [System.Runtime.Serialization.DataMember(Name = "Name", Order = 30)]
        public string REGIDEN
        {
            get { return _provinciaNombre; }
            set
            {
                if (_provinciaNombre != value)
                {
                    _provinciaNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "REGIDEN");
                }
            }
        }

        [EvilAttributes.ValidateRequired("Campo Requerido")]        
        [EvilAttributes.ValidateMaxLength(5, "El campo no puede superar 5 caracteres.")]        
        [System.Runtime.Serialization.DataMember(Name = "Zone", Order = 40)]
        public string ZTCOD
        {
            get { return _zTransportCodigo; }
            set
            {
                if (_zTransportCodigo != value)
                {
                    _zTransportCodigo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ZTCOD");
                }
            }
        }

        /// <summary>
        /// Order 5 makes CountryCode the first of the ordered members; Automatico has no Order, so
        /// it is serialized ahead of all of them.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo Requerido")]
        [EvilAttributes.ValidateMaxLength(10, "El campo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "CountryCode", Order = 5)]
        public string PAISCOD
        {
            get { return _codigoPais; }
            set
            {
                if (_codigoPais != value)
                {
                    _codigoPais = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PAISCOD");
                }
            }
        }
        [System.Runtime.Serialization.DataMember()]
        public bool Automatico
        {
            get { return _automatico; }
            set
            {
                if (_automatico != value)
                {
                    _automatico = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Automatico");
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Equal only when both REGIACOD and PAISCOD match; for example, code "01" in country
            // "AR" differs from code "01" in country "UY".
            return (obj is Provincia) && (_provinciaCodigo.Equals(((Provincia)obj).REGIACOD) && _codigoPais.Equals(((Provincia)obj).PAISCOD));
        }

        public override int GetHashCode()
        {
            // Hashes the concatenation of the same two fields through getSHA1, so objects that
            // Equals treats as equal hash alike; "01" with "AR" feeds "01AR". The pair "0" and
            // "1AR" produces the same text, which gives only a hash match, not equality.
            return getSHA1(_provinciaCodigo + _codigoPais).GetHashCode();
        }

        public Provincia Clone()
        {
            return (Provincia)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException here if objBO is not a Provincia.
            Provincia c = (Provincia)objBO;            
            REGICOD = c.REGICOD;
            REGIDEN = c.REGIDEN;
            ZTCOD = c.ZTCOD;
            // The key fields are copied through their setters, so a different code or country
            // flags a key change on this instance.
            REGIACOD = c.REGIACOD;
            PAISCOD = c.PAISCOD;
            Automatico = c.Automatico;
        }
    }
}
