/*
 * Holds one percentage concept of an estimate, identified by a project code, an estimate code and
 * a numeric concept id, and tracks edits for persistence. Each tracked setter acts only when the
 * new value differs, then passes Modified and the property name to the inherited
 * ChangePersistenceState; the three key setters also set IsKeyChanged. Equals and GetHashCode both
 * use just those three keys, so instances with different percentages or formulas still compare
 * equal. Acumula and Formula are coupled, because changing Acumula may rewrite Formula, and Copy
 * relies on that by assigning Formula last.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    /// <summary>
    /// Serialized under the contract name PercentageConcept; each member below carries an English
    /// contract name that differs from its Spanish property name, and the Order values fix the
    /// member sequence on the wire.
    /// </summary>
    [DataContractAttribute(Namespace = "Core", Name = "PercentageConcept")]
    public class ConceptoPorcentual : BusinessObject
    {
        #region " ATRIBUTOS"

        private string obrCod;
        private string tPrecod;
        private long idConcepto;
        private string descripcion;
        private decimal porcentaje;
        private bool acumula;
        private string formula;

        #endregion

        # region "CONSTRUCCIÓN"

        /// <summary>
        /// Writes the fields directly, so a new instance starts with empty strings, zero values and
        /// Acumula off without recording any state change.
        /// </summary>
        public ConceptoPorcentual()
        {
            this.obrCod = string.Empty;
            this.tPrecod = string.Empty;
            this.idConcepto = 0;
            this.descripcion = string.Empty;
            this.porcentaje = 0;
            this.acumula = false;
            this.formula = string.Empty;

        }

        /// <summary>
        /// Assigns fields directly and bypasses the setters, so no Modified state is recorded and
        /// IsKeyChanged is untouched. The Acumula/Formula coupling is not applied either, so
        /// acumula true with an empty formula stays exactly as given.
        /// </summary>
        public ConceptoPorcentual(string obrCod, string tPrecod, long idConcepto, string descripcion, decimal porcentaje, bool acumula, string formula)
        {
            this.obrCod = obrCod;
            this.tPrecod = tPrecod;
            this.idConcepto = idConcepto;
            this.descripcion = descripcion;
            this.porcentaje = porcentaje;
            this.acumula = acumula;
            this.formula = formula;
        }

        #endregion

        #region "PROPIEDADES"

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Order = 10, Name = "ProyectId")]
        public string ObrCod
        {
            get { return this.obrCod; }
            set
            {
                // Comparing first means that assigning the same code again leaves both the
                // persistence state and IsKeyChanged alone; string != compares by value.
                if (this.obrCod != value)
                {
                    this.obrCod = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Order = 20, Name = "EstimateId")]
        public string TPrecod
        {
            get { return this.tPrecod; }
            set 
            {
                if (this.tPrecod != value)
                {
                    this.tPrecod = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TPrecod");
                }
            }
        }

        /// <summary>
        /// This id is the third part of the identity used by Equals and GetHashCode, so changing it
        /// also sets IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Order = 30, Name = "ConceptId")]
        public long IdConcepto
        {
            get { return this.idConcepto; }
            set 
            {
                if (this.idConcepto != value)
                {
                    this.idConcepto = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdConcepto");
                }
            }
        }

        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        [DataMember(Order = 40, Name = "Description")]
        public string Descripcion
        {
            get { return this.descripcion; }
            set 
            {
                if (this.descripcion != value)
                {
                    this.descripcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        [DataMember(Order = 50, Name = "Percentage")]
        public decimal Porcentaje
        {
            get { return this.porcentaje; }
            set 
            {
                if (this.porcentaje != value)
                {
                    this.porcentaje = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Porcentaje");
                }
            }
        }

        [DataMember(Order = 60, Name = "IsCumulative")]
        public bool Acumula
        {
            get { return this.acumula; }
            set 
            {
                if (this.acumula != value)
                {
                    this.acumula = value;
                    // Switching accumulation off clears Formula through its own setter, so Formula
                    // is reported as modified before Acumula is.
                    if (acumula == false)
                        Formula = string.Empty;

                    // Switching on keeps an existing formula and gives only an empty one the
                    // default "+". For example, Formula "" becomes "+" and Formula "+5" stays
                    // "+5". A null Formula does not equal string.Empty and is left null.
                    if (acumula == true && Formula == string.Empty)
                        Formula = "+";

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Acumula");
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Order = 70, Name = "Formula")]
        public string Formula
        {
            get { return this.formula; }
            set 
            {
                if (this.formula != value)
                {
                    this.formula = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Formula");
                }
            }
        }

        /// <summary>
        /// A plain auto-property: it is serialized, but changing it never touches the persistence
        /// state.
        /// </summary>
        [DataMember(Order = 80, Name = "IsSelected")]
        public bool IsSelected { get; set; }

        #endregion

        #region "OVERRIDES"
        public override bool Equals(object obj)
        {
            // A null or any other type returns false here, before the casts below can run.
            if (!(obj is ConceptoPorcentual))
                return false;
            // Only the three key fields are compared, with ordinal, case-sensitive string
            // equality, so "a1" and "A1" are different projects.
            return (this.obrCod.Equals(((ConceptoPorcentual)obj).ObrCod) &&
                this.tPrecod.Equals(((ConceptoPorcentual)obj).TPrecod) &&
                this.idConcepto.Equals(((ConceptoPorcentual)obj).IdConcepto));
        }
        public override int GetHashCode()
        {
            // Hashes the same three keys that Equals uses, so equal instances hash alike. The id
            // is hashed through its decimal text, so 42 contributes the hash of "42".
            return this.obrCod.GetHashCode() +
                this.tPrecod.GetHashCode() +
                this.idConcepto.ToString().GetHashCode(); ;
        }
        #endregion

        #region " Métodos Publicos"
        public ConceptoPorcentual Clone()
        {
            // Relies on the inherited GetClone returning a ConceptoPorcentual; any other runtime
            // type makes this cast throw InvalidCastException.
            return (ConceptoPorcentual)GetClone();
        }

        #endregion

        #region "METODOS OVERRIDE"

        public override void Copy(BusinessObject objBO)
        {
            // Passing any other BusinessObject type throws InvalidCastException here, before
            // anything is copied.
            ConceptoPorcentual c = (ConceptoPorcentual)objBO;
            // Going through the setters means only the values that differ are marked modified, and
            // any change to one of the three keys sets IsKeyChanged.
            this.ObrCod = c.ObrCod;
            this.TPrecod = c.TPrecod;
            this.IdConcepto = c.IdConcepto;
            this.Descripcion = c.Descripcion;
            this.Porcentaje = c.Porcentaje;
            // Acumula is copied before Formula because its setter may blank Formula or set it to
            // "+"; the next assignment then restores the source formula. For example, if the
            // source has Acumula true and Formula "", the Acumula step writes "+" and the Formula
            // step puts "" back.
            this.Acumula = c.Acumula;
            this.Formula = c.Formula;
        }

        #endregion

    }
}
