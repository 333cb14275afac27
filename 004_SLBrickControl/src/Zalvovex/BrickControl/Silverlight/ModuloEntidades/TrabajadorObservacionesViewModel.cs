/*
 * Backs a worker's observations tab: it exposes the tab icon and translated title, and drives an
 * observations grid through a GridManager that the owning view creates and assigns. Calls must
 * follow a set order: assign GrdMgr first, then call initGridObservaciones to build the columns
 * and start the grid, then call loadGridObservaciones or reset to bind a worker's observations.
 * That load also stores the worker, and setValoresPorDefecto later uses it to fill in new rows.
 * dataOk and dataChanged report the grid's error and modification state to the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core;
using Utility;
using Zalvovex.BrickControl.Presentation;
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class TrabajadorObservacionesViewModel : ViewModelBase
    {
        #region Propiedades
        private Uri imageUri;
        /// <summary>
        /// Imagen de la pestaña
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                return imageUri;
            }
            set
            {
                imageUri = value;
                // Raising the notification after the assignment lets anything bound to the tab
                // icon pick up the new image.
                OnPropertyChanged("ImageUri");
            }
        }
        private string header;
        /// <summary>
        /// Nombre de la pestaña
        /// </summary>
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        #region Constantes para Grid Observaciones

        /// <summary>
        /// Each constant serves as both the grid column key and the translation key for that
        /// column's caption.
        /// </summary>
        private const string OBSERVACION_TEXTO = "Texto";
        private const string OBSERVACION_FECHA = "Fecha";
        #endregion Constantes para Grid Observaciones

        /// <summary>
        /// This stays null until the view assigns it. Only dataOk checks for null; the init, load,
        /// clear-selector and dataChanged paths dereference it directly.
        /// </summary>
        Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManager;
        /// <summary>
        /// Gridmanager del grid observaciones
        /// </summary>
         public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            get
            { return gridManager; }

            set { gridManager = value; }
        }
        #endregion Propiedades

        /// <summary>
        /// Each load overwrites this, even with null; setValoresPorDefecto does nothing while it is
        /// null.
        /// </summary>
        TrabajadorBCtl trabajadorBCtl = null;
        /// <summary>
        /// Constructora de la clase que hereda de ViewModelBase
        /// </summary>
        public TrabajadorObservacionesViewModel()
        {
            // The relative component URI loads the icon from the SolnoRen assembly's resources.
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            Header = Translator.Translate("OBSERVACIONES");
        }

        #region Metodos para el Grid de Observaciones
        /// <summary>
        /// Primera configuración del grid de Observaciones
        /// </summary>
        public void initGridObservaciones()
        {
            // Limpiamos las columnas del grid y le añadimos las que nos interesan.
            // Limpiamos las columnas del grid y le añadimos las que nos interesan.
            GrdMgr.ClearColumns();

            // Configuración de opciones del gridmanager
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;

            // Columnas
            GrdMgr.addColumn(OBSERVACION_TEXTO, string.Empty, string.Empty, Translator.Translate(OBSERVACION_TEXTO), false, false, 1000, 350 );
            GrdMgr.addDateColumn(OBSERVACION_FECHA, string.Empty, string.Empty, Translator.Translate(OBSERVACION_FECHA), false, false, 150);

            // Empezamos
            GrdMgr.Start();
        }

        /// <summary>
        /// Carga los datos en el grid
        /// </summary>
        /// <param name="trabajadorBCtl"></param>
        public void loadGridObservaciones(TrabajadorBCtl trabajadorBCtl)
        {
            // Any failure during binding is shown in an error message box instead of being thrown,
            // so the caller carries on.
            try
            {
                // The worker is stored before the null checks so that new-row defaults always
                // refer to the most recently loaded worker.
                this.trabajadorBCtl = trabajadorBCtl;

                if (this.trabajadorBCtl != null && this.trabajadorBCtl.Observaciones != null)
                {
                    GrdMgr.SetSource(typeof(ObservacionTrabajador), this.trabajadorBCtl.Observaciones);
                }
                else
                {
                    // Binding an empty typed container instead of skipping the call clears any
                    // rows left from a previously loaded worker.
                    GrdMgr.SetSource(typeof(ObservacionTrabajador), new BusinessContainer<ObservacionTrabajador>());

                }
                // Refresh runs on both branches so the grid redraws whichever source was just set.
                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                var ms = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);

                ms.Show();
            }
        }
        #endregion Metodos para el Grid de Observaciones


        /// <summary>
        /// Se establecen los valores por defecto cuando se añade una nueva fila
        /// </summary>
        /// <param name="cellData"></param>
        public void setValoresPorDefecto(object cellData)
        {
            //establecemos el trabajador por defecto (el seleccionado)
            ObservacionTrabajador observacionTrabajador = cellData as ObservacionTrabajador;
            // Rows that are not ObservacionTrabajador, or rows added before any worker is loaded,
            // are left without defaults.
            if (observacionTrabajador != null && trabajadorBCtl != null)
            {
                observacionTrabajador.CodTrabajador = trabajadorBCtl.Orden;
                // The observation number comes from the loaded worker, which keeps the key unique
                // within that worker's list.
                observacionTrabajador.NroObservacion = trabajadorBCtl.getNextObservacionCod();
                // Marking the row New distinguishes it from observations loaded from the worker.
                observacionTrabajador.PersistenceState = PersistenceStateEnum.New;
            }
        }

        public void observacionesClearRowSelector()
        {
            GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Reset simply rebinds the grid to the given worker, which may be null to clear it.
        /// </summary>
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            loadGridObservaciones(objTrabajadorBCtl);
        }
        public bool dataOk()
        {
            bool dataOK = true;
            // If no grid manager has been assigned, the data counts as valid.
            if (GrdMgr != null)
            {
                dataOK = !GrdMgr.HasDataError;
            }
            return dataOK;
        }
        public bool dataChanged()
        {
            // Unlike dataOk, this has no null check, so it throws if GrdMgr was never assigned.
            return GrdMgr.HasDataChanged;
        }
    }
}
