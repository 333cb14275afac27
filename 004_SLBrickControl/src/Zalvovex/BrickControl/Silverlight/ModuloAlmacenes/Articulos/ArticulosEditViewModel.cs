/*
 * Loads, saves and deletes one warehouse article through asynchronous BrickControlService calls.
 * Each call finishes in a callback that posts its work to the UI thread through
 * UiThread.BeginInvoke. Saving is a chain: a duplicate check, then a create, an update, or a stock
 * check first when a stockable article becomes non-stockable, and finally a re-read of the stored
 * article. IsBusy is set when a chain starts and cleared where it ends or fails, and results reach
 * the screen through the events at the end. almArticulo carries the article being saved between
 * callbacks, while AlmArticuloInicial holds the last copy read.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Almacenes;
    using Zalvovex.Renrerix.Utils;
    using Zalvovex.WCFClientCommons;
    using System;
    using System.Linq;
    using System.ServiceModel;

    public class ArticulosEditViewModel : ViewModelBase
    {
        #region Propiedades

        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }
        /// <summary>
        /// Stays true until a save and its re-read succeed. It decides between WriteAlmArticulo and
        /// UpdateAlmArticulo.
        /// </summary>
        public bool IsNuevoArticulo { get; set; }
        /// <summary>
        /// Id sent to ReadAlmArticuloWithImage. It is replaced by the primary key returned from a
        /// successful write or update.
        /// </summary>
        public long IdArticulo { get; set; }
        /// <summary>
        /// Server copy as last read or re-read. It is used to spot a change away from stockable and
        /// to know which article to delete.
        /// </summary>
        public AlmArticulo AlmArticuloInicial { get; set; }

        #endregion

        #region Variables locales

        /// <summary>
        /// Placeholder built by wrapping the translated word in angle brackets, such as
        /// "&lt;Descripción&gt;".
        /// </summary>
        public string DESCRIPCION_VACIA = "<" + Utility.Translator.Translate("Descripción") + ">";

        private string descripcion;
        private AlmArticulo almArticulo;

        #endregion

        #region Constructores

        public ArticulosEditViewModel()
        {
            this.descripcion = DESCRIPCION_VACIA;
            almArticulo = null;
            this.IsNuevoArticulo = true;
            this.IdArticulo = 0;
            this.AlmArticuloInicial = null;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Requests the article with id IdArticulo, and the result arrives in
        /// readAlmArticuloCallback. IsBusy stays true until that callback runs; only a failure to
        /// start the call clears it here.
        /// </summary>
        public void loadArticulo()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadAlmArticuloWithImage", readAlmArticuloCallback, null, new object[] { IdArticulo });
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                base.InformException = ex;
            }
        }

        void readAlmArticuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
           // The work is posted to the UI thread, so property changes and event handlers run
           // there.
           this.UiThread.BeginInvoke(() =>
               {
                   try
                   {
                       this.IsBusy = false;
                       if (!(clientEventArgs.ReturnValue is Exception))
                       {
                           BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();
                           // A successful read with at least one object uses the first one. A
                           // failed or empty read shows the service's error messages instead.
                           if (result.IsSuccess && result.Count > 0)
                           {
                               this.AlmArticuloInicial = result.Objects.ElementAt(0);
                               // The read is reported only through ReadedAlmArticulo. With no
                               // subscriber or a null first object, the exception thrown here ends
                               // in InformException, like a service failure.
                               if (ReadedAlmArticulo != null && this.AlmArticuloInicial != null)
                               {
                                   ReadedAlmArticulo(this.AlmArticuloInicial, null);
                               }
                               else
                               {
                                   throw new Exception(Utility.Translator.Translate("Error al leer el articulo."));
                               }
                           }
                           else
                           {
                               this.IsBusy = false;
                               this.MsgException = result.getMessageErrors();
                           }
                       }
                       else
                       {
                           // A service-side exception is rethrown so the catch below reports it
                           // the same way.
                           throw clientEventArgs.ReturnValue as Exception;
                       }
                   }
                   catch (Exception ex)
                   {
                       this.IsBusy = false;
                       base.InformException = ex;
                   }
               });
        }
        
        /// <summary>
        /// Starts the save chain for the given article, which is kept in almArticulo for the later
        /// callbacks. The existence check is sent both the article's id and its code.
        /// </summary>
        public void guardarAlmArticulo(AlmArticulo articulo)
        {
            try
            {
                this.IsBusy = true;
                almArticulo = articulo;
                BrickControlService.Begin("ExistsAlmArticulo", existsArticuloCallback, null,
                    new object[] { almArticulo.IdArticulo, almArticulo.Codigo });
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                base.InformException = ex;
            }
        }

        void existsArticuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // true means the code is already in use: the chain stops, IsBusy is
                        // cleared and ExistsArticulo receives this call's event args.
                        bool existsArtic = clientEventArgs.LoadResult<bool>();
                        if (existsArtic)
                        {
                            this.IsBusy = false;
                            ExistsArticulo(null, clientEventArgs);
                        }
                        else
                        {
                            // The code is free: a new article is written, and an existing one is
                            // updated, with a stock check first when it stops being stockable.
                            if (IsNuevoArticulo)
                            {
                                BrickControlService.Begin("WriteAlmArticulo", confirmAlmArticuloCallback, null, new object[] { almArticulo });
                            }
                            else if (AlmArticuloInicial.Stockeable && (!almArticulo.Stockeable))
                            {
                                // Reached only when the last read copy was stockable and the
                                // edited one is not. AlmArticuloInicial must therefore be set for
                                // an existing article.
                                BrickControlService.Begin("ExistsInventarioArticuloConStock", existsInventarioArticuloConStockCallback, null, new object[] { almArticulo.IdArticulo });
                            }
                            else
                            {
                                BrickControlService.Begin("UpdateAlmArticulo", confirmAlmArticuloCallback, null, new object[] { almArticulo });
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception)
                {
                    // Any failure in this step, including a service fault, ends in the same
                    // translated save-error message, with no exception details.
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al grabar artículo");
                }
            });
        }

        void existsInventarioArticuloConStockCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        bool tieneInventarios = clientEventArgs.LoadResult<bool>();
                        // Without stocked inventory the update goes ahead. Otherwise the chain
                        // stops and ExistsInventarioArticuloConStock is raised with no data.
                        if (!tieneInventarios)
                        {
                            BrickControlService.Begin("UpdateAlmArticulo", confirmAlmArticuloCallback, null, new object[] { almArticulo });
                        }
                        else
                        {
                            this.IsBusy = false;
                            if (ExistsInventarioArticuloConStock != null)
                            {
                                ExistsInventarioArticuloConStock(null, null);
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
                    this.IsBusy = false;
                    base.InformException = ex;
                }
            });
        }

        void confirmAlmArticuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessResult r = clientEventArgs.LoadResult<BusinessResult>();
                            if (r.IsSuccess)
                            {
                                // The first primary key value becomes IdArticulo, so after a
                                // create the new id is used for the re-read. IsBusy stays true
                                // through it.
                                this.IdArticulo = Convert.ToInt64(r.PrimaryKey[0].Value);
                                BrickControlService.Begin("ReadAlmArticuloWithImage", reloadAlmArticuloCallback, null, new object[] { this.IdArticulo });
                            }
                            else
                            {
                                this.IsBusy = false;
                                this.MsgException = r.getMessageErrors();
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as Exception;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.IsBusy = false;
                        base.InformException = ex;
                    }
                });
        }

        void reloadAlmArticuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                {
                    try
                    {
                        this.IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();
                            if (result.IsSuccess && result.Count > 0)
                            {
                                // Only after this re-read does the view model count as editing an
                                // existing article, so a later save goes to UpdateAlmArticulo.
                                this.IsNuevoArticulo = false;
                                this.AlmArticuloInicial = result.Objects.ElementAt(0);
                                if (SavedAlmArticulo != null)
                                {
                                    SavedAlmArticulo(this.AlmArticuloInicial, null);
                                }
                            }
                            else
                            {
                                this.IsBusy = false;
                                this.MsgException = result.getMessageErrors();
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as Exception;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.IsBusy = false;
                        base.InformException = ex;
                    }
                });
        }

        public void borrarArticuloActual()
        {
            try
            {
                // Deletes only a loaded article with a positive id, and only while no other call
                // is running. Otherwise the method does nothing.
                if (this.AlmArticuloInicial != null && this.AlmArticuloInicial.IdArticulo > 0
                    && !base.IsBusy)
                {
                    this.IsBusy = true;
                    this.AlmArticuloInicial.ImagenPorDefecto = null; //Le anulo el array de bytes para no transmitirlo
                    BrickControlService.Begin("DeleteAlmArticulo", deleteAlmArticuloCallback, null, new object[] { this.AlmArticuloInicial.IdArticulo });
                }
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                base.InformException = ex;
            }
        }

        void deleteAlmArticuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                        // On success DeletedAlmArticulo receives the deleted article as sender,
                        // and AlmArticuloInicial is left unchanged.
                        if (result.IsSuccess)
                        {
                            if (DeletedAlmArticulo != null)
                            {
                                DeletedAlmArticulo(this.AlmArticuloInicial, null);
                            }
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    base.InformException = ex;
                }
            });
        }
        #endregion

        #region Eventos

        /// <summary>
        /// Save, read and delete pass the article as sender. The stock event passes nothing, and
        /// the duplicate event passes the service event args.
        /// </summary>
        public event EventHandler<EventArgs> SavedAlmArticulo;
        public event EventHandler<EventArgs> ReadedAlmArticulo;
        public event EventHandler<EventArgs> DeletedAlmArticulo;
        public event EventHandler<EventArgs> ExistsInventarioArticuloConStock;
        public event EventHandler<EventArgs> ExistsArticulo;
        #endregion
    }
}
