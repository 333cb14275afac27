/*
 * Backs the screen where the logged-in user edits their own profile: display name, language, grid
 * page size, report row count, grid auto-loading and password. start() reads the user record and
 * then the active languages through chained asynchronous service calls, each callback run on the
 * UI thread, and only then fills the lists and marks the model loaded. guardar() validates, copies
 * the choices into UserInfo.CurrentUser and either sends the update directly or, when the language
 * changed, first loads the new dictionary and the video data in parallel and sends the update once
 * both finish. OnConfirmDone fires after a successful update.
 */
using System;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils.Config.Encrypters;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.ViewModel;
using System.Collections;
using Utility;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.MiUsuario
{
    public class ModificarUsuarioViewModel:ViewModelBase
    {
        #region definiciones
        /// <summary>
        /// defecto hides the password fields; editPass shows them and makes the password setters
        /// validate and throw on bad input.
        /// </summary>
        public enum state { defecto, editPass};

        private BusinessContainer<UsuarioBCtl> _usuariosContainer;
        /// <summary>
        /// Active languages returned by LeerIdiomasActivos; the picker list is built from it.
        /// </summary>
        private BusinessContainer<Zalvovex.Renrerix.Core.Comunes.IdiomaGen> _idiomaContainer;

        private List<String> _listCantidadGrid;
        private List<String> _listCantidadInf;
        private string _nombre;
        private string _usuario;
        private string _passwAct;
        private string _passwNew;
        private string _passwRepNew;
        bool _cargaGrid;
        /// <summary>
        /// _idiomaNuevo starts as the session language and is replaced in guardar by the selected
        /// code; _idiomaViejo keeps the user's previous language when readIdiomaCallback switches
        /// it.
        /// </summary>
        private string _idiomaNuevo;
        private string _idiomaViejo;
        private bool _isPasswVisible;
        private bool _isEditPasswEnable;
        private bool _isEnabledSave;
        /// <summary>
        /// True only while, in editPass, the new password and its repetition match; guardar uses it
        /// to decide whether to re-encrypt and store the password.
        /// </summary>
        private bool _hayNuevaPassWord;
        private object _selectedIdioma;
        private object _selectedCantidad;
        int _selectedIdiomaIndex;
        int _selectedCantGridRegIndex;
        int _selectedCantInfRegIndex;
        /// <summary>
        /// Set at the end of the language load; until then checkHayCambios ignores setter calls, so
        /// the initial filling does not count as a user change.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Number of parallel tasks still pending after a language change, the dictionary load and
        /// the video data read; whichever brings it to zero sends the user update.
        /// </summary>
        private int semaforo;
        private IEnumerable _idiomasItemSource;
        private IEnumerable _cantidadGridItemSource;
        private IEnumerable _cantidadInfItemSource;
        /// <summary>
        /// Any entry here makes guardar and hasErrors refuse to save.
        /// </summary>
        public ObservableCollection<ValidationError> Errors { get; set; }
        private state State { get; set; }
        public bool HayCambios { get; set; }

        #endregion

        public event EventHandler OnConfirmDone;

        #region propiedades
        public String Nombre
        {
            get
            {
                return this._nombre;
            }
            set
            {
                this._nombre = value;
                OnPropertyChanged("Nombre");
            }
        }
        public String Usuario
        {
            get
            {
                return this._usuario;
            }
            set
            {
                
                this._usuario = value;
                OnPropertyChanged("Usuario");
                
            }
        }

        public string PasswordAct
        {
            get { return _passwAct; }
            set
            {
                // In editPass the typed current password must equal the decrypted stored one; an
                // empty or different value throws with message B101 before the field is assigned,
                // so the previous value is kept.
                if (State == state.editPass)
                {
                    if (String.IsNullOrEmpty(value) || value != PasswordActOriginal )
                    {
                        IsEditPasswEnable = false;
                        throw new ArgumentException(Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B101"));
                    }
                    else if (value == PasswordActOriginal)
                    {
                        IsEditPasswEnable = true;
                    }
                }
                _passwAct = value;
                OnPropertyChanged("PasswordAct");
            }
        }
        public String PasswNew
        {
            get { return _passwNew; }
            set
            {
                // In editPass an empty new password is rejected with B101 before anything changes.
                if (State == state.editPass && string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException(Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B101"));
                }
                // The match flag is recomputed against the repetition already typed, so changing
                // the new password afterwards can turn it on or off; outside editPass the flag is
                // left alone.
                if (State == state.editPass)
                {
                    _hayNuevaPassWord = value == _passwRepNew;
                }
                _passwNew = value;
                OnPropertyChanged("PasswNew");
            }
        }
        public String PasswRepNew
        {
            get { return _passwRepNew; }
            set
            {
                // The flag is cleared first, so any throw below leaves it false. Example: PasswNew
                // "abc" and value "abd" throws B020 and the field keeps its old value; value "abc"
                // sets the flag.
                if (State == state.editPass)
                {
                    _hayNuevaPassWord = false;
                    if (String.IsNullOrEmpty(value))
                    {
                        throw new ArgumentException(Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B101"));
                    }
                    else if (PasswNew == value)
                    {
                        _hayNuevaPassWord = true;
                    }
                    else
                    {
                        throw new ArgumentException(Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B020"));
                    }
                }
                // Marks HayCambios, once loaded, before the new value is stored.
                checkHayCambios();
                _passwRepNew = value;
                OnPropertyChanged("PasswRepNew");
            }
        }

        public string PasswordActOriginal { get; set; }
        public bool IsPasswVisible
        {
            get { return _isPasswVisible; }
            set
            {
                // Hiding the panel clears the three password fields and the match flag. The empty
                // values only pass outside editPass; setNewState assigns State before setting this
                // property, so its clearing runs in defecto.
                if (!value)
                {
                    PasswRepNew = string.Empty;
                    PasswNew = string.Empty;
                    PasswordAct = string.Empty;
                    _hayNuevaPassWord = false;
                }
                _isPasswVisible = value;
                OnPropertyChanged("IsPasswVisible");
            }
        }

        public bool IsEditPasswEnable
        {
            get { return this._isEditPasswEnable; }
            set
            {
            }
        }
        public bool CargaGrid
        {
            get { return _cargaGrid; }
            set
            {
                // Like the three index setters below, this flags HayCambios only once _loaded is
                // true.
                checkHayCambios();
                _cargaGrid = value;
                OnPropertyChanged("CargaGrid");
            }
        }
        public IEnumerable IdiomasItemsSource
        {
            get { return _idiomasItemSource; }
            set
            {
                _idiomasItemSource = value;
                OnPropertyChanged("IdiomasItemsSource");
            }
        }
        public int IdiomasSelectedIndex
        {
            get { return _selectedIdiomaIndex; }
            set
            {
                checkHayCambios();
                _selectedIdiomaIndex = value;
                OnPropertyChanged("IdiomasSelectedIndex");
            }
        }
        public object IdiomasSelectedItem
        {
            get { return _selectedIdioma; }
            set
            {
                _selectedIdioma = value;
                OnPropertyChanged("IdiomasSelectedItem");
            }
        }
        public IEnumerable CantidadGridItemsSource
        {
            get { return _cantidadGridItemSource; }
            set
            {
                _cantidadGridItemSource = value;
                OnPropertyChanged("CantidadGridItemsSource");
            }
        }
        public int CantidadGridSelectedIndex
        {
            get { return _selectedCantGridRegIndex; }
            set
            {
                checkHayCambios();
                _selectedCantGridRegIndex = value;
                OnPropertyChanged("CantidadGridSelectedIndex");
            }
        }
        public IEnumerable CantidadInfItemsSource
        {
            get { return _cantidadInfItemSource; }
            set
            {
                _cantidadInfItemSource = value;
                OnPropertyChanged("CantidadInfItemsSource");
            }
        }
        public int CantidadInfSelectedIndex
        {
            get { return _selectedCantInfRegIndex; }
            set
            {
                checkHayCambios();
                _selectedCantInfRegIndex = value;
                OnPropertyChanged("CantidadInfSelectedIndex");
            }
        }
        public object CantidadSelectedItem
        {
            get { return _selectedCantidad; }
            set
            {
                _selectedCantidad = value;
                OnPropertyChanged("CantidadSelectedItem");
            }
        }
        #endregion

        /// <summary>
        /// The -1 indices pass through setters that call checkHayCambios, but _loaded is still
        /// false, so HayCambios stays false.
        /// </summary>
        public ModificarUsuarioViewModel()
        {
            this.IdiomasSelectedIndex = -1;
            this.CantidadGridSelectedIndex = -1;
            this.CantidadInfSelectedIndex = -1;
            Errors = new ObservableCollection<ValidationError>();
            HayCambios = false;
            _loaded = false;
        }

       

        #region métodos
        /// <summary>
        /// Resets to defecto, which hides and clears the password fields, creates fresh count lists
        /// and starts reading the current user; IsBusy stays true until the language list arrives
        /// or an error is reported.
        /// </summary>
        public void start()
        {
            try
            {
                setNewState(state.defecto);
                this._usuariosContainer = new BusinessContainer<UsuarioBCtl>();
                this._listCantidadGrid = new List<string>();
                this._listCantidadInf = new List<string>();
                
                // Starting language comes from the session; guardar overwrites it with the
                // selection.
                _idiomaNuevo = UserInfo.Idioma.Idioma;
                //leemos el usuario
                BrickControlService.Begin("ReadUsuarioBCtl", readUsuarioBCtlCallback, null, UserInfo.CurrentUser.Codigo);
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                this.InformException=ex;
            }
        }

        /// <summary>
        /// Name comes from the service record, while the login code and the current password come
        /// from the session, the password decrypted with the default key so PasswordAct can be
        /// compared as plain text. Success chains the active-languages read; any failure, including
        /// the rethrown FaultException, ends in a generic translated message and clears IsBusy.
        /// </summary>
        void readUsuarioBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(ea.ReturnValue is Exception))
                    {
                        UsuarioBCtl usr = ea.LoadResult<UsuarioBCtl>();
                        Usuario = UserInfo.CurrentUser.Codigo;
                        Nombre = usr.Nombre;
                        PasswordActOriginal = EncrypterSilverlight.DecryptString(UserInfo.CurrentUser.Password, EncrypterSilverlight.getDefaultKey());
                        BrickControlService.Begin("LeerIdiomasActivos", readIdiomaByDescCallback, null);
                    }
                    else
                    {
                        throw ea.ReturnValue as System.ServiceModel.FaultException;
                    }

                }
                catch
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("Error al cargar usuario");

                }
            });
        }
        /// <summary>
        /// Clears IsBusy, builds one IdiomaItem per active language and preselects the user's
        /// language. Example: languages es, en, fr with the user on en gives index 1; with no match
        /// the index stays 0. Then fills both count lists and the grid flag, and sets _loaded last
        /// so these setters do not mark changes.
        /// </summary>
        void readIdiomaByDescCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(delegate()
            {
                string desc = String.Empty;
                IsBusy = false;

                if (!(ea.ReturnValue is Exception))
                {
                    _idiomaContainer = ea.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.IdiomaGen>>();
                    int valor = 0;
                    int index = 0;
                                   
                    List<IdiomaItem> list = new List<IdiomaItem>();
                    foreach (Zalvovex.Renrerix.Core.Comunes.IdiomaGen idioma in _idiomaContainer)
                    {
                        desc = idioma.Descripcion;
                        IdiomaItem idiom = new IdiomaItem(idioma.Idioma, desc);                   
                        list.Add(idiom);
                        if (idioma.Idioma == UserInfo.CurrentUser.Idioma)
                        {
                            index = valor;
                        }
                        valor++;
                    }
                    IdiomasItemsSource = list;
                    // With an empty list the selected index stays at -1 from the constructor.
                    if (list.Count > 0)
                    {
                        IdiomasSelectedIndex = index;
                    }
                    loadCantidadRegistrosGrid();
                    loadCantidadRegistrosInf();
                    cargarInicioGrid();
                    _loaded = true;
                }
                else
                {
                    Exception ex = ea.ReturnValue as Exception;
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Reached from guardar when the language changed. Stores the new code in the session user,
        /// resets menu and regionalization when the old language was not es, then starts two tasks
        /// at once: the dictionary load, signalled by DictionaryReaded, and the video-function read
        /// for the new language. semaforo is set to 2 before either starts, so neither completion
        /// can see zero early.
        /// </summary>
        void readIdiomaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs ea)
        {
            UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(ea.ReturnValue is Exception))
                    {

                        Zalvovex.Renrerix.Core.Comunes.IdiomaGen idiom = ea.LoadResult<Zalvovex.Renrerix.Core.Comunes.IdiomaGen>();
                        // With a null result no task is started.
                        if (idiom != null)
                        {

                            _idiomaViejo = UserInfo.CurrentUser.Idioma;
                            UserInfo.CurrentUser.Idioma = _idiomaNuevo;

                            if (_idiomaViejo != "es")
                            {
                                inicializarBcASpanish();
                            }
                            semaforo=2;
                            // The handler is attached before LoadDictionary is called, so it is in
                            // place whenever the load completes.
                            Translator.DictionaryReaded += this.Translator_DictionaryReaded;
                            Translator.LoadDictionary(idiom.Idioma);

                            BrickControlService.Begin("ReadProductosEdicionesFuncionesVideosByRegId", readProductosEdicionesFuncionesVideosByRegIdCallback, null,new object[]{UserInfo.RegID, idiom.Idioma});
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        Exception ex = ea.ReturnValue as Exception;
                        this.InformException = ex;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException=ex ;

                }
            });
        }
        /// <summary>
        /// Detaches itself first so later dictionary loads do not run it again, regionalizes every
        /// screen, then counts down; if the video read already finished, this call sends
        /// UpdateUsuarioBCtl.
        /// </summary>
        void Translator_DictionaryReaded(object sender, EventArgs e)
        {
            UiThread.BeginInvoke(delegate()
            {
                try
                {
                    Translator.DictionaryReaded -= this.Translator_DictionaryReaded;

                    ScreenManager.Instance.regionalizar(ScreenManager.TipoRegionalizacion.todo);
                    // Both completion handlers decrement the shared counter under this lock, so
                    // exactly one of them sees zero and sends the update.
                    lock (this)
                    {
                        semaforo--;
                        if (semaforo == 0)
                        {
                            BrickControlService.Begin("UpdateUsuarioBCtl", updateUsuarioCallback, null, UserInfo.CurrentUser);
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
        /// <summary>
        /// Stores the video-function map in UserInfo and performs the other half of the countdown;
        /// an error result is rethrown and reported through InformException.
        /// </summary>
        private void readProductosEdicionesFuncionesVideosByRegIdCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        UserInfo.FuncionesVideos = clientEventArgs.LoadResult<Dictionary<String, String>>();
                        lock (this)
                        {
                            semaforo--;
                            if (semaforo == 0)
                            {
                                BrickControlService.Begin("UpdateUsuarioBCtl", updateUsuarioCallback, null, UserInfo.CurrentUser);
                            }
                        }              
                       
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            });
        }
        /// <summary>
        /// Final step of both save paths: on success returns to defecto, which clears the password
        /// fields, resets HayCambios and raises OnConfirmDone with the service's sender and
        /// arguments; otherwise reports the error.
        /// </summary>
        void updateUsuarioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate()
            {

                this.IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    setNewState(state.defecto);
                    this.HayCambios = false;
                    if (OnConfirmDone != null)
                    {
                        this.OnConfirmDone(sender, clientEventArgs);
                    }
                }
                else
                {
                    Exception ex = clientEventArgs.ReturnValue as Exception;
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Fixed page sizes 10 to 200. The user's NumeroRegistrosGrid is looked up as text: 50
        /// gives index 2; a value not in the list, such as 75, gives -1, raised to 0 so "10" is
        /// selected.
        /// </summary>
        private void loadCantidadRegistrosGrid()
        {
            this._listCantidadGrid.Add("10");
            this._listCantidadGrid.Add("20");
            this._listCantidadGrid.Add("50");
            this._listCantidadGrid.Add("100");
            this._listCantidadGrid.Add("150");
            this._listCantidadGrid.Add("200");
            int selectedIndex = this._listCantidadGrid.IndexOf(UserInfo.CurrentUser.NumeroRegistrosGrid.ToString());
            if (selectedIndex == -1)
            {
                selectedIndex = selectedIndex + 1;
            }
           
            this.CantidadGridItemsSource = this._listCantidadGrid;
            this.CantidadGridSelectedIndex = selectedIndex;

        }
        /// <summary>
        /// Report row counts 50 to 1000 in steps of 50, looked up the same way: 300 gives index 5,
        /// and an unlisted 320 falls back to index 0, "50".
        /// </summary>
        private void loadCantidadRegistrosInf()
        {
            this._listCantidadInf.Add("50");
            this._listCantidadInf.Add("100");
            this._listCantidadInf.Add("150");
            this._listCantidadInf.Add("200");
            this._listCantidadInf.Add("250");
            this._listCantidadInf.Add("300");
            this._listCantidadInf.Add("350");
            this._listCantidadInf.Add("400");
            this._listCantidadInf.Add("450");
            this._listCantidadInf.Add("500");
            this._listCantidadInf.Add("550");
            this._listCantidadInf.Add("600");
            this._listCantidadInf.Add("650");
            this._listCantidadInf.Add("700");
            this._listCantidadInf.Add("750");
            this._listCantidadInf.Add("800");
            this._listCantidadInf.Add("850");
            this._listCantidadInf.Add("900");
            this._listCantidadInf.Add("950");
            this._listCantidadInf.Add("1000");
            int selectedIndex = this._listCantidadInf.IndexOf(UserInfo.CurrentUser.NumeroRegistrosInforme.ToString());
            if (selectedIndex == -1)
            {
                selectedIndex = selectedIndex + 1;
            }
           
            this.CantidadInfItemsSource = this._listCantidadInf;
            this.CantidadInfSelectedIndex =  selectedIndex;

        }
        private void cargarInicioGrid()
        {
            CargaGrid = UserInfo.CurrentUser.CargarDatosGrid;
        }
        /// <summary>
        /// Refuses to save with validation errors or an unmatched new password (message B021), the
        /// same test as hasErrors. Otherwise copies language code, auto-load flag and both counts
        /// into the session user, grid values also into UserData, re-encrypts the password when the
        /// match flag is set, then takes either the language-change path or a direct update.
        /// </summary>
        public void guardar()
        {
            try
            {
                if (Errors.Count != 0 || (State == state.editPass && _hayNuevaPassWord == false))
                {
                    this.MsgException = Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B021");
                    return;
                }
                int index = this.IdiomasSelectedIndex;
                // Relies on IdiomasItemsSource being the List<IdiomaItem> built on load and on a
                // valid selected index; -1 or an empty list throws here and ends in
                // InformException.
                IdiomaItem itemIdiomaSel = (this.IdiomasItemsSource as List<IdiomaItem>)[index];
                _idiomaNuevo = itemIdiomaSel.Codigo;
                this.IsBusy = true;
                UserInfo.CurrentUser.CargarDatosGrid = CargaGrid;
                UserData.AutoLoadGrid = CargaGrid;
                List<string> listCantidadReg = this.CantidadGridItemsSource as List<string>;
                index = this.CantidadGridSelectedIndex;
                // The lists hold counts as strings, so the selected entry is converted back to
                // int.
                UserInfo.CurrentUser.NumeroRegistrosGrid = Convert.ToInt32(listCantidadReg[index]);
                UserData.RegistrosGrid = Convert.ToInt32(listCantidadReg[index]);
                listCantidadReg = this.CantidadInfItemsSource as List<string>;
                index = this.CantidadInfSelectedIndex;
                UserInfo.CurrentUser.NumeroRegistrosInforme = Convert.ToInt32(listCantidadReg[index]);

                if (_hayNuevaPassWord)
                {
                    // PasswRepNew is used because the flag means it equals PasswNew;
                    // PasswordActOriginal is updated so the next edit compares against the new
                    // password.
                    string passw = EncrypterSilverlight.EncryptString(PasswRepNew, EncrypterSilverlight.getDefaultKey());
                    UserInfo.CurrentUser.Password = passw;
                    PasswordActOriginal = PasswRepNew;
                    _hayNuevaPassWord = false;
                }

                if (_idiomaNuevo != UserInfo.CurrentUser.Idioma)
                {
                    // With more than one screen open, a language change is refused with message
                    // B025 and nothing is sent; the values copied above remain in the session
                    // user.
                    if (ScreenManager.Instance.Pantallas > 1)
                    {
                        this.IsBusy = false;
                        ChWinZalvovexMessageBox mensaje = new ChWinZalvovexMessageBox(
                            Translator.Translate("Atención"),
                            Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B025"),
                            InformMessageType.Info,
                            InformMessageButton.Ok);
                        mensaje.Show();
                        return;
                    }

                    // The update is sent later, from the countdown started in readIdiomaCallback.
                    BrickControlService.Begin("ReadIdioma", readIdiomaCallback, null, _idiomaNuevo);
                    
                    return;
                }
                else
                {
                    // Without a language change the update goes out directly, provided the session
                    // user passes IsValid.
                    if (UserInfo.CurrentUser.IsValid())
                    {
                        BrickControlService.Begin("UpdateUsuarioBCtl", updateUsuarioCallback, null, UserInfo.CurrentUser);
                    }
                }
            }
            catch (Exception ex)
            {
                this.InformException=ex ;
            }	
        }
        /// <summary>
        /// Sets State before IsPasswVisible so the password setters already see the new mode;
        /// defecto hides and clears the fields, editPass shows them.
        /// </summary>
        public void setNewState(state st)
        {
            this.State = st;
            switch (this.State)
            {
                case state.defecto:
                    IsPasswVisible = false;
                    break;
                case state.editPass:
                    IsPasswVisible = true;
                    break;
            }
        }   
        /// <summary>
        /// Same test guardar applies before saving, exposed for the view.
        /// </summary>
        public bool hasErrors()
        {
            return
                Errors.Count != 0
                ||
                (State == state.editPass && _hayNuevaPassWord == false);   
        }

        /// <summary>
        /// Reloads the active menu and regionalizes everything except the screens; runs when the
        /// previous language was not es, before the new dictionary arrives.
        /// </summary>
        private void inicializarBcASpanish()
        {
            ScreenManager.Instance.reloadActiveMenu();
            ScreenManager.Instance.regionalizar(ScreenManager.TipoRegionalizacion.noPantallas);
        }
        #endregion

        /// <summary>
        /// Any tracked setter sets HayCambios only after the initial load ends; it goes back to
        /// false only in the constructor and after a successful update.
        /// </summary>
        private void checkHayCambios()
        {
            if (_loaded)
            {
                HayCambios = true;
            }
        }

    }
}
