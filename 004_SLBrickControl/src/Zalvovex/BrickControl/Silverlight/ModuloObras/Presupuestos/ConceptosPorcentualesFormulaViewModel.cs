/*
 * Edits the formula of a percentage concept, stored as a "+"-separated list of concept ids,
 * through a checkbox grid. The caller assigns conceptoPorcentualActual, conceptosPosibles and
 * GrdMgrConceptosPorcFormulas, then calls initGrdMgrConceptosPorcFormulas and
 * loadConceptosPorcentualesFormulas. Loading parses the current formula into
 * diccSeleccionadosOrigen and ticks the matching rows. actualizarFormulaEnConceptoPorcentual later
 * rebuilds the formula from the ticked rows, marks the concept as modified and raises
 * AplicaFormula. Each public method sends exceptions to InformException instead of letting them
 * escape.
 */
#region

using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core;
using System.Linq;
using Utility;
using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.BrickControl.Presentation;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class ConceptosPorcentualesFormulaViewModel : ViewModelBase
    {

        #region Propiedades Privadas.


        public ConceptoPorcentual conceptoPorcentualActual;
        public BusinessContainer<ConceptoPorcentual> conceptosPosibles;
 
        /// <summary>
        /// Used as a set of concept ids parsed from the current formula; each value repeats its
        /// key.
        /// </summary>
        private Dictionary<long, long> diccSeleccionadosOrigen = new Dictionary<long, long>();

        /// <summary>
        /// The same character splits the formula when reading and joins ids when writing, so both
        /// directions stay compatible.
        /// </summary>
        private Char separador = '+';


        #endregion



        #region Manejo de las columnas en el grid.


        /// <summary>
        /// Column keys for the grid manager; IsSelected and IdConcepto are also the
        /// ConceptoPorcentual properties this class reads and writes.
        /// </summary>
        public const String COL1_ISSELECTED = "IsSelected";
        public const String COL2_IDCONCEPTO = "IdConcepto";
        public const String COL3_DESCRIPCION = "Descripcion";
        public const String COL4_PORCENTAJE = "Porcentaje";


        public GridManager GrdMgrConceptosPorcFormulas  { get; set; }


        #endregion

        public ConceptosPorcentualesFormulaViewModel()
        {
        }

        /// <summary>
        /// GrdMgrConceptosPorcFormulas must already be assigned. Autosave is off, and filtering,
        /// sorting, grouping, adding and deleting are disabled, so the row set stays exactly
        /// conceptosPosibles.
        /// </summary>
        public void initGrdMgrConceptosPorcFormulas()
        {
            GrdMgrConceptosPorcFormulas.Autosave = false;

            GrdMgrConceptosPorcFormulas.AllowRecordFilter = false;
            GrdMgrConceptosPorcFormulas.AllowSorting = false;
            GrdMgrConceptosPorcFormulas.AllowGroupBy = false;
            GrdMgrConceptosPorcFormulas.UseAddRowFeature = false;
            GrdMgrConceptosPorcFormulas.AllowDelete = false;

            GrdMgrConceptosPorcFormulas.addCheckColumn(COL1_ISSELECTED, string.Empty, string.Empty, " "  , false, 50);
            GrdMgrConceptosPorcFormulas.addDecimalColumn(COL2_IDCONCEPTO, string.Empty, string.Empty, Translator.Translate("Línea"), false, true, false, 3, 0, 100);
            GrdMgrConceptosPorcFormulas.addColumn(COL3_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Concepto"), false, true, 200, 250);
            GrdMgrConceptosPorcFormulas.addDecimalColumn(COL4_PORCENTAJE, string.Empty, string.Empty, Translator.Translate("Porcentaje (%)"), false, true, false, 3, 2, 100);
           
            GrdMgrConceptosPorcFormulas.Start();
        }

        public void loadConceptosPorcentualesFormulas()
        {
            try
            {
                // The grid is bound to the same collection that the loop below changes, so the
                // Refresh afterwards shows the new ticks.
                this.GrdMgrConceptosPorcFormulas.SetSource(typeof(ConceptoPorcentual), conceptosPosibles);

                cargarConceptosSeleccionadosOrigen();

                foreach (ConceptoPorcentual cp in this.conceptosPosibles)
                {
                    if (this.diccSeleccionadosOrigen.ContainsKey(cp.IdConcepto))
                        cp.IsSelected = true;
                    else
                        cp.IsSelected = false;

                    // Reset after IsSelected is set so that loading leaves every row in the
                    // unchanged state.
                    cp.PersistenceState = PersistenceStateEnum.Unchanged;
                }
                
                GrdMgrConceptosPorcFormulas.Refresh();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }


        private void cargarConceptosSeleccionadosOrigen()
        {
            try
            {
                String formula = this.conceptoPorcentualActual.Formula;

                Char[] separadores = { this.separador };

                // For example, "+3+12" gives ["3","12"], while "+" alone gives no entries and
                // leaves the selection empty. A non-numeric token makes Convert.ToInt64 throw, and
                // the catch then leaves the dictionary only partly filled.
                String[] sourceStringSplit = formula.Split(separadores, StringSplitOptions.RemoveEmptyEntries);

                diccSeleccionadosOrigen.Clear();

                if (sourceStringSplit.Count() > 0)
                {
                    foreach (String registrosString in sourceStringSplit)
                    {
                        // Repeated ids in the formula are added once.
                        if (!this.diccSeleccionadosOrigen.ContainsKey(Convert.ToInt64(registrosString)))
                            this.diccSeleccionadosOrigen.Add(Convert.ToInt64(registrosString), Convert.ToInt64(registrosString));
                    }
                }

            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }


        public void actualizarFormulaEnConceptoPorcentual(EventHandler OnSelected) 
        { 
            try
            {
                String nuevaFormula = String.Empty;

                foreach (ConceptoPorcentual cp in this.conceptosPosibles)
                {
                    if (cp.IsSelected)
                    {
                        // Ids are appended in collection order, each with a leading separator. For
                        // example, ticked ids 3 and 12 produce "+3+12".
                        nuevaFormula = nuevaFormula + this.separador.ToString().Trim() + cp.IdConcepto.ToString().Trim();
                    }
                }

                // With nothing ticked, the formula becomes "+" instead of empty. Reading that back
                // yields no ids.
                if (nuevaFormula == String.Empty)
                    nuevaFormula = this.separador.ToString().Trim(); 


                conceptoPorcentualActual.Formula = nuevaFormula;

                // Only Unchanged is promoted, so a concept already in another state keeps that
                // state.
                if (conceptoPorcentualActual.PersistenceState == PersistenceStateEnum.Unchanged)
                    conceptoPorcentualActual.PersistenceState = PersistenceStateEnum.Modified;

                // AplicaFormula fires before the caller's OnSelected callback, and both receive
                // null sender and args.
                if (this.AplicaFormula != null)
                    this.AplicaFormula(null, null);
                
                if (OnSelected != null)
                    OnSelected(null, null);

        
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
           
        }

        public event EventHandler AplicaFormula;

    }
}
