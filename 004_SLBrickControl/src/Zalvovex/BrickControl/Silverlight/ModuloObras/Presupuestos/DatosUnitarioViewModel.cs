/*
 * Holds an editable copy of the unit-cost figures of a budget node whose Elemento is a Unitario or
 * UnitarioPrecios, and recomputes two derived values as inputs change. Setting Cantidad,
 * Desperdicio or Producido recomputes Rendimiento. Setting PrecioBase, FactorDepreciacion or
 * FactorAjuste recomputes PrecioCoste. setNodoUnitario loads the values with calculation disabled,
 * then enables it and computes both results once. updateNodoUnitario writes the inputs back to the
 * element and the derived results to the node's Unidades and PrecioCosto, so setNodoUnitario must
 * run first.
 */
#region

using System.Runtime.CompilerServices;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Utils;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class DatosUnitarioViewModel : ViewModelBase
    {
        /// <summary>
        /// While false, the calculation methods return immediately, so the setters can load fields
        /// one by one without computing from half-loaded values.
        /// </summary>
        private bool enableCalc;
        /// <summary>
        /// Decimal places for rounding Rendimiento and PrecioCoste. They stay 0 until
        /// setNodoUnitario supplies them.
        /// </summary>
        private int digitosRendimiento;
        private int digitosPrecioCoste;
        /// <summary>
        /// The node being edited. While it is null, updateNodoUnitario writes nothing.
        /// </summary>
        private NodoPresupuesto nodo;

        #region Declaracion de propiedades Publicas.

        private decimal cantidad;
        private decimal desperdicio;
        private decimal producido;
        private decimal rendimiento;
        private decimal precioBase;
        private decimal factorDepreciacion;
        private decimal factorAjuste;
        private decimal precioCoste;
        private string maskCantidad;
        private string maskPrecioCoste;
        private bool noPorcentual;

        public decimal Cantidad
        {
            get { return cantidad; }
            set
            {
                cantidad = value;
                OnPropertyChanged("Cantidad");
                // The change notification goes out before the recalculation, so Rendimiento raises
                // its own notification afterwards.
                calcularRendimiento();
            }
        }

        public decimal Desperdicio
        {
            get { return desperdicio; }
            set
            {
                desperdicio = value;
                OnPropertyChanged("Desperdicio");
                calcularRendimiento();
            }
        }

        public decimal Producido
        {
            get { return producido; }
            set
            {
                producido = value;
                OnPropertyChanged("Producido");
                calcularRendimiento();
            }
        }

        /// <summary>
        /// This is a derived output. A value set directly is overwritten the next time Cantidad,
        /// Desperdicio or Producido changes.
        /// </summary>
        public decimal Rendimiento
        {
            get { return rendimiento; }
            set
            {
                rendimiento = value;
                OnPropertyChanged("Rendimiento");
            }
        }

        public decimal PrecioBase
        {
            get { return precioBase; }
            set
            {
                precioBase = value;
                OnPropertyChanged("PrecioBase");
                calcularPrecioCoste();
            }
        }

        public decimal FactorDepreciacion
        {
            get { return factorDepreciacion; }
            set
            {
                factorDepreciacion = value;
                OnPropertyChanged("FactorDepreciacion");
                calcularPrecioCoste();
            }
        }

        public decimal FactorAjuste
        {
            get { return factorAjuste; }
            set
            {
                factorAjuste = value;
                OnPropertyChanged("FactorAjuste");
                calcularPrecioCoste();
            }
        }

        /// <summary>
        /// This is a derived output. A value set directly is overwritten by the next change to
        /// PrecioBase or either factor.
        /// </summary>
        public decimal PrecioCoste
        {
            get { return precioCoste; }
            set
            {
                precioCoste = value;
                OnPropertyChanged("PrecioCoste");
            }
        }

        public string MaskCantidad
        {
            get { return maskCantidad; }
            set
            {
                maskCantidad = value;
                OnPropertyChanged("MaskCantidad");
            }
        }

        public string MaskPrecioCoste
        {
            get { return maskPrecioCoste; }
            set
            {
                maskPrecioCoste = value;
                OnPropertyChanged("MaskPrecioCoste");
            }
        }

        /// <summary>
        /// Loaded as the inverse of the element's IsPorcentual. It is never written back by
        /// updateNodoUnitario.
        /// </summary>
        public bool NoPorcentual
        {
            get { return noPorcentual; }
            set
            {
                noPorcentual = value;
                OnPropertyChanged("NoPorcentual");
            }
        }
        #endregion

        #region Inicializacion.
        
        /// <summary>
        /// Producido and both factors start at 1, so they leave products unchanged. Calculation is
        /// disabled, so Rendimiento and PrecioCoste stay 0 until setNodoUnitario runs.
        /// </summary>
        public DatosUnitarioViewModel()
        {
            nodo            = null;
            this.enableCalc = false;
            this.cantidad = 0;
            this.desperdicio = 0;
            this.producido = 1;
            this.precioBase = 0;
            this.factorDepreciacion = 1;
            this.factorAjuste = 1;
            this.noPorcentual = true;
        }
        #endregion

        #region Metodos
        public void setNodoUnitario(NodoPresupuesto nodo, int digitosRendimiento, int digitosPrecioCoste)
        {
            this.enableCalc = false;
            this.digitosRendimiento = digitosRendimiento;
            this.digitosPrecioCoste = digitosPrecioCoste;
            this.nodo = nodo;
            // A null node restores the constructor defaults, except NoPorcentual, which keeps its
            // previous value.
            if ( nodo == null)
            {

                this.Cantidad = 0;
                this.Desperdicio = 0;
                this.Producido = 1;
                this.PrecioBase = 0;
                this.FactorDepreciacion = 1;
                this.FactorAjuste = 1;
            }
            else
            {

                // If Elemento is neither type, no setter runs and the previous figures remain, so
                // the calculations below use them.
                if (nodo.Elemento is Unitario)
                {
                    this.Cantidad = (nodo.Elemento as Unitario).Cantidad;
                    this.Desperdicio = (nodo.Elemento as Unitario).Desperdicio;
                    this.Producido = (nodo.Elemento as Unitario).Producido;
                    this.PrecioBase = (nodo.Elemento as Unitario).PrecioBase;
                    this.FactorDepreciacion = (nodo.Elemento as Unitario).FactorDepreciacion;
                    this.FactorAjuste = (nodo.Elemento as Unitario).FactorAjuste;
                    this.NoPorcentual = !(nodo.Elemento as Unitario).IsPorcentual;

                }
                else if (nodo.Elemento is UnitarioPrecios)
                {
                    this.Cantidad = (nodo.Elemento as UnitarioPrecios).Cantidad;
                    this.Desperdicio = (nodo.Elemento as UnitarioPrecios).Desperdicio;
                    this.Producido = (nodo.Elemento as UnitarioPrecios).Producido;
                    this.PrecioBase = (nodo.Elemento as UnitarioPrecios).PrecioBase;
                    this.FactorDepreciacion = (nodo.Elemento as UnitarioPrecios).FactorDepreciacion;
                    this.FactorAjuste = (nodo.Elemento as UnitarioPrecios).FactorAjuste;
                    this.NoPorcentual = !(nodo.Elemento as UnitarioPrecios).IsPorcentual;

                }
            }
            // The setters above returned early while calculation was disabled, so both results are
            // computed here from the fully loaded inputs.
            this.enableCalc = true;
            this.calcularRendimiento();
            this.calcularPrecioCoste();
        }

        public void updateNodoUnitario()
        {
            // If Elemento is neither type, only Unidades and PrecioCosto are written.
            if (nodo != null)
            {
                if (nodo.Elemento is Unitario)
                {
                    (nodo.Elemento as Unitario).Cantidad = this.Cantidad;
                    (nodo.Elemento as Unitario).Desperdicio = this.Desperdicio;
                    (nodo.Elemento as Unitario).Producido = this.Producido;
                    (nodo.Elemento as Unitario).PrecioBase = this.PrecioBase;
                    (nodo.Elemento as Unitario).FactorDepreciacion = this.FactorDepreciacion;
                    (nodo.Elemento as Unitario).FactorAjuste = this.FactorAjuste;
                }
                else if (nodo.Elemento is UnitarioPrecios)
                {
                    (nodo.Elemento as UnitarioPrecios).Cantidad = this.Cantidad;
                    (nodo.Elemento as UnitarioPrecios).Desperdicio = this.Desperdicio;
                    (nodo.Elemento as UnitarioPrecios).Producido = this.Producido;
                    (nodo.Elemento as UnitarioPrecios).PrecioBase = this.PrecioBase;
                    (nodo.Elemento as UnitarioPrecios).FactorDepreciacion = this.FactorDepreciacion;
                    (nodo.Elemento as UnitarioPrecios).FactorAjuste = this.FactorAjuste;
                }
                // The stored values are the rounded results, not the raw products.
                nodo.Unidades = this.Rendimiento;
                nodo.PrecioCosto = this.PrecioCoste;
            }
        }

        private void calcularRendimiento()
        {
            if (!this.enableCalc)
                return;

            // Desperdicio is a percentage. For example, Cantidad 10, Desperdicio 5, Producido 2
            // and two digits give 10 × 1.05 / 2 = 5.25. When Producido is 0, the division is
            // skipped and the node is treated as producing 1, which avoids a decimal
            // divide-by-zero. Ties round to even.
            if (this.Producido != 0)
                this.Rendimiento = MathExt.Round(this.Cantidad * (1 + this.Desperdicio / 100) / this.Producido, this.digitosRendimiento, MidpointRounding.ToEven);
            else
                this.Rendimiento = MathExt.Round(this.Cantidad * (1 + this.Desperdicio / 100), this.digitosRendimiento, MidpointRounding.ToEven);

        }

        private void calcularPrecioCoste()
        {
            if (!this.enableCalc)
                return;

            // For example, PrecioBase 100, FactorDepreciacion 0.9, FactorAjuste 1.1 and two digits
            // give 99.00. Ties round to even.
            this.PrecioCoste = MathExt.Round(this.PrecioBase * this.FactorDepreciacion * this.FactorAjuste, this.digitosPrecioCoste, MidpointRounding.ToEven);

        }

        #endregion
    }
}
