/*
 * Stores a client's financial setting for one company, FPEmpresa, keyed by Codigo plus Empresa.
 * Setters report Modified to ChangePersistenceState only when a value really changes, and key
 * setters also set IsKeyChanged. The description properties are display text outside change
 * tracking, equality and Copy. Equals and GetHashCode work on the two key fields only.
 */
using System;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ClienteFinanciero : BusinessObject
    {
        private Int32 codigo;
        private String empresa;
        private String fPEmpresa;
        /// <summary>
        /// Description fields start as String.Empty through inline initializers, since neither
        /// constructor sets them.
        /// </summary>
        private String descripcionEmpresa = String.Empty;
        private String descripcionFPago = String.Empty;
        private String descripcionDomiciliacion = String.Empty;
#region Constructores
        public ClienteFinanciero()
        {
            codigo = 0;
            empresa = String.Empty;
            fPEmpresa = String.Empty;
        }

        // Pueden utilizarse para testing
        public ClienteFinanciero(Int32 codigo, String empresa, String fPEmpresa)
        {
            // Assigns fields directly, so the object is neither marked Modified nor flagged
            // IsKeyChanged.
            this.codigo = codigo;
            this.empresa = empresa;
            this.fPEmpresa = fPEmpresa;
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
        /// Second key part: required, at most 10 characters and not blank; a real change sets
        /// IsKeyChanged.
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
        /// Not part of the key, so a change only reports Modified; limited to 5 characters.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public String FPEmpresa
        {
            get { return fPEmpresa; }
            set
            {
                if (fPEmpresa != value)
                {
                    fPEmpresa = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"FPEmpresa");
                }
            }
        }

        /// <summary>
        /// Display text: stored without any call to ChangePersistenceState and not copied by Copy.
        /// </summary>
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
        public String DescripcionFPago
        {
            get { return descripcionFPago; }
            set
            {
                if (descripcionFPago != value)
                {
                    descripcionFPago = value;
                }
            }
        }

#endregion

#region Métodos Generados
        public override Boolean Equals(Object obj)
        {
            // Equal when Codigo and Empresa match (Empresa ordinal and case-sensitive); FPEmpresa
            // and descriptions are ignored.
            return (obj is ClienteFinanciero && this.codigo.Equals(((ClienteFinanciero)obj).Codigo) && this.empresa.Equals(((ClienteFinanciero)obj).Empresa));
        }

        public override Int32 GetHashCode()
        {
            // E.g. codigo 10 and empresa "B" hash to "10".GetHashCode() + "B".GetHashCode().
            return this.codigo.ToString().GetHashCode() + this.empresa.GetHashCode();
        }

        public ClienteFinanciero Clone()
        {
            return (ClienteFinanciero)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Copies through the setters, so only differing values report Modified and differing
            // keys set IsKeyChanged.
            ClienteFinanciero source = (ClienteFinanciero)objBO;
            this.Codigo = source.Codigo;
            this.Empresa = source.Empresa;
            this.FPEmpresa = source.FPEmpresa;
        }

        public override Boolean IsValid()
        {
            // Clears external errors, then validates through the base class.
            CleanExternalErrors();
            return base.IsValid();
        }
#endregion

    }
}
