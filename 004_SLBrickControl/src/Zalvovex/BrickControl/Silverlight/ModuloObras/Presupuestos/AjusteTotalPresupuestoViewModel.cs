/*
 * Runs a two-step server adjustment of a budget's total. `ajustar` reads the root budget nodes.
 * `readNodoRaizCallback` sums their costs and turns the chosen adjustment mode into a percentage
 * through `calcularPorcentaje`. It then sends that percentage to the server, and `ajustarCallback`
 * raises `EndAjustar` when the call succeeds. `undoAplicaConceptosPorcentuales` first undoes the
 * percentage concepts on the server and, on success, runs the same `ajustar` chain. `IsBusy` stays
 * true from the start of a chain until its last callback or any failure clears it.
 */
using System;
using System.ServiceModel;

using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;

using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
	#region ViewModel

	public class AjusteTotalPresupuestoViewModel: ViewModelBase
    {
		#region Variables

        /// <summary>
        /// Only one of these three inputs is read per adjustment, chosen by `Ajuste`.
        /// </summary>
        private decimal porcentaje;
        private decimal venta;
        private decimal beneficio;
        private TipoAjuste ajuste;

        /// <summary>
        /// `ConceptosPorcentuales` has no branch in `calcularPorcentaje`, so choosing it yields a
        /// percentage of 0.
        /// </summary>
        public enum TipoAjuste
        {
            Porcentaje = 0,
            MontoVenta = 1,
            MontoBeneficio = 2,
            ConceptosPorcentuales = 3
        }

		#endregion

		#region Constructores

		public AjusteTotalPresupuestoViewModel(): base()
		{
			porcentaje = 0;
            venta = 0;
            beneficio = 0;
            ajuste = TipoAjuste.Porcentaje;
		}

		#endregion

		#region Propiedades	

        public decimal Porcentaje
        {
            get { return porcentaje; }
            set { porcentaje = value; OnPropertyChanged("Porcentaje"); }
        }

        public decimal Venta
        {
            get { return venta; }
            set { venta = value; OnPropertyChanged("Venta"); }
        }

        public decimal Beneficio
        {
            get { return beneficio; }
            set { beneficio = value; OnPropertyChanged("Beneficio"); }
        }

        public TipoAjuste Ajuste
        {
            get { return ajuste; }
            set { ajuste = value; OnPropertyChanged("Ajuste"); }
        }

        /// <summary>
        /// Must be set before `ajustar` or `undoAplicaConceptosPorcentuales` is called; `ajustar`
        /// requires its `Elemento` to be a `Capitulo`.
        /// </summary>
        public NodoPresupuesto NodoRaiz { get; set; }
        public bool AplicaConceptosPorcentuales { get; set; }

		#endregion

        #region Eventos

        /// <summary>
        /// Raised with `true` as sender once the server adjustment returns without an exception.
        /// </summary>
        public event EventHandler EndAjustar;

        #endregion

        #region Metodos Privados

        /// <summary>
        /// Converts the chosen mode into a percentage over the summed cost. `Porcentaje` mode
        /// passes the value through; the two amount modes derive it from `dCostoTotal`.
        /// </summary>
        private decimal calcularPorcentaje(decimal dCostoTotal)
        {
            decimal res = 0;

            try
            {
                switch (this.Ajuste)
                {
                    case TipoAjuste.Porcentaje:
                        {
                            res = this.Porcentaje;
                        }
                        break;

                    case TipoAjuste.MontoVenta:
                        {
                            decimal ventaLocal = this.Venta;
                            if (ventaLocal > 0)
                            {
                                // Sale price relative to cost, minus one: with a sale of 1150 and
                                // a cost of 1000, (1.15 - 1) * 100 = 15.
                                res = ((ventaLocal / dCostoTotal) - 1) * 100;
                            }
                            else
                            {
                                // A sale amount of zero or less gives -1 instead of a computed
                                // percentage.
                                res = -1;
                            }
                        }
                        break;

                    case TipoAjuste.MontoBeneficio:
                        {
                            // Profit as a share of cost: with a profit of 200 and a cost of 1000,
                            // 200 * 100 / 1000 = 20.
                            res = (this.Beneficio * 100) / dCostoTotal;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // A zero total cost in either amount mode throws a division error that ends here;
                // `res` is still 0, so 0 is returned.
                this.MsgException = Utility.Translator.Translate("Error al calcular el Ajuste");
            }

            return res;
        }

        /// <summary>
        /// Runs on the UI thread, sums `TotalCosto` over the returned root nodes, and starts the
        /// adjustment call with the derived percentage.
        /// </summary>
        private void readNodoRaizCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;
                    else
                    {
                        BusinessContainer<NodoPresupuesto> nodoPresupuesto = clientEventArgs.LoadResult<BusinessContainer<NodoPresupuesto>>();

                        decimal dCostoTotal = 0;
                        foreach (NodoPresupuesto nodo in nodoPresupuesto)
                        {
                            dCostoTotal += nodo.TotalCosto;
                        }

                        decimal dPorcentaje = calcularPorcentaje(dCostoTotal);

                        // The root node held by the view model is sent, not the nodes just loaded;
                        // those only supply the cost total.
                        BrickControlService.Begin("AjusteTotalPresupuesto", ajustarCallback,
                            null, NodoRaiz, dPorcentaje);
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Total del Presupuesto");
                }
            });
        }

        /// <summary>
        /// Last step of the chain: it clears `IsBusy` and notifies listeners only on success. On
        /// failure it sets a translated error message instead.
        /// </summary>
        private void ajustarCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;
                    else
                    {
                        this.IsBusy = false;

                        if (this.EndAjustar != null)
                        {
                            this.EndAjustar(true, new EventArgs());
                        }
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Total del Presupuesto");
                }
            });
        }

        /// <summary>
        /// On a successful undo, `ajustar` is restarted. That keeps `IsBusy` true across both
        /// chains. A failed business result is rethrown with its messages and reported through
        /// `InformException`.
        /// </summary>
        private void undoAplicaConceptosPorcentualesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as FaultException;
                    else
                    {
                        BusinessResult oBusinessResult = clientEventArgs.LoadResult<BusinessResult>();
                        if (oBusinessResult.IsSuccess)
                        {
                            this.ajustar();
                        }
                        else
                        {
                            throw new Exception(oBusinessResult.getMessageErrors());
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Sets `IsBusy` before casting `NodoRaiz.Elemento`, so a missing root node or a
        /// non-`Capitulo` element is caught and clears the flag again.
        /// </summary>
        public void ajustar()
        {
            this.IsBusy = true;

            try
            {
                Capitulo rootCapitulo = (Capitulo)this.NodoRaiz.Elemento;
                BrickControlService.Begin("ReadNodosPresupuestoRaiz", readNodoRaizCallback,
                        null, rootCapitulo.Obra, rootCapitulo.Presupuesto);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar datos");
            }
        }

        public void undoAplicaConceptosPorcentuales()
        {
            try
            {
                BrickControlService.Begin("UndoAplicaConceptosPorcentuales", undoAplicaConceptosPorcentualesCallback,
                            null, NodoRaiz.Obra, NodoRaiz.Presupuesto);
                // `IsBusy` is raised only after `Begin` returns without throwing, so a failed
                // start leaves it unchanged.
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        #endregion
    }
	#endregion
}
