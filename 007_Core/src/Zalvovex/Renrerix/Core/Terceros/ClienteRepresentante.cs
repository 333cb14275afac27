/*
 * Links a client (Codigo) to a representative (CodRepres) within a company (Empresa); all three
 * values form the key used by Equals, GetHashCode and IsKeyChanged. Key setters ignore an
 * unchanged value and otherwise report Modified. NombreRepresentante and DescripcionEmpresa hold
 * display text that is not tracked or copied.
 */
using System;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ClienteRepresentante : BusinessObject
    {
        private Int32 codigo;
        private String empresa;
        private Int32 codRepres;
        /// <summary>
        /// Display text initialized inline, since neither constructor sets it.
        /// </summary>
        private String nombreRepresentante = String.Empty;
        private String descripcionEmpresa = String.Empty;
#region Constructores
        public ClienteRepresentante()
        {
            codigo = 0;
            empresa = String.Empty;
            codRepres = 0;
        }
        // Pueden utilizarse para testing
        public ClienteRepresentante(Int32 codigo, String empresa, Int32 codRepres)
        {
            // Assigns fields directly, so no Modified state or IsKeyChanged results and the
            // display texts stay String.Empty.
            this.codigo = codigo;
            this.empresa = empresa;
            this.codRepres = codRepres;
        }
#endregion

#region Atributos
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public Int32 Codigo
        {
            get { return codigo; }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Codigo");
                }
            }
        }
        /// <summary>
        /// Second key part: required, at most 10 characters and not blank.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public String Empresa
        {
            get { return empresa; }
            set
            {
                if (empresa != value)
                {
                    empresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Empresa");
                }
            }
        }
        /// <summary>
        /// Third key part; a real change sets IsKeyChanged and reports Modified.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public Int32 CodRepres
        {
            get { return codRepres; }
            set
            {
                if (codRepres != value)
                {
                    codRepres = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"CodRepres");
                }
            }
        }
        /// <summary>
        /// Only stores the name; nothing is reported to ChangePersistenceState and Copy does not
        /// carry it.
        /// </summary>
        public String NombreRepresentante
        {
            get { return nombreRepresentante; }
            set
            {
                if (nombreRepresentante != value)
                {
                    nombreRepresentante = value;
                }
            }
        }
        public String DescripcionEmpresa
        {
            get { return descripcionEmpresa; }
            set
            {
                if (descripcionEmpresa != value)
                {
                    descripcionEmpresa = value;
                }
            }
        }
#endregion

#region Métodos Generados
        public override Boolean Equals(Object obj)
        {
            // All three keys must match, e.g. (8, "A1", 40) equals (8, "A1", 40) but not (8, "A1",
            // 41).
            return (obj is ClienteRepresentante && this.codigo.Equals(((ClienteRepresentante)obj).Codigo) && this.empresa.Equals(((ClienteRepresentante)obj).Empresa) && 
                this.codRepres.Equals(((ClienteRepresentante)obj).CodRepres));
        }

        public override Int32 GetHashCode()
        {
            // Sum of the three string hashes, e.g. "8".GetHashCode() + "A1".GetHashCode() +
            // "40".GetHashCode().
            return this.codigo.ToString().GetHashCode() + this.empresa.GetHashCode() + this.codRepres.ToString().GetHashCode();
        }

        public ClienteRepresentante Clone()
        {
            return (ClienteRepresentante)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Copies only the three key properties through their setters; the name and description
            // are left unchanged.
            ClienteRepresentante source = (ClienteRepresentante)objBO;
            this.Codigo = source.Codigo;
            this.Empresa = source.Empresa;
            this.CodRepres = source.CodRepres;
        }

        public override Boolean IsValid()
        {
            // Clears external errors before the base validation.
            CleanExternalErrors();
            return base.IsValid();
        }
#endregion

    }

}
