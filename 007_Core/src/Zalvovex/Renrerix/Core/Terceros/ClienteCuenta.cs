/*
 * Holds a client's account record for one company: start value, tax code, retention, bank, branch,
 * control digits, account number and an acceptance flag, identified by Codigo plus Empresa.
 * Tracked setters report Modified to ChangePersistenceState only on a real change, and key setters
 * also set IsKeyChanged. DescripcionEmpresa and DescripcionIva are plain display text outside
 * change tracking, Copy and Equals. AceptaEftos maps a stored one-character flag to a Boolean.
 */
using System;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ClienteCuenta : BusinessObject
    {
        private Int32 codigo;
        private String empresa;
        /// <summary>
        /// Int64 because the validated maximum, 999999999999999, has 15 digits and exceeds Int32.
        /// </summary>
        private Int64 inicio;
        private String iVA;
        private Decimal retencion;
        private String banco;
        private String agencia;
        private String dC;
        private String cuenta;
        /// <summary>
        /// Stored as text, "S" for true and a single space for false, and exposed through the
        /// Boolean AceptaEftos.
        /// </summary>
        private String aceptaEftos;
        /// <summary>
        /// Initialized inline because neither constructor sets the description fields.
        /// </summary>
        private String descripcionEmpresa = String.Empty;
        private String descripcionIva = String.Empty;
#region Constructores
        public ClienteCuenta()
        {
            codigo = 0;
            empresa = String.Empty;
            inicio = 0;
            iVA = String.Empty;
            retencion = 0;
            banco = String.Empty;
            agencia = String.Empty;
            dC = String.Empty;
            cuenta = String.Empty;
            aceptaEftos = String.Empty;
        }

        // Pueden utilizarse para testing
        public ClienteCuenta(Int32 codigo, String empresa, Int64 inicio, String iVA, Decimal retencion, String banco, String agencia, String dC, String cuenta, String aceptaEftos)
        {
            // Writes fields directly, bypassing the setters, so a record built here is not marked
            // Modified, IsKeyChanged stays untouched and the description fields keep String.Empty.
            this.codigo = codigo;
            this.empresa = empresa;
            this.inicio = inicio;
            this.iVA = iVA;
            this.retencion = retencion;
            this.banco = banco;
            this.agencia = agencia;
            this.dC = dC;
            this.cuenta = cuenta;
            this.aceptaEftos = aceptaEftos;
        }
#endregion
#region Atributos
        /// <summary>
        /// Limited by value rather than length: 99999 passes, 100000 fails; together with Empresa
        /// it forms the key.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxValue(99999, "El largo no puede superar 5 dígitos.")]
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
        [ValidateMaxValue(999999999999999, "El largo no puede superar 15 dígitos.")]
        public Int64 Inicio
        {
            get { return inicio; }
            set
            {
                if (inicio != value)
                {
                    inicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Inicio");
                }
            }
        }
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public String IVA
        {
            get { return iVA; }
            set
            {
                if (iVA != value)
                {
                    iVA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"IVA");
                }
            }
        }
        /// <summary>
        /// Decimal retention capped at 999.99, so 1000 fails validation while 999.99 passes.
        /// </summary>
        [ValidateMaxValue(999.99, "El valor debe ser menor a 1000.")]
        public Decimal Retencion
        {
            get { return retencion; }
            set
            {
                if (retencion != value)
                {
                    retencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Retencion");
                }
            }
        }
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public String Banco
        {
            get { return banco; }
            set
            {
                if (banco != value)
                {
                    banco = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Banco");
                }
            }
        }
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public String Agencia
        {
            get { return agencia; }
            set
            {
                if (agencia != value)
                {
                    agencia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Agencia");
                }
            }
        }
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public String DC
        {
            get { return dC; }
            set
            {
                if (dC != value)
                {
                    dC = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"DC");
                }
            }
        }
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public String Cuenta
        {
            get { return cuenta; }
            set
            {
                if (cuenta != value)
                {
                    cuenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified,"Cuenta");
                }
            }
        }

        public Boolean AceptaEftos
        {
            get
            {
                // True only for exactly "S"; the single space written by the setter and the
                // constructor's String.Empty both read as false.
                if (aceptaEftos.Equals("S"))
                { return (true);}
                else { return false; }
            }
            set
            {
                // Stores "S" or a single space; there is no change check here, so every
                // assignment, including the one in Copy, reports Modified.
                if (value)
                { aceptaEftos = "S"; }
                else { aceptaEftos = " "; }

                ChangePersistenceState(PersistenceStateEnum.Modified,"AceptaEftos");
            }
        }

        /// <summary>
        /// Display text only: the setter reports nothing to ChangePersistenceState, and Copy,
        /// Equals and GetHashCode ignore it.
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
        public String DescripcionIva
        {
            get { return descripcionIva; }
            set
            {
                if (descripcionIva != value)
                {
                    descripcionIva = value;
                }
            }
        }
#endregion

#region Métodos Generados
        public override Boolean Equals(Object obj)
        {
            // Equal when Codigo and Empresa match, with Empresa compared ordinally and
            // case-sensitively by String.Equals; all other fields are ignored.
            return (obj is ClienteCuenta && this.codigo.Equals(((ClienteCuenta)obj).Codigo) && this.empresa.Equals(((ClienteCuenta)obj).Empresa));
        }

        public override Int32 GetHashCode()
        {
            // E.g. codigo 7 and empresa "A1" give "7".GetHashCode() + "A1".GetHashCode(); the hash
            // changes whenever a key property changes.
            return this.codigo.ToString().GetHashCode() + this.empresa.GetHashCode();
        }

        public ClienteCuenta Clone()
        {
            return (ClienteCuenta)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Copies the persisted fields through their setters; DescripcionEmpresa and
            // DescripcionIva are left as they were on this object.
            ClienteCuenta source = (ClienteCuenta)objBO;
            this.Codigo = source.Codigo;
            this.Empresa = source.Empresa;
            this.Inicio = source.Inicio;
            this.IVA = source.IVA;
            this.Retencion = source.Retencion;
            this.Banco = source.Banco;
            this.Agencia = source.Agencia;
            this.DC = source.DC;
            this.Cuenta = source.Cuenta;
            this.AceptaEftos = source.AceptaEftos;
        }

        public override Boolean IsValid()
        {
            // Clears external errors, then returns the base validation result.
            CleanExternalErrors();
            return base.IsValid();
        }
#endregion

    }
}
