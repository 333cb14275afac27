/*
 * Loads the progress dates a remote service reports for one document and exposes them as combo box
 * items, each pairing a date with its short-date text. The caller sets empresa, tipoDocumento and
 * numeroDocumento, then calls cargarAvancesDeProyectoEnComboBox. That call starts an asynchronous
 * request whose callback fills the item collection on the UI thread and selects the first date.
 * IsBusy is set while the request is pending and cleared when it fails to start or when the
 * callback runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SlBrickControl;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Controls.Primitives;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public class ImprimirPlantillaPedidoSubcontrataViewModel : ViewModelBase
    {
        private ObservableCollection<KeyValuePair<DateTime, string>> _itemsComboAvancesDeProyecto;
        /// <summary>
        /// Selected combo entry; its Key is copied into FechaAvanceSelccionada whenever it is set.
        /// </summary>
        private KeyValuePair<DateTime, string> _selectionComboFechaAvanceProyecto;
        private DateTime _fechaAvanceSeleccionada;

        public string empresa { get; set; }

        public string tipoDocumento { get; set; }

        public long numeroDocumento { get; set; }

        public ObservableCollection<KeyValuePair<DateTime, string>> ItemsComboAvancesDeProyecto
        {
            get { return _itemsComboAvancesDeProyecto; }
        }
        
        public KeyValuePair<DateTime, string> SelectionComboFechaAvanceProyecto
        {
            get { return _selectionComboFechaAvanceProyecto; }
            // Assigning through the FechaAvanceSelccionada property raises its change notification
            // as well as this one.
            set { _selectionComboFechaAvanceProyecto = value; FechaAvanceSelccionada = _selectionComboFechaAvanceProyecto.Key; OnPropertyChanged("SelectionComboFechaAvanceProyecto"); }
        }

        public DateTime FechaAvanceSelccionada
        {
            get { return _fechaAvanceSeleccionada; }
            set { _fechaAvanceSeleccionada = value; OnPropertyChanged("FechaAvanceSelccionada"); }
        }

        public ImprimirPlantillaPedidoSubcontrataViewModel()
        {
            _itemsComboAvancesDeProyecto = new ObservableCollection<KeyValuePair<DateTime, string>>();
        }

        /// <summary>
        /// Returns right after starting the request; the items arrive later in the callback.
        /// </summary>
        public void cargarAvancesDeProyectoEnComboBox()
        {
            try
            {
                IsBusy = true;

                // The service operation is named by string, and the three document fields are
                // passed as its arguments in this order; the null is the user state.
                BrickControlService.Begin("ObtenerAvancesDeProyectoPedidoControlDeSubcontratas",
                                          this.obtenerAvancesDeProyectoPedidoControlDeSubcontratasCallback, null,
                                          this.empresa,
                                          this.tipoDocumento,
                                          this.numeroDocumento);
            }
            catch (Exception e)
            {
                // Only failures while starting the call land here, so the busy flag is cleared and
                // the error shown.
                IsBusy = false;
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), e.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
            }
        }

        private void obtenerAvancesDeProyectoPedidoControlDeSubcontratasCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service reply can arrive off the UI thread, so the bound collection and
            // properties are updated through the UI dispatcher.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    // A failed call comes back as an Exception in ReturnValue; that case shows no
                    // message and just resets the date.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {          
                        List<DateTime> listadoFechasPosibles = clientEventArgs.LoadResult<List<DateTime>>();

                        // A copy of the current culture is used, carrying over its short date
                        // pattern, so the "d" format matches the user's settings; with pattern
                        // "dd/MM/yyyy" each entry reads as day/month/four-digit year.
                        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
                        ci.DateTimeFormat.ShortDatePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;

                        foreach (DateTime fecha in listadoFechasPosibles)
                        {
                            _itemsComboAvancesDeProyecto.Add(new KeyValuePair<DateTime, string>(fecha, fecha.ToString("d", ci)));
                        }

                        // With results, the first date (service order) becomes the default
                        // selection.
                        if (ItemsComboAvancesDeProyecto.Count > 0)
                        {
                            SelectionComboFechaAvanceProyecto = ItemsComboAvancesDeProyecto[0];
                        }
                        else
                        {
                            // The backing field is written directly, so no change notification is
                            // raised for the reset.
                            this._fechaAvanceSeleccionada = DateTime.MinValue;
                        }                        
                    }
                    else
                    {
                        this._fechaAvanceSeleccionada = DateTime.MinValue;
                    }
                }
                catch (Exception ex)
                {
                    // Catches errors from loading or formatting the result, shown with a
                    // translated title.
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
                }
            });
        }    
    }
}
