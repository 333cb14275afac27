/*
 * Fills a selectable list of ampliaciones for one purchase-order document, and the list starts
 * with a fixed "all" entry keyed -1. The caller sets empresa, tipoDocumento and numeroDocumento,
 * then calls cargarAmpliaciones, which starts an asynchronous service request. Its callback sorts
 * the returned numbers, appends them after the "all" entry and selects the first entry. Selecting
 * an entry copies its key into IdAmpliacion, so bindings can use either the whole pair or just the
 * number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    // Clase utilizada por el browse de amliaciones para la edicion de documentos de pedidos de compra
    public class AmpliacionesViewModel : ViewModelBase
    {
        #region Variables internas

        private ObservableCollection<KeyValuePair<int, string>> listadoDeAmpliaciones;
        /// <summary>
        /// Until a selection is made this holds the default pair: key 0 and null text.
        /// </summary>
        private KeyValuePair<int, String> ampliacionSeleccionada;
        private int idAmpliacion;

        #endregion Variables internas

        #region Parametros de entrada

        /// <summary>
        /// These three values are passed in this order to the service call, so they must be set
        /// before cargarAmpliaciones is called.
        /// </summary>
        public string empresa { get; set; }

        public string tipoDocumento { get; set; }

        public Int64 numeroDocumento { get; set; }

        #endregion Parametros de entrada

        public ObservableCollection<KeyValuePair<int, string>> ListadoDeAmpliaciones
        {
            get { return listadoDeAmpliaciones; }
        }

        public KeyValuePair<int, string> AmpliacionSeleccionada
        {
            get
            {
                return this.ampliacionSeleccionada;
            }
            set
            {
                // Setting the pair also updates IdAmpliacion, which raises its own change
                // notification before this one. For example, selecting (-1, "Todas") sets
                // IdAmpliacion to -1.
                this.ampliacionSeleccionada = value;
                this.IdAmpliacion = this.ampliacionSeleccionada.Key;
                this.OnPropertyChanged("AmpliacionSeleccionada");
            }
        }
        public int IdAmpliacion
        {
            get
            {
                return this.idAmpliacion;

            }
            set
            {
                this.idAmpliacion = value;
                this.OnPropertyChanged("IdAmpliacion");
            }
        }

        #region Constructor

        public AmpliacionesViewModel()
        {
            this.listadoDeAmpliaciones = new
                ObservableCollection<KeyValuePair<int, string>>();

            // Key -1 marks the "all" option. It is added here so that it sits at index 0, ahead of
            // any numbers appended later.
            this.listadoDeAmpliaciones.Add(new KeyValuePair<int, string>(-1, Utility.Translator.Translate("Todas")));
        }
        #endregion Constructor

        #region Cargar ampliaciones

        public void cargarAmpliaciones()
        {
            try
            {
                // IsBusy stays true until the callback clears it inside its queued handler.
                this.IsBusy = true;
                // asincrono OK
                BrickControlService.Begin("ListPedidoDeCompraAmpliaciones",
                    listPedidoDeCompraAmpliacionesCallback, null,
                    this.empresa, this.tipoDocumento, this.numeroDocumento);
            }
            catch (Exception) { }
        }

        private void listPedidoDeCompraAmpliacionesCallback(object sender,
            ClientEventArgs clientEventArgs)
        {
            // The handling is queued through UiThread.BeginInvoke. The collection changes, IsBusy
            // and any error window therefore happen in that queued call, not directly inside the
            // service callback.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    // Si no hay excepcion
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // When ReturnValue is an Exception, nothing is added or selected.
                        // Otherwise the result is read as a list of ints.
                        List<int> ampliaciones = clientEventArgs.LoadResult<List<int>>();
                        // Me aseguro de que esten ordenadas
                        ampliaciones.Sort();
                        // Por cada una de las ordenes crea un keyValue para guardarla en el listado
                        foreach (int ampliacion in ampliaciones)
                        {
                            // Each number becomes a pair whose key is the number and whose text is
                            // its decimal string. For example, a result of [3, 1, 2] gives entries
                            // -1, 1, 2, 3 with texts "Todas", "1", "2", "3".
                            listadoDeAmpliaciones.Add(new KeyValuePair<int, string>(ampliacion, ampliacion.ToString()));
                        }
                        // Index 0 is the "all" entry added by the constructor, so after a load the
                        // selection is set to it and IdAmpliacion becomes -1.
                        this.AmpliacionSeleccionada = this.ListadoDeAmpliaciones[0];
                    }
                }
                catch (Exception ex)
                {
                    // Failures while reading or adding the results are shown in a message window
                    // with the exception text.
                    ChildWindow errorCtr = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                    errorCtr.Show();
                }
            });
        }
        #endregion Cargar ampliaciones
    }
}
