using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    // Representa las propiedades de una Clase País
    [DataContract(Name = "Country", Namespace = "Core")]
    public class Pais : BusinessObject
    {
        private string sCodigo;
        private string sNombre;
        /// <summary>
        /// This field holds the "S"/"N" flag behind ContabilidadNegativa. The empty value from the
        /// parameterless constructor reads as false.
        /// </summary>
        private string sControl;

        // Codigo
        [ValidateRequired("Debe ingresar un código")]
        [ValidateMaxLength(10, "El Código no puede superar los 10 caracteres")]
        [ValidateNotBlankString("El Código no puede quedar en blanco")]
        [DataMember(Name="Code", Order=10)]        
        public string Codigo
        {
            get
            {
                return sCodigo;
            }
            set
            {
                if (value != sCodigo)
                {
                    sCodigo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                    // Codigo alone is the identity used by Equals, so any change to it flags the
                    // key as changed.
                    IsKeyChanged = true;
                }
            }
        }

        // Nombre
        [ValidateMaxLength(30, "El Nombre no puede superar los 30 caracteres")]
        [ValidateRequired("Campo Requerido")]
        [ValidateNotBlankString("El Nombre no puede quedar en blanco")]
        [DataMember(Name="Name", Order=20)]        
        public string Nombre
        {
            get
            {
                return sNombre;
            }
            set
            {
                if (value != sNombre)
                {
                    sNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        // ContabilidadNegativa
        [DataMember(Name = "NegativeAccounting", Order = 30)]
        public bool ContabilidadNegativa
        {
            get
            {
                // Only the exact, case-sensitive value "S" counts as true. Any other stored value
                // reads as false.
                if(sControl == "S")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                string nuevo;

                if(value == true)
                {
                    nuevo = "S";
                }
                else
                {
                    nuevo = "N";
                }

                // The comparison is against the stored text, not the bool. On a new Pais the
                // control is "", so setting false still marks the object as modified and stores
                // "N".
                if (nuevo != sControl)
                {
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ContabilidadNegativa");
                }

                sControl = nuevo;
            }
        }

        public Pais(): base ()
        {
            sCodigo = "";
            sNombre = "";
            sControl = "";
        }

        /// <summary>
        /// This constructor does not mark the object as modified and stores control as given,
        /// without normalising it to "S"/"N".
        /// </summary>
        public Pais(string id, string nombre, string control)
        {
            this.sCodigo = id;
            this.sNombre = nombre;
            this.sControl = control;
        }

        /// <summary>
        /// Determina si el objeto especificado es igual que el objeto actual.
        /// </summary>
        /// <param name="obj">El objeto especificado, con el que se va a comparar el objeto actual.</param>
        /// <returns>true si el objeto especificado es igual que el objeto actual; en caso contrario, false.</returns>
        public override bool Equals(object obj)
        {
            // Equality depends only on an exact match of the code, and throws if this instance's
            // code is null.
            return obj is Pais && this.sCodigo.Equals(((Pais)obj).Codigo);
        }

        /// <summary>
        /// Obtiene el código hash para este objeto.
        /// </summary>
        /// <returns>Hash Code del País.</returns>
        public override int GetHashCode()
        {
            // The hash depends only on Codigo, which keeps it consistent with Equals.
            return getSHA1(Codigo).GetHashCode();
        }

        /// <summary>
        /// Obtiene la copia a nivel de Referencia mediante clonación
        /// </summary>
        public Pais Clone()
        {
            return (Pais)GetClone();
        }

        /// <summary>
        /// Copia los valores de un objeto al otro
        /// </summary>
        public override void Copy(BusinessObject pais)
        {
            this.Codigo = ((Pais)pais).Codigo;
            this.Nombre = ((Pais)pais).Nombre;
            // Copying through the bool normalises any control value other than "S" to "N".
            this.ContabilidadNegativa = ((Pais)pais).ContabilidadNegativa;
        }
    } // Fin Clase Pais
}
