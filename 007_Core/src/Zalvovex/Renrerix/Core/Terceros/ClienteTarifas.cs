/*
 * Links a client to a tariff over a date range as a tracked business object. Codigo, Empresa and
 * CodTarifa make up the identity: their setters raise IsKeyChanged, and Equals and GetHashCode
 * compare exactly these three fields. The start and end dates report Modified on change.
 * DescripcionTarifa is serialized but never changes the persistence state. Each member is a
 * DataMember with its default name.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Terceros
{
    [DataContract]
    public class ClienteTarifas : BusinessObject
    {
        #region Variables de miembro
        private int codigo;
        private string empresa;
        private int codTarifa;
        private DateTime fechaInicio;
        private DateTime fechaFin;
        #endregion

        #region Propiedades
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public int Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio."), ValidateNotBlankString("El Código no puede quedar en blanco."), ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember]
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

        /// <summary>
        /// Third key field, limited by validation to at most 99999; a change also raises
        /// IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio."), ValidateMaxValue(99999, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public int CodTarifa
        {
            get
            {
                return codTarifa;
            }
            set
            {
                if (codTarifa != value)
                {
                    codTarifa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodTarifa");
                }
            }
        }

        [DataMember]
        public DateTime FechaInicio
        {
            get
            {
                return fechaInicio;
            }
            set
            {
                if (fechaInicio != value)
                {
                    fechaInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaInicio");
                }
            }
        }
        [DataMember]
        public DateTime FechaFin
        {
            get
            {
                return fechaFin;
            }
            set
            {
                if (fechaFin != value)
                {
                    fechaFin = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFin");
                }
            }
        }
        /// <summary>
        /// Descripción de la tarifa
        /// </summary>
        string descripcionTarifa = string.Empty;

        /// <summary>
        /// Serialized, but its setter does not report Modified, so changing only the description
        /// leaves the persistence state untouched; Copy does not carry it either.
        /// </summary>
        [DataMember]
        public string DescripcionTarifa
        {
            get
            {
                return descripcionTarifa;
            }
            set
            {
                if (descripcionTarifa != value)
                {
                    descripcionTarifa = value;

                }
            }
        }

        #endregion

        #region Constructores
        /// <summary>
        /// Permite crear un objeto ClienteTarifas con todas sus propiedades con valores por defecto
        /// </summary>
        public ClienteTarifas()
            :
            base()
        {
            codigo = 0;
            empresa = string.Empty;
            codTarifa = 0;
            // Both dates start at DateUtil.MinValue rather than the DateTime default.
            fechaInicio = DateUtil.MinValue;
            fechaFin = DateUtil.MinValue;
        }

        public ClienteTarifas(int codigo, string empresa, int codTarifa, DateTime fechaInicio, DateTime fechaFin)
            :
            this()
        {
            // Direct field assignment, so a newly constructed object is not flagged as changed by
            // these values.
            this.codigo = codigo;
            this.empresa = empresa;
            this.codTarifa = codTarifa;
            this.fechaInicio = fechaInicio;
            this.fechaFin = fechaFin;
        }

        #endregion

        #region Métodos o Funciones

        public override bool Equals(object obj)
        {
            // Equal when client, company and tariff all match; for example (3, "E1", 12) and (3,
            // "E1", 12) are equal even with different date ranges. Empresa compares ordinally and
            // case-sensitively.
            return ((obj is ClienteTarifas) && (this.codigo.Equals(((ClienteTarifas)obj).Codigo)) && (this.empresa.Equals(((ClienteTarifas)obj).Empresa)) && (this.codTarifa.Equals(((ClienteTarifas)obj).CodTarifa)));
        }
        public override int GetHashCode()
        {
            // Sums the hashes of the decimal text of Codigo and CodTarifa and of Empresa, so equal
            // objects hash alike; the sum wraps on overflow.
            return (this.codigo.ToString().GetHashCode()) + (this.empresa.GetHashCode()) + (this.codTarifa.ToString().GetHashCode());
        }
        public ClienteTarifas Clone()
        {
            return (ClienteTarifas)this.GetClone();
        }
        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not a ClienteTarifas.
            ClienteTarifas _itemTemp = (ClienteTarifas)objBO;

            // Each value passes through its setter, so only the fields that differ report
            // Modified, and a differing key raises IsKeyChanged.
            this.Codigo = _itemTemp.Codigo;
            this.Empresa = _itemTemp.Empresa;
            this.CodTarifa = _itemTemp.CodTarifa;
            this.FechaInicio = _itemTemp.FechaInicio;
            this.FechaFin = _itemTemp.FechaFin;
        }
        public override bool IsValid()
        {
            CleanExternalErrors();
            return base.IsValid();
        }
        #endregion
    }
}
