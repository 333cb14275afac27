/*
 * Links a client (Codigo) to a company (Empresa) and a delegation number (CodDelegacion); the
 * three values together form the key used by Equals, GetHashCode and IsKeyChanged. Key setters
 * report Modified only on a real change. The two description properties carry display text outside
 * change tracking and Copy. The constants pair a delegation code with its label.
 */
using System;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ClienteDelegacion : BusinessObject
    {
        private Int32 codigo;
        private String empresaDeleg;
        private Int32 codDelegacion;
        /// <summary>
        /// Pairs each delegation code with its label: "D" with "Principal" and a single space with
        /// "Secundaria".
        /// </summary>
        public const String DELEGACION_PRINCIPAL = "D";
        public const String DELEGACION_PRINCIPAL_DESC = "Principal";
        public const String DELEGACION_SECUNDARIA = " ";
        public const String DELEGACION_SECUNDARIA_DESC = "Secundaria";
        /// <summary>
        /// Display-only text initialized inline, since neither constructor sets it.
        /// </summary>
        private String descDelegacion = String.Empty;
        private String descripcionEmpresa = String.Empty;
#region Constructores
        public ClienteDelegacion()
        {
            codigo = 0;
            empresaDeleg = String.Empty;
            codDelegacion = 0;
        }

        // Pueden utilizarse para testing
        public ClienteDelegacion(Int32 codigo, String empresaDeleg, Int32 codDelegacion)
        {
            // Sets fields directly, so no Modified state or IsKeyChanged results and both
            // descriptions stay String.Empty.
            this.codigo = codigo;
            this.empresaDeleg = empresaDeleg;
            this.codDelegacion = codDelegacion;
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
        /// Exposed as Empresa but backed by empresaDeleg; required, at most 10 characters and not
        /// blank, and part of the key.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public String Empresa
        {
            get { return empresaDeleg; }
            set
            {
                if (empresaDeleg != value)
                {
                    empresaDeleg = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"EmpresaDeleg");
                }
            }
        }
        /// <summary>
        /// Third key part; a real change sets IsKeyChanged and reports Modified.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public Int32 CodDelegacion
        {
            get { return codDelegacion; }
            set
            {
                if (codDelegacion != value)
                {
                    codDelegacion = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"CodDelegacion");
                }
            }
        }
        /// <summary>
        /// The setter only stores the text; nothing is reported to ChangePersistenceState.
        /// </summary>
        public String DescDelegacion
        {
            get { return descDelegacion; }
            set
            {
                if (descDelegacion != value)
                {
                    descDelegacion = value;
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
            // All three keys must match, e.g. (5, "A1", 2) equals (5, "A1", 2) but not (5, "A1",
            // 3).
            return (obj is ClienteDelegacion && this.codigo.Equals(((ClienteDelegacion)obj).Codigo) && this.empresaDeleg.Equals(((ClienteDelegacion)obj).Empresa) && 
                this.codDelegacion.Equals(((ClienteDelegacion)obj).CodDelegacion));
        }

        public override Int32 GetHashCode()
        {
            // Sum of three string hashes, e.g. "5".GetHashCode() + "A1".GetHashCode() +
            // "2".GetHashCode(), wrapping on overflow in an unchecked context.
            return this.codigo.ToString().GetHashCode() + this.empresaDeleg.GetHashCode() + this.codDelegacion.ToString().GetHashCode();
        }

        public ClienteDelegacion Clone()
        {
            return (ClienteDelegacion)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Copies only the three key properties through their setters; the description texts
            // are not copied.
            ClienteDelegacion source = (ClienteDelegacion)objBO;
            this.Codigo = source.Codigo;
            this.Empresa = source.Empresa;
            this.CodDelegacion = source.CodDelegacion;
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
