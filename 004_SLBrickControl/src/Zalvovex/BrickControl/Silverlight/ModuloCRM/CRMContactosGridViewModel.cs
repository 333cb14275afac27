/*
 * Drives the paged contacts grid. It sets up the GridManager's columns and paging, then loads one
 * page at a time from the service, filtered by the search text, the tag parameters and the
 * active/inactive combo. _container is the shared state: each page load replaces it whole,
 * ActualizarListado patches it in place, and every change is handed back to the grid with
 * SetSource followed by Refresh. GrdMgr must be assigned and initGrid called before loadContactos,
 * because paging reads the grid's BeginCount and EndCount. CargarContacto and CargarCuenta read
 * the full contact or its account for the selected row and pass it to a handler, while loadTags
 * fills the AND and OR tag lists as selected by LoadTags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMContactosGridViewModel : ViewModelBase
    {
        public CRMContactosGridViewModel()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;


            // items combo
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            // Active is added first, so the selection of index 0 below makes active contacts the
            // default filter.
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));

            //item seleccionado
            SelectionCombo = ItemsCombo[0];
        }

        #region Vars

        /// <summary>
        /// Set by the owner before use, since every grid operation here goes through it.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return gridManager;}
            set { gridManager = value; }
        }

        public Zalvovex.Renrerix.Core.BusinessObject SelectedObject
        {
            get { return GrdMgr.GetSelectedObject(); }
        }

        /// <summary>
        /// Returns null when no row is selected.
        /// </summary>
        public CrmContacto CRMContactoBCtlSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                {
                    return (CrmContacto)GrdMgr.GetSelectedObject();
                }
                else
                    return null;
            }
        }

        private GridManager gridManager;
        /// <summary>
        /// Entity key sent with the tag request.
        /// </summary>
        private const string ENTIDAD = "CRMCONTACT";
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Chooses which tag lists loadTags rebuilds: 0 rebuilds both, 1 only AND, 2 only OR, and
        /// any other value neither.
        /// </summary>
        private int _loadTags;
        private string _textBoxSearchText;
        /// <summary>
        /// Combo keys. loadContactos sends active = true only when the selected key is "A".
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;
        /// <summary>
        /// Holds the current page of contacts, which is the source the grid is bound to.
        /// </summary>
        public BusinessContainer<CrmContacto> _container = new BusinessContainer<CrmContacto>();
        private System.EventHandler ehCargarContacto;
        public System.EventHandler ehCargarCuenta;
        #endregion

        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value; 
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        #region Propiedades para titles del gridview

        /// <summary>
        /// Column keys are CrmContacto property names that the grid binds to, and the first two are
        /// public.
        /// </summary>
        public const string COL_NOMBRES = "NombreCompuesto";
        public const string COL_CUENTA= "NombreCuentaUnica";
        private const string COL_CARGO = "Cargo";
        private const string COL_TELEFONO = "Telefono";
        private const string COL_MOVIL = "TelMovil";
        private const string COL_MAIL = "Mail";
        private const string COL_PAIS = "Pais_CodigoPais";
        private const string COL_PROVINCIA = "Provincia_CodigoProvincia";
        private const string COL_POBLACION = "Poblacion_CodigoPostal";

        #endregion

        #region Combo
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }
        #endregion


        #region Tags lists
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        /// <summary>
        /// Passed unchanged as the tag filter of the pagination request.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        public List<string> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        public int LoadTags
        {
            get { return _loadTags; }
            set 
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }

        #endregion

        /// <summary>
        /// Clears the columns first, so calling this again does not duplicate them.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // The page size comes from the current user's setting.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // Name, account and e-mail are hyperlink columns; the e-mail column passes its own
            // field name where the other two pass "Entidad".
            GrdMgr.addHyperLinkColumn(COL_NOMBRES, string.Empty, string.Empty, Translator.Translate("Contacto"), "Entidad", false, true, 110, 300, true);
            GrdMgr.addHyperLinkColumn(COL_CUENTA, string.Empty, string.Empty, Translator.Translate("Cuenta"), "Entidad", false, true, 50, 230,true);
            GrdMgr.addColumn(COL_CARGO, string.Empty, string.Empty, Translator.Translate(COL_CARGO), false, true, 50, 230);
            GrdMgr.addColumn(COL_TELEFONO, string.Empty, string.Empty, Translator.Translate("Tel. Fijo"), false, true, 50, 150);
            GrdMgr.addColumn(COL_MOVIL, string.Empty, string.Empty, Translator.Translate("Tel. Móvil"), false, true, 50, 150);
            GrdMgr.addHyperLinkColumn(COL_MAIL, string.Empty, string.Empty, Translator.Translate("E-Mail"), COL_MAIL, false, true, 100, 300,true);
            GrdMgr.addColumn(COL_POBLACION, string.Empty, string.Empty, Translator.Translate("Población"), false, true, 50, 150);
            GrdMgr.addColumn(COL_PROVINCIA, string.Empty, string.Empty, Translator.Translate("Estado/Provincia"), false, true, 50, 150);
            GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, 50, 200);
            
            // Pagination starts before Start, and the grid is bound to the empty container so the
            // columns show before the first load.
            GrdMgr.BeginPagination();

            GrdMgr.Start();
            GrdMgr.SetSource(typeof(CrmContacto), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        public void loadContactos(bool reset)
        {
            try
            {
                IsBusy = true;

                var activo = SelectionCombo.Key.Equals(ESTADO_ACTIVO);

                // A reset restarts pagination before BeginCount and EndCount are read for the
                // request, so a new search asks for the first page range.
                if (reset)
                {
                    GrdMgr.BeginPagination();
                }

                // Sends the search text, tags, active flag and the grid's current record range.
                BrickControlService.Begin("ReadCrmContactoPagination", readCrmContactoPaginationCallback, null, 
                    TextBoxSearchText, ListaParametrosTags, activo, GrdMgr.BeginCount, GrdMgr.EndCount);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Contactos");
            }
        }

        void readCrmContactoPaginationCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
              {
                  // IsBusy is cleared before the result is checked, so it drops even on failure.
                  IsBusy = false;

                  try
                  {
                      if (!(clientEventArgs.ReturnValue is Exception))
                      {
                          var Result =
                              clientEventArgs.LoadResult<BusinessReadResult<CrmContacto>>();

                          if (Result.IsSuccess)
                          {
                              // The page replaces the whole container, and TotalCount tells the
                              // pager how many records exist across all pages.
                              _container = Result.Objects;

                              GrdMgr.TotalCount = Result.Total;

                              GrdMgr.SetSource(typeof(CrmContacto), _container);
                              GrdMgr.Refresh();
                          }
                          else
                          {
                              MsgException = Result.getMessageErrors();
                          }
                      }
                      else
                      {
                          throw clientEventArgs.ReturnValue as Exception;
                      }
                  }
                  catch (Exception ex)
                  {
                      InformException = ex;
                  }
              });
        }

        public void CargarContacto(System.EventHandler ehCargarContacto)
        {
            try
            {
                // Nothing is requested and the handler is not stored unless the selected row is a
                // CrmContacto.
                if (GrdMgr.GetSelectedObject() as CrmContacto != null)
                {
                    this.ehCargarContacto = ehCargarContacto;

                    BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", readCrmContactoCallback, null, ((CrmContacto)GrdMgr.GetSelectedObject()).Codigo);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Contacto");
            }
        }

        void readCrmContactoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var Result = clientEventArgs.LoadResult<CrmContacto>();

                        if (ehCargarContacto != null)
                        {
                            // Passes a fresh EventArgs, not the service arguments, unlike the edit
                            // view model's refresh.
                            ehCargarContacto(Result, new EventArgs());
                        }

                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar Contacto");
                }
            });
        }

        public void loadTags()
        {
            try
            {
                // Reads the tag type for the contact entity.
                BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        void readTagTipoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
               {
                   try
                   {
                       if (!(clientEventArgs.ReturnValue is Exception))
                       {
                           TagTipo Result = clientEventArgs.LoadResult<TagTipo>();

                           // A null result or one with no values leaves both lists as they were.
                           if (Result != null && Result.Valores.Count > 0)
                           {
                               // New collections are built, filled and then assigned through the
                               // properties so PropertyChanged fires. For example, with LoadTags =
                               // 2 only the OR list is rebuilt and the AND list keeps its items.
                               if (_loadTags == 0 || _loadTags == 1)
                               {
                                   _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                               }

                               if (_loadTags == 0 || _loadTags == 2)
                               {
                                   _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                               }

                               foreach (TagTipoValor f in Result.Valores)
                               {
                                   if (_loadTags == 0 || _loadTags == 1)
                                   {
                                       _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(f.IdTagValor, f.Nombre));
                                   }

                                   if (_loadTags == 0 || _loadTags == 2)
                                   {
                                       _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(f.IdTagValor, f.Nombre));
                                   }
                               }

                               if (_loadTags == 0 || _loadTags == 1)
                               {
                                   ItemsTagsValoresAND = _itemsTagsValoresAND;
                               }

                               if (_loadTags == 0 || _loadTags == 2)
                               {
                                   ItemsTagsValoresOR = _itemsTagsValoresOR;
                               }
                           }
                       }
                       else
                       {
                           throw clientEventArgs.ReturnValue as Exception;
                       }
                   }
                   catch (Exception ex)
                   {
                       InformException = ex;
                   }
               });
        }

        public void EliminarContacto()
        {
            try
            {
                // Deletion is left to the grid manager, which this view model configures with
                // AllowDelete and Autosave.
                GrdMgr.Delete();
            }
            catch (Exception)
            {
                IsBusy = false;

                MsgException = Translator.Translate("Error al eliminar Contacto");
            }
        }

        /// <summary>
        /// Matches contacts by CrmContacto.Equals. For "Grabado" it updates the existing row or
        /// appends a new one, and for "Eliminado" it removes the row.
        /// </summary>
        public void ActualizarListado(CrmContacto objCrmContacto, string accion)
        {
            if (accion == "Grabado")
            {
                bool updateado = false;
                // Actualizamos el objeto que ya existe
                foreach (CrmContacto crmContacto in _container)
                {
                    if (crmContacto.Equals(objCrmContacto))
                    {
                        //Actualizo los campos que no me sirven del objeto recuperado del servidor con
                        //los campos propios de mi objeto, ya que de lo contrario se mostrarian los que me
                        //rellenan los Managers -> ej: Pais al saver un registro sin pais, saldria el pais por defecto
                        crmContacto.Poblacion_CodigoPostal = objCrmContacto.Poblacion_CodigoPostal;
                        crmContacto.Provincia_CodigoProvincia = objCrmContacto.Provincia_CodigoProvincia;
                        crmContacto.Pais_CodigoPais = objCrmContacto.Pais_CodigoPais;
                        crmContacto.NombreCompuesto = objCrmContacto.NombreCompuesto;
                        crmContacto.NombreCuentaUnica = objCrmContacto.NombreCuentaUnica;
                        crmContacto.Copy(objCrmContacto);

                        // Comunicamos los cambios a la grid
                        crmContacto.notifyChanges();
                        updateado = true;
                        // Only the first match is updated.
                        break;
                    }
                }

                //si no se ha actualizado entonces se añade
                if (!updateado)
                {
                    // A saved contact not on the current page, such as a newly created one, is
                    // appended to it.
                    _container.Add(objCrmContacto);
                }
            }

            if (accion == "Eliminado")
            {
                foreach (CrmContacto crmContacto in _container)
                {
                    if (crmContacto.Equals(objCrmContacto))
                    {
                        // The loop breaks straight after Remove because changing the collection
                        // would invalidate the enumerator.
                        _container.Remove(crmContacto);
                        break;
                    }
                }
            }

            // The grid is rebound and refreshed for every value of accion, including values that
            // changed nothing.
            GrdMgr.SetSource(typeof(CrmContacto), _container);
            GrdMgr.Refresh();
        }

        public void CargarCuenta()
        {
            try
            {
                IsBusy = true;
                // Reads the selected contact's active account. With no row selected the cast
                // result is null, and the catch shows "Error al leer Cuenta".
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, ((CrmContacto)GrdMgr.GetSelectedObject()).IdCuentaActiva);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al leer Cuenta");
            }
        }

        void readCrmCuentaCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var Result =
                            clientEventArgs.LoadResult<CrmCuentas>();

                        // The account that was read goes to ehCargarCuenta, which the owner sets
                        // directly.
                        if (ehCargarCuenta != null)
                            ehCargarCuenta(Result, clientEventArgs);

                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al leer Cuenta");
                }
            });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
