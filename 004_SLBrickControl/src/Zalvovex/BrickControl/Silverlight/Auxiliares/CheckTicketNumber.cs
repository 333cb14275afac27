/*
 * Polls the service every ten seconds for the current user's record and, if it shows a different
 * ticket with a later last login than this session's, warns the user and after thirty seconds
 * sends the application back to the login page. One static instance is created through
 * startInstance. Its constructor starts the polling loop on a background task. Each poll's reply
 * is handled on the stored UI dispatcher, and a detected takeover stops the loop and starts a
 * separate thread running reloadLoginPage. That thread closes the warning, unloads the instance
 * and forces the login reload. Dispose ends the loop and drops the dispatcher, so later replies
 * are ignored.
 */
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.WCFClient;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core;
using System.Windows.Threading;
using Zalvovex.BrickControl.Presentation.Util;
using Utility;
using System;

namespace Zalvovex.BrickControl.Silverlight.Auxiliares
{
    public class CheckTicketNumber : IDisposable
    {
        /// <summary>
        /// The one shared instance: startInstance fills it and unloadInstance clears it.
        /// </summary>
        public static CheckTicketNumber _instance;

        private string userCode;
        private string ticketNumber;
        /// <summary>
        /// Stays MinValue unless a date is passed, and then any real last-login date on the server
        /// counts as later.
        /// </summary>
        private DateTime ticketDate = DateTime.MinValue;

        /// <summary>
        /// Polling flag, set true when the loop starts and false on takeover or Dispose; the loop
        /// only sees the change after its current ten-second sleep ends.
        /// </summary>
        private bool sesionActiva;
        private static int _secondsCierreSesion;

        //Especifico de silverlight
        private static System.Windows.Threading.Dispatcher _uiThread;
        /// <summary>
        /// Static so that the static reloadLoginPage can close the same warning box later.
        /// </summary>
        private static ChWinZalvovexMessageBox _msgBoxNewSession;

        /// <summary>
        /// Only the first call builds the instance and starts polling; later calls just swap in the
        /// new ticket number and date and keep the first call's user code and dispatcher. For
        /// example, after a re-login with ticket B, the next poll compares the server's ticket
        /// against B.
        /// </summary>
        public static CheckTicketNumber startInstance(int secondsVerifTicket, int secondsCierreSesion,
            string userCode, string ticketNumber, DateTime ticketDate, Dispatcher uiThread)
        {
            if (_instance == null)
                _instance = new CheckTicketNumber(secondsVerifTicket, secondsCierreSesion,
                    userCode, ticketNumber, ticketDate, uiThread);
            else
            {
                // An instance created with secondsVerifTicket at zero or below never polls, and
                // this branch does not start polling either.
                _instance.ticketNumber = ticketNumber;
                _instance.ticketDate = ticketDate;
            }

            return _instance;
        }

        private CheckTicketNumber(int secondsVerifTicket, int secondsCierreSesion, string userCode,
                    string ticketNumber, DateTime ticketDate, System.Windows.Threading.Dispatcher uiThread)
        {
            this.ticketDate = ticketDate;
            // With a non-positive interval, userCode and ticketNumber stay null and no loop or
            // dispatcher is set up.
            if (secondsVerifTicket > 0)
            {
                this.userCode = userCode;
                this.ticketNumber = ticketNumber;
                // The loop blocks its thread with Thread.Sleep, so it runs on its own task instead
                // of the UI thread.
                new System.Threading.Tasks.Task(() => { timerCallback(null); }).Start();
                _secondsCierreSesion = secondsCierreSesion;
                _uiThread = uiThread;

            }
        }

        private void timerCallback(object state)
        {
            try
            {
                sesionActiva = true;
                while (sesionActiva)
                {
                    // Begin is asynchronous: the reply arrives later in readUsuarioBCtlCallback,
                    // and the loop does not wait for it before sleeping again.
                    BrickControlService.Begin("ReadUsuarioBCtl", readUsuarioBCtlCallback, null, userCode);

                    Thread.Sleep(10000);
                }

            }
            catch (Exception exc)
            {
                // Any exception here ends the loop for good, because the while is inside the try.
                NotifyErrorsHelper.NotifyException(exc);
            }

        }

        private void readUsuarioBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (_uiThread != null)
            {
                // Replies are handled on the UI thread because this code opens dialogs and updates
                // the polling flag.
                _uiThread.BeginInvoke(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            var usuario = (UsuarioBCtl)clientEventArgs.LoadResult<UsuarioBCtl>();
                            // Takeover needs both a different ticket and a later login. Example:
                            // this session holds ticket A logged at 10:00, and the server returns
                            // ticket B with 10:05, so the session closes; B with 09:55, or A with
                            // any date, changes nothing.
                            if (usuario != null && usuario.Ticket != ticketNumber
                                    && usuario.UltimoLogin > ticketDate)
                            {
                                // Stopping the loop here keeps later polls from opening a second
                                // warning.
                                sesionActiva = false;
                                _msgBoxNewSession = new ChWinZalvovexMessageBox("Información".Translate(),
                                        "Se ha iniciado una nueva sesión con el usuario actual, esta sesión se cerrará en 30 segundos.".Translate(),
                                        InformMessageType.Information, InformMessageButton.Ok,
                                        ChWinZalvovexMessageBox.FocusButton.OK, false);
                                _msgBoxNewSession.Show();
                                // The thirty-second wait runs on its own thread so the UI stays
                                // responsive while the warning is shown.
                                new System.Threading.Thread(new ThreadStart(reloadLoginPage)).Start();
                            }
                        }
                        else
                        {
                            // Error del servidor
                            throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                        }
                    }
                    catch (Exception exc)
                    {
                        NotifyErrorsHelper.NotifyException(exc);

                        new ChWinZalvovexMessageBox("Error".Translate(), exc.Message,
                            InformMessageType.Error,
                            InformMessageButton.Ok,
                            ChWinZalvovexMessageBox.FocusButton.OK, false);
                    }


                });
            }
        }

        /// <summary>
        /// Cierra la sesión y carga la página de login
        /// </summary>
        private static void reloadLoginPage()
        {
            try
            {
                // Gives the user the thirty seconds promised in the warning before the session
                // closes.
                Thread.Sleep(30000);
                _uiThread.BeginInvoke(() =>
                {
                    // The user may already have dismissed the warning with OK, so it is closed
                    // only if still visible.
                    if (_msgBoxNewSession != null && _msgBoxNewSession.Visibility == System.Windows.Visibility.Visible)
                    {
                        _msgBoxNewSession.Close();
                    }
                    // Clearing the instance first lets the next login's startInstance build a
                    // fresh one with a new user and dispatcher.
                    unloadInstance();
                    MainPageManager.Instance.forceReloadLoginPage();
                });
            }
            catch (Exception exc)
            {
                NotifyErrorsHelper.NotifyException(exc);
            }
        }

        public static void unloadInstance()
        {
            if (_instance != null)
            {
                _instance.Dispose();
                _instance = null;
            }
        }


        #region Miembros de IDisposable

        /// <summary>
        /// Resets the fields but does not clear the static instance; unloadInstance does both.
        /// </summary>
        public void Dispose()
        {
            userCode = String.Empty;
            ticketNumber = String.Empty;
            ticketDate = DateTime.MinValue;
            sesionActiva = false;
            if (_uiThread != null)
            {
                // With the dispatcher gone, replies to requests still in flight are dropped by
                // readUsuarioBCtlCallback's null check.
                _uiThread = null;
            }
        }

        #endregion
    }
}
