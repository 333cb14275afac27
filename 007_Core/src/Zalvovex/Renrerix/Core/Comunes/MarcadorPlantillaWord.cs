/*
 * Describes a Word template marker as three strings: type, field and description. Its setters skip
 * writes of an unchanged value but never call ChangePersistenceState, so edits are not reported as
 * modifications.
 */
namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class MarcadorPlantillaWord : BusinessObject
    {
        //campos privados
        private string _tipo;
        private string _campo;
        private string _descripcion;
    
        // constructores
        public MarcadorPlantillaWord()
        {
            _tipo = string.Empty;
            _campo = string.Empty;
            _descripcion = string.Empty;
        }


        /// <summary>
        /// Internal, so only code in the same assembly can build a marker with all three values at
        /// once.
        /// </summary>
        internal MarcadorPlantillaWord(string tipo, string campo, string descripcion)
        {
            _tipo = tipo;
            _campo = campo;
            _descripcion = descripcion;
        }

        //Campos
        [System.Runtime.Serialization.DataMember()]
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (_tipo != value)
                {
                    _tipo = value;
                }
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public string Campo
        {
            get { return _campo; }
            set
            {
                if (_campo != value)
                {
                    _campo = value;
                }
            }
        }

        [System.Runtime.Serialization.DataMember()]
        public string Descripcion
        {
            get { return _descripcion; }
            set
            {
                if (_descripcion != value)
                {
                    _descripcion = value;
                }
            }
        }



        // metodos
        public override void Copy(BusinessObject objBO)
        {
            MarcadorPlantillaWord c = (MarcadorPlantillaWord)objBO;

            // Copies through the setters; because they have no tracking, this only overwrites the
            // three values.
            Tipo = c.Tipo;
            Campo = c.Campo;
            Descripcion = c.Descripcion;
        }



    }
}
