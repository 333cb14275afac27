/*
 * Builds the choice lists for a document-template edit form: a fixed, translated list of template
 * types and a list of active languages read from the BrickControl service. loadInfo fills the type
 * list at once. CargarComboIdiomas starts an asynchronous read, and its callback then fills the
 * language list and picks default selections for both combos. Picking an entry in either combo
 * copies its key into the plain string fields behind Tipo and Idioma, and a type pick also copies
 * its text into TipoDescripcion. loadInfo has to run before the language callback, because the
 * callback selects the first type entry.
 */
#region Usings

using System;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.Comunes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas
{
    /// <summary>
    /// ViewModel de PlantillasDeDocumentos
    /// </summary>
    public class PlantillasDeDocumentosEditViewModel: ViewModelBase
    {
        public enum SubPantallas { Propias, Personalizadas };
        private string _tipo = string.Empty;
        private string _tipoDescripcion = string.Empty;
        private string _idioma = string.Empty;
        private string _searchText = string.Empty;
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboTipos;
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboIdiomas;
        private KeyValuePair<string, string> _selectionComboTipos;
        private KeyValuePair<string, string> _selectionComboIdiomas;

        public ObservableCollection<KeyValuePair<string, string>> ItemsComboTipos { get { return _itemsComboTipos; } }
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboIdiomas { get { return _itemsComboIdiomas; } }
        /// <summary>
        /// Copies the pair into _tipo and _tipoDescripcion; for example picking ("MP", translated
        /// "Avance de proyecto") makes Tipo "MP". Only SelectionComboTipos raises a change event,
        /// so bindings on Tipo or TipoDescripcion are not told.
        /// </summary>
        public KeyValuePair<string, string> SelectionComboTipos { get { return _selectionComboTipos; } set {  _selectionComboTipos = value; _tipo = _selectionComboTipos.Key.ToString(); _tipoDescripcion = _selectionComboTipos.Value.ToString(); OnPropertyChanged("SelectionComboTipos");}}
        /// <summary>
        /// Only the key is kept, as Idioma; the language description stays in the pair.
        /// </summary>
        public KeyValuePair<string, string> SelectionComboIdiomas { get { return _selectionComboIdiomas; } set { _selectionComboIdiomas = value; _idioma = _selectionComboIdiomas.Key.ToString(); OnPropertyChanged("SelectionComboIdiomas"); } }



        /// <summary>
        /// Tipo, TipoDescripcion and Idioma write their fields only, without changing the combo
        /// selections or raising events.
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }
        public string TipoDescripcion
        {
            get { return _tipoDescripcion; }
            set { _tipoDescripcion = value; }
        }
        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; }
        }
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
            }
        }
        
        /// <summary>
        /// Constructor del ViewModel
        /// </summary>
        public PlantillasDeDocumentosEditViewModel(): base()
        {
        }

        public void loadInfo()
        {
            //###################################### Combo Tipo de Documento ###################################

            _itemsComboTipos = getItemsTiposPlantillas();
            // ItemsComboTipos has no setter, so views bound to it see the new collection only
            // through this event.
            OnPropertyChanged("ItemsComboTipos");
        }



        #region Obtener ObservableCollections

        /// <summary>
        /// Obtiene los tipos de plantillas
        /// </summary> 
        private ObservableCollection<KeyValuePair<string, string>>  getItemsTiposPlantillas()
        {
            // Keys are the type codes later read through Tipo; values are display text translated
            // into the current UI language. The order is fixed, and the first entry, "PO", becomes
            // the default selection in readIdiomasCallback.
            ObservableCollection<KeyValuePair<string, string>> respuesta = new ObservableCollection<KeyValuePair<string, string>>();
            respuesta.Add(new KeyValuePair<string, string>("PO", Utility.Translator.Translate("Presupuesto")));
            respuesta.Add(new KeyValuePair<string, string>("MP", Utility.Translator.Translate("Avance de proyecto")));
            respuesta.Add(new KeyValuePair<string, string>("MC", Utility.Translator.Translate("Certificación de Proyecto")));
            respuesta.Add(new KeyValuePair<string, string>("Certificacion", Utility.Translator.Translate("Factura de Certificación de Proyecto")));
            respuesta.Add(new KeyValuePair<string, string>("Manuales", Utility.Translator.Translate("Factura de Venta")));
            respuesta.Add(new KeyValuePair<string, string>("PCompra", Utility.Translator.Translate("Pedido de Compra")));
            respuesta.Add(new KeyValuePair<string, string>("Compra", Utility.Translator.Translate("Compras")));
            
            return respuesta;
        }
   
        public void CargarComboIdiomas()
        {
            // Returns before the languages arrive; readIdiomasCallback handles the result.
            BrickControlService.Begin("LeerIdiomasActivos", readIdiomasCallback);
        }

        /// <summary>
        /// Callback de leer idiomas
        /// </summary>
        private void readIdiomasCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // All handling goes through UiThread, so the bound collections and selections change
            // on the UI thread.
            UiThread.BeginInvoke(
                delegate
                {
                    // The service reports failure by handing back an Exception as ReturnValue
                    // rather than by throwing here.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        
                        BusinessContainer<IdiomaGen> idiomas = clientEventArgs.LoadResult<BusinessContainer<IdiomaGen>>();

                        // A new collection is filled and then swapped in, so one change event
                        // covers the whole list.
                        ObservableCollection<KeyValuePair<string, string>> aux = new ObservableCollection<KeyValuePair<string, string>>();
                        foreach (IdiomaGen i in idiomas)
                        {
                            aux.Add(new KeyValuePair<string, string>(i.Idioma, i.Descripcion));
                        }

                        _itemsComboIdiomas = aux;
                        OnPropertyChanged("ItemsComboIdiomas");

                        // Needs ItemsComboTipos filled by loadInfo; the default type is its first
                        // entry.
                        SelectionComboTipos = ItemsComboTipos[0];

                        // Searches by key for the current user's language; if none matches,
                        // SelectionComboIdiomas keeps its default value and Idioma keeps its
                        // earlier value.
                        for (int i = 0; i < _itemsComboIdiomas.Count; i++)
                        {
                            if (_itemsComboIdiomas[i].Key == UserInfo.Idioma.Idioma)
                            {
                                SelectionComboIdiomas = ItemsComboIdiomas[i];
                                break;
                            }
                        }
                    }
                    else
                    {
                        Exception fe = (Exception)clientEventArgs.ReturnValue;
                        // On failure both lists stay as they were and the error goes to
                        // InformException.
                        InformException = fe;

                    }
                    // IsBusy is cleared on the success path and on the failure path alike.
                    this.IsBusy = false;
                });
        }

        #endregion


    }

}
