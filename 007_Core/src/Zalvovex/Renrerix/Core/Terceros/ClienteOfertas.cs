/*
 * Represents one offer for a client: an article with a price and a validity window, tracked as a
 * business object. Codigo, Empresa and CodArticulo form the identity; their setters raise
 * IsKeyChanged, and Equals and GetHashCode use exactly these three fields. The dates and PVP
 * report Modified on change, while Descripcion is plain text with no change tracking. Copy moves
 * the tracked values across through the setters, and IsValid calls CleanExternalErrors before the
 * base validation.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// With no Name or Namespace given, the contract takes its default name and namespace from the
    /// class.
    /// </summary>
    [DataContract]
    public class ClienteOfertas : BusinessObject
    {
        #region Variables de miembro
        private int codigo;
        private string empresa;
        private string codArticulo;
        private DateTime inicioOferta;
        private DateTime finOferta;
        private Decimal pVP;
        #endregion

        #region Propiedades
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                // A key change stores the value, sets IsKeyChanged and reports Modified. Assigning
                // the current value does nothing.
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio."), ValidateNotBlankString("El Código no puede quedar en blanco."), ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Empresa
        {
            get
            {
                return empresa;
            }
            set
            {
                if (empresa != value)
                {
                    empresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
                }
            }
        }

        [ValidateRequired("Campo obligatorio."), ValidateNotBlankString("El Código no puede quedar en blanco."), ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodArticulo
        {
            get
            {
                return codArticulo;
            }
            set
            {
                if (codArticulo != value)
                {
                    codArticulo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodArticulo");
                }
            }
        }

        public DateTime InicioOferta
        {
            get
            {
                return inicioOferta;
            }
            set
            {
                if (inicioOferta != value)
                {
                    inicioOferta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "InicioOferta");
                }
            }
        }
        public DateTime FinOferta
        {
            get
            {
                return finOferta;
            }
            set
            {
                if (finOferta != value)
                {
                    finOferta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FinOferta");
                }
            }
        }

        [ValidateMaxValue(100000000000000, "El largo no puede superar 18 dígitos.")]
        public Decimal PVP
        {
            get
            {
                return pVP;
            }
            set
            {
                if (pVP != value)
                {
                    pVP = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PVP");
                }
            }
        }
        /// <summary>
        /// Descripción del articulo para la oferta
        /// </summary>
        string descripcion = string.Empty;

        /// <summary>
        /// Not tracked: changing it leaves the persistence state alone, and Copy does not carry it
        /// over.
        /// </summary>
        public string Descripcion
        {
            get
            {
                return descripcion;
            }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;

                }
            }
        }


        #endregion

        #region Constructores
        /// <summary>
        /// Permite crear un objeto ClienteOfertas con todas sus propiedades con valores por defecto
        /// </summary>
        public ClienteOfertas()
            :
            base()
        {
            codigo = 0;
            empresa = string.Empty;
            codArticulo = string.Empty;
            // Dates start at DateUtil.MinValue instead of the DateTime default, so an unset date
            // holds that value.
            inicioOferta = DateUtil.MinValue;
            finOferta = DateUtil.MinValue;
            pVP = 0;
        }

        /// <summary>
        /// Permite crear un objeto ClienteOfertas con sus valores por defecto y añadirle identificador unico de base de datos
        /// </summary>
        /// <param name="codigo"></param>
        /// <param name="empresa"></param>
        /// <param name="codArticulo"></param>
        /// <param name="inicioOferta"></param>
        /// <param name="finOferta"></param>
        /// <param name="pVP"></param>
        public ClienteOfertas(int codigo, string empresa, string codArticulo, DateTime inicioOferta, DateTime finOferta, Decimal pVP)
            :
            this()
        {
            // Fields are assigned directly, so constructing with values does not set IsKeyChanged
            // or a Modified state.
            this.codigo = codigo;
            this.empresa = empresa;
            this.codArticulo = codArticulo;
            this.inicioOferta = inicioOferta;
            this.finOferta = finOferta;
            this.pVP = pVP;
        }

        #endregion

        #region Métodos o Funciones

        public override bool Equals(object obj)
        {
            // Equal only when all three key fields match; dates, price and description are
            // ignored. Empresa and CodArticulo compare ordinally and case-sensitively, so "A" and
            // "a" differ.
            return ((obj is ClienteOfertas) && (this.codigo.Equals(((ClienteOfertas)obj).Codigo)) && (this.empresa.Equals(((ClienteOfertas)obj).Empresa)) && (this.codArticulo.Equals(((ClienteOfertas)obj).CodArticulo)));
        }
        public override int GetHashCode()
        {
            // Adds up the hashes of the three key fields, matching Equals so equal offers hash
            // alike; the sum wraps on overflow.
            return (this.codigo.ToString().GetHashCode()) + (this.empresa.GetHashCode()) + (this.codArticulo.GetHashCode());
        }
        public ClienteOfertas Clone()
        {
            return (ClienteOfertas)this.GetClone();
        }
        public override void Copy(BusinessObject objBO)
        {
            // An argument that is not a ClienteOfertas throws InvalidCastException here.
            ClienteOfertas _itemTemp = (ClienteOfertas)objBO;

            // Each assignment goes through a setter, so only values that differ mark the object
            // modified.
            this.Codigo = _itemTemp.Codigo;
            this.Empresa = _itemTemp.Empresa;
            this.CodArticulo = _itemTemp.CodArticulo;
            this.InicioOferta = _itemTemp.InicioOferta;
            this.FinOferta = _itemTemp.FinOferta;
            this.PVP = _itemTemp.PVP;
        }
        public override bool IsValid()
        {
            // External errors are cleaned first, then the base validation result is returned as
            // is.
            CleanExternalErrors();
            return base.IsValid();
        }
        #endregion
    }
}
