using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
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
    public class TrabajadorTelefonosViewModel : ViewModelBase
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

        #region Constantes para Grid Telefonos

        private const string TELEFONO_TIPO = "Tipo";
        private const string TELEFONO_NUMERO = "NroTelefono";
        #endregion Constantes para Grid Telefonos

        Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManager;
        /// <summary>
        /// Gridmanager del grid Telefonos
        /// </summary>
        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            get
            { return gridManager; }

            set { gridManager = value; }
        }
        #endregion Propiedades

        ObservableCollection<KeyValuePair<object, object>> tiposTelefonos = new ObservableCollection<KeyValuePair<object, object>>();
        TrabajadorBCtl trabajadorBCtl = null;
        /// <summary>
        /// Constructora de la clase que hereda de ViewModelBase
        /// </summary>
        public TrabajadorTelefonosViewModel()
        {
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            Header = Translator.Translate("TELEFONOS");

            tiposTelefonos.Add(new KeyValuePair<object, object>(1, Translator.Translate("Domicilio")));
            tiposTelefonos.Add(new KeyValuePair<object, object>(2, Translator.Translate("Laboral")));
            tiposTelefonos.Add(new KeyValuePair<object, object>(3, Translator.Translate("Móvil 1")));
            tiposTelefonos.Add(new KeyValuePair<object, object>(4, Translator.Translate("Móvil 2")));
            tiposTelefonos.Add(new KeyValuePair<object, object>(5, Translator.Translate("Móvil 3")));
            tiposTelefonos.Add(new KeyValuePair<object, object>(6, Translator.Translate("Fax")));
            tiposTelefonos.Add(new KeyValuePair<object, object>(7, Translator.Translate("Otros")));
        }


        /// <summary>
        /// Primera configuración del grid de Telefonos
        /// </summary>
        public void initGridTelefonos()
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
            GrdMgr.AllowDelete = true;
 
            // Columnas
            GrdMgr.addComboBoxColumn(TELEFONO_TIPO, string.Empty, string.Empty, Translator.Translate(TELEFONO_TIPO), tiposTelefonos,120, TextAlignment.Left);
            GrdMgr.addColumn(TELEFONO_NUMERO, string.Empty, string.Empty, Translator.Translate("Teléfono"), false, false, 50, 120);

            // Empezamos
            GrdMgr.Start();
        }

        /// <summary>
        /// Carga los datos en el grid
        /// </summary>
        /// <param name="trabajadorBCtl"></param>
        public void loadGridTelefonos(TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                this.trabajadorBCtl = trabajadorBCtl;

                if (this.trabajadorBCtl != null && this.trabajadorBCtl.Telefonos != null)
                {
                    GrdMgr.SetSource(typeof(TelefonoTrabajador), this.trabajadorBCtl.Telefonos);
                }
                else
                {
                    GrdMgr.SetSource(typeof(TelefonoTrabajador), new BusinessContainer<TelefonoTrabajador>());

                }
                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                var ms = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);

                ms.Show();
            }
        }


        /// <summary>
        /// Se establecen los valores por defecto cuando se añade una nueva fila
        /// </summary>
        /// <param name="cellData"></param>
        public void setValoresPorDefecto(object cellData)
        {
            //establecemos el trabajador por defecto (el seleccionado)
            TelefonoTrabajador telefono = cellData as TelefonoTrabajador;
            if (telefono != null && trabajadorBCtl != null)
            {
                telefono.CodTrabajador = trabajadorBCtl.Orden;
                telefono.PersistenceState = PersistenceStateEnum.New;
            }
        }
        public void telefonosClearRowSelector()
        {
            GrdMgr.clearAllRowSelectors();
        }

        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            loadGridTelefonos(objTrabajadorBCtl);
        }
        public bool dataChanged()
        {
            return GrdMgr.HasDataChanged;
        }
        /// <summary>
        /// Validación de el contenido del grid
        /// </summary>
        /// <returns></returns>
        public bool dataOk()
        {
            Dictionary<int, TelefonoTrabajador> listadoTelefonos = new Dictionary<int, TelefonoTrabajador>();

            bool dataOK = true;
            if (GrdMgr != null)
            {
                dataOK = !GrdMgr.HasDataError;
                // Se comprueba que no vuelva a añadirse el mismo teléfono y tipo con otro código.
                listadoTelefonos.Clear();
                // hay que poner todos los teléfonos en un diccionario para localizar duplicados
                foreach (BusinessObject obj in (System.Collections.IEnumerable)GrdMgr.DataSource)
                {
                    TelefonoTrabajador telefono = (TelefonoTrabajador)obj;

                    telefono.CleanExternalErrors();

                    try
                    {
                        // comprobaremos que no haya registros duplicados:
                        // (omitiremos los registros eliminados)
                        if (!(telefono.PersistenceState == PersistenceStateEnum.MarkedForDeletion)
                            & !(telefono.PersistenceState == PersistenceStateEnum.Deleted))
                        {
                            listadoTelefonos.Add(telefono.GetHashCode(), telefono);
                        }
                    }
                    catch
                    {
                        telefono.AddExternalError(TELEFONO_TIPO, Translator.Translate("Existen registros iguales"));
                        dataOK = false;
                    }
                }
            }
            return dataOK;
        }
    }

    
}
