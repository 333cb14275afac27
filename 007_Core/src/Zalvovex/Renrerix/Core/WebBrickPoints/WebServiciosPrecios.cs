/*
 * Holds one priced entry as a serializable business object: a code and a start date, which
 * together form its identity, plus an end date and a point amount. Each setter ignores a value
 * equal to the current one. Otherwise it stores the value and reports the field as Modified
 * through the base class, and the two key setters also raise IsKeyChanged. Copy routes through
 * those same setters, so a copy is tracked exactly like a manual edit.
 */
using System;
using System.Windows;
using System.ServiceModel;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.WebBrickPoints
{
    [DataContract]
    public class WebServiciosPrecios : BusinessObject
    {
        private string codigo;
        private DateTime fechaDesde;
        private DateTime fechaHasta;
        private long puntos;

        /// <summary>
        /// Starts with an empty, non-null code and both dates at the DateUtil.MinValue sentinel, so
        /// Equals and GetHashCode have a code to work on.
        /// </summary>
        public WebServiciosPrecios()
            : base()
        {
            codigo = String.Empty;
            fechaDesde = DateUtil.MinValue;
            fechaHasta = DateUtil.MinValue;
            puntos = 0;
        }

        /// <summary>
        /// Writes the fields directly and skips the setters, so an entry built here is not marked
        /// Modified and no key change is flagged. A null codigo is accepted here but makes Equals
        /// and GetHashCode throw later.
        /// </summary>
        public WebServiciosPrecios(string codigo, DateTime fechaDesde, DateTime fechaHasta, long puntos) : base()
        {
            this.codigo = codigo;
            this.fechaDesde = fechaDesde;
            this.fechaHasta = fechaHasta;
            this.puntos = puntos;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Codigo
        {
            get { return codigo; }
            set
            {
                // Reassigning an equal code is a no-op: persistence state and IsKeyChanged stay as
                // they were.
                if (this.codigo != value)
                {
                    this.codigo = value;
                    // The code is half of the identity that Equals uses, so a change flags the key
                    // as well as marking the field.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [DataMember]
        public DateTime FechaDesde
        {
            get { return fechaDesde; }
            set
            {
                if (this.fechaDesde != value)
                {
                    this.fechaDesde = value;
                    // The start date is the other half of the key, hence the key flag here too;
                    // FechaHasta and Puntos below only mark their field.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaDesde");
                }
            }
        }

        [DataMember]
        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set
            {
                if (this.fechaHasta != value)
                {
                    this.fechaHasta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaHasta");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long Puntos
        {
            get { return puntos; }
            set
            {
                if (this.puntos != value)
                {
                    this.puntos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Puntos");
                }
            }
        }

        /// <summary>
        /// Entries are equal when code and start date match, whatever their end date or points;
        /// null or any other type compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is WebServiciosPrecios))
                return false;

            return (this.codigo.Equals(((WebServiciosPrecios)obj).Codigo) &&
                    this.fechaDesde.Equals(((WebServiciosPrecios)obj).FechaDesde));
        }

        /// <summary>
        /// Combines the same two fields Equals compares, so equal entries hash alike; the date
        /// enters through its string form.
        /// </summary>
        public override int GetHashCode()
        {
            return this.codigo.GetHashCode() +
                    this.fechaDesde.ToString().GetHashCode();
        }

        /// <summary>
        /// Each field that differs marks this object Modified, and a different code or start date
        /// sets IsKeyChanged. Any argument that is not a WebServiciosPrecios makes the cast throw.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            WebServiciosPrecios objResult = (WebServiciosPrecios)objBO;
            this.Codigo = objResult.Codigo;
            this.FechaDesde = objResult.FechaDesde;
            this.FechaHasta = objResult.FechaHasta;
            this.Puntos = objResult.Puntos;
        }

    } //end WebServiciosPrecios
}
