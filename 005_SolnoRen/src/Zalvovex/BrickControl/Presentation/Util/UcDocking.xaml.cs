/*
 * Hosts application screens as tabs in a docking control, with one tab per screen key.
 * _dicPantallas maps each key to a generated pane name, and every public method finds its pane
 * through that map before acting on it. Opening a key creates its tab or brings it back to the
 * front. Closing runs through cerrarPantalla or through the user's close button, and both paths
 * end in updateCantPantallas, which drops the key and hides the whole control once no key is left.
 * Errors in each public operation are reported through NotifyErrorsHelper and shown in a message
 * box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public partial class UcDocking : UserControl, IContenedorPantallas
    {
        #region Propiedades

        /// <summary>
        /// The single tab group that holds every screen pane. It is created once in the constructor
        /// and attached to the host again whenever the host has no panes.
        /// </summary>
        private TabGroupPane TabGroupPane;
        /// <summary>
        /// Maps a screen key to its pane name, for example "Clientes" to "P" followed by 32 hex
        /// digits. Its count is what cantPantallas and isEmpty report, and it decides when the
        /// control is hidden.
        /// </summary>
        private Dictionary<string, string> _dicPantallas;
        /// <summary>
        /// Key of the most recent addPantalla call, used to skip repeated activation of the same
        /// screen. It is reset to empty whenever a screen is removed.
        /// </summary>
        private string _lastkey;

        #endregion

        public UcDocking()
        {
            try
            {
                InitializeComponent();
                DocumentContentHost host = new DocumentContentHost();
                TabGroupPane = new TabGroupPane();

                host.Panes.Add(TabGroupPane);
                MainDocking.Content = host;
                // The container starts hidden and only becomes visible when the first screen is
                // added.
                Visibility = Visibility.Collapsed;

                _lastkey = string.Empty;
                _dicPantallas = new Dictionary<string, string>();

            }
            catch (Exception Ex)
            {
                NotifyErrorsHelper.NotifyException (Ex);
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        #region IContenedorPantallas

        /// <summary>
        /// Agregar una pantalla al manager
        /// </summary>
        /// <param name="pantalla">Pantalla</param>
        /// <param name="key">Clave que identifica la Pantalla</param>
        /// <param name="title">Titulo a mostrar</param>
        public void addPantalla(IUserControlManager pantalla, string key, string title)
        {
            {
                try
                {
                    // Does nothing when the same key is asked for again while its pane is already
                    // the active one. For a key that is not yet registered, the lookup uses an
                    // empty name.
                    ZalvovexContentPane lastContent = MainDocking.FindPane(getGuidFromKey(key)) as ZalvovexContentPane;
                    if (_lastkey == key && lastContent != null && lastContent.IsActivePane)
                    {
                        return;
                    }
                    _lastkey = key;

                    // Registers the key on first use, so every later request with the same key
                    // reuses the generated name.
                    String guid = newGuidFromKey(key);
                    ZalvovexContentPane tmpContent = MainDocking.FindPane(guid) as ZalvovexContentPane;
                    if (tmpContent == null)
                    {
                        //Nueva
                        tmpContent = new ZalvovexContentPane()
                        {
                            Name = guid,
                            Tag = key,
                            Header = title,
                            Content = pantalla,
                            IsActivePane = true
                        };
                        // Closing removes the pane from the layout instead of hiding it. Once its
                        // key has also been dropped, reopening that key builds a new pane under a
                        // new name.
                        tmpContent.CloseAction = PaneCloseAction.RemovePane;
                        TabGroupPane.Panes.Add(tmpContent);
                        // If the host has no panes left, the shared tab group is attached again so
                        // that the new pane has somewhere to appear.
                        if (MainDocking.DocumentContentHost != null && MainDocking.DocumentContentHost.Panes.Count == 0)
                        {
                            MainDocking.DocumentContentHost.Panes.Add(this.TabGroupPane);
                        }
                    }
                    else
                    {
                        // An existing pane for the key is only brought to the front, and the
                        // pantalla and title passed in are ignored in this case.
                        tmpContent.IsActivePane = true;
                    }

                    if (Visibility == Visibility.Collapsed)
                    {
                        Visibility = Visibility.Visible;
                    }
                }
                catch (Exception Ex)
                {
                    NotifyErrorsHelper.NotifyException(Ex);
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                }
            }
        }

        /// <summary>
        /// Eliminar una pantalla del manager
        /// </summary>
        /// <param name="key">Clave que identifica la Pantalla</param>
        public void cerrarPantalla(string key)
        {
            try
            {
                ZalvovexContentPane Contenido = MainDocking.FindPane(getGuidFromKey(key)) as ZalvovexContentPane;
                if (Contenido != null)
                {
                    // Clearing Tag first makes MainDocking_PaneClosing skip this pane, so the
                    // screen's Dispose is not called and cannot cancel the close. The key is then
                    // removed here by updateCantPantallas.
                    Contenido.Tag = null;
                    Contenido.ClosePane();
                    updateCantPantallas(key);
                }

            }
            catch (Exception Ex)
            {
                NotifyErrorsHelper.NotifyException(Ex);
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Actualiza el titulo de la pantalla
        /// </summary>
        /// <param name="text">Nuevo Titulo</param>
        /// <param name="key">Clave que identifica la Pantalla</param>
        public void setTituloPantalla(string text, string key)
        {
            try
            {
                ZalvovexContentPane Contenido = MainDocking.FindPane(getGuidFromKey(key)) as ZalvovexContentPane;
                if (Contenido != null)
                {
                    Contenido.Header = text;
                }
            }
            catch (Exception Ex)
            {
                NotifyErrorsHelper.NotifyException(Ex);
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Actualiza el tooltip de la pantalla
        /// </summary>
        /// <param name="text">Nuevo Tooltip</param>
        /// <param name="key">Clave que identifica la Pantalla</param>
        public void setTooltipPantalla(string text, string key)
        {
            try
            {
                ZalvovexContentPane Contenido = MainDocking.FindPane(getGuidFromKey(key)) as ZalvovexContentPane;
                if (Contenido != null)
                {
                    // Keeps the current header text and passes the new tooltip along with it.
                    Contenido.SetHeader(Convert.ToString(Contenido.Header), text);
                }
            }
            catch (Exception Ex)
            {
                NotifyErrorsHelper.NotifyException(Ex);
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Retorna la cantidad de pantallas almacenadas en el contenedor
        /// </summary>
        /// <returns></returns>
        public int cantPantallas()
        {
            // Counts registered keys, not the panes present in the layout.
            return _dicPantallas.Count;
        }

        /// <summary>
        /// Retorna si el contenedor esta vacio o no
        /// </summary>
        /// <returns></returns>
        public bool isEmpty()
        {
            return _dicPantallas.Count == 0;
        }

        #endregion

        #region Metodos privados

        private void updateCantPantallas(string key)
        {
            // Resetting _lastkey lets the next addPantalla call for any key, including one just
            // closed, take the full path instead of returning early.
            _dicPantallas.Remove(key);
            _lastkey = string.Empty;
            if (_dicPantallas.Count == 0)
            {
                // Hides the container once the last registered key is removed.
                Visibility = Visibility.Collapsed;
            }
        }

        private string newGuidFromKey (string key)
        {
            String guid = string.Empty;
            if (!_dicPantallas.ContainsKey ((key)))
            {
                // The "N" format gives 32 hex digits with no hyphens, and the "P" prefix makes the
                // pane name start with a letter.
                guid = "P" + System.Guid.NewGuid().ToString("N");
                _dicPantallas.Add(key, guid);
            }
            else
            {
                guid = _dicPantallas[key];
            }

            return guid;
        }

        private string getGuidFromKey (string key)
        {
            // Returns an empty string for an unknown key. Unlike newGuidFromKey, it never
            // registers the key.
            String guid = string.Empty;
            if (_dicPantallas.ContainsKey (key))
            {
                guid = _dicPantallas[key];
            }
            return guid;
        }

        #endregion

        private void MainDocking_PaneClosing(object sender, CancellablePaneEventArgs e)
        {
            try
            {
                ContentPane content = e.Pane as ContentPane;
                // Panes whose Tag was cleared by cerrarPantalla, and panes whose content is not an
                // IUserControlManager, close without any action here.
                if (content != null && content.Tag != null)
                {
                    IUserControlManager uc = content.Content as IUserControlManager;
                    if (uc != null)
                    {
                        try
                        {
                            // If the screen's Dispose returns false, the close is cancelled and
                            // both the pane and its key stay in place.
                            e.Cancel = !uc.Dispose();
                            if (!e.Cancel)
                            {
                                updateCantPantallas(content.Tag as string);
                                content.Content = null;
                                content = null;
                                
                                // Forces a full collection, waits for pending finalizers to run,
                                // then collects again so that objects released by those finalizers
                                // are reclaimed too.
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                GC.Collect();
                                
                            }
                        }
                        catch (Exception)
                        {
                            // If Dispose throws, the key is still dropped and e.Cancel is not set
                            // here.
                            updateCantPantallas (content.Tag as string);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                NotifyErrorsHelper.NotifyException(Ex);
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }
    }
}
