/*
 * Keeps one shared MainPageManager that holds the application's navigation Frame and moves it
 * between the main page and the login page. init must be called with the Frame before any navigate
 * or reload method, because they all use _frame. The reload methods end the session by clearing
 * the stored access cookie or settings and calling UserInfo.DestroyInfo before showing the login
 * page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using System.IO.IsolatedStorage;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight
{
   public class MainPageManager
   {
      static MainPageManager _instance = null;
      static readonly object _padlock = new object();

      /// <summary>
      /// Static and shared by the single instance; it stays null until init is called.
      /// </summary>
      static Frame _frame;

      MainPageManager()
      {
         _frame = null;
      }
      public static MainPageManager Instance
      {
         get
         {
            if (_instance == null)
            {
               lock (_padlock)
               {
                  if (_instance == null)
                  {
                     _instance = new MainPageManager();
                  }
               }
            }
            return _instance;
         }
      }
      public void init(Frame frame)
      {
         _frame = frame;
      }
      public void navigatePaginaPrincipal(bool animations)
      {
         String uri = String.Format("/MenuPrincipal/PaginaPrincipal.xaml?anim={0}", animations);
         // Split('?') cuts off the query string built above, so only
         // "/MenuPrincipal/PaginaPrincipal.xaml" is navigated to. The animations flag travels only
         // as the second Navigate argument.
         _frame.Navigate(new Uri(uri.Split('?')[0], UriKind.Relative), animations);
      }
      public void reloadLoginPage()
      {
         if (!Application.Current.IsRunningOutOfBrowser)
          CookiesHelper.Delete("brickcontrol-access");

         UserInfo.DestroyInfo();
         _frame.Navigate(new Uri("/LoginAplicacion/UcLogin.xaml", UriKind.Relative));
      }
       /// <summary>
       /// Este método puede resultar agresivo ya que si la aplicación se ejecuta fuera del navegador
       /// borra todo las settings de Isolated Storage, sin comprobar que sean de esta aplicacion o no
       /// </summary>
      public void forceReloadLoginPage()
      {
          if (!Application.Current.IsRunningOutOfBrowser)
              CookiesHelper.Delete("brickcontrol-access");
          else
              IsolatedStorageSettings.ApplicationSettings.Clear();

          UserInfo.DestroyInfo();
          _frame.Navigate(new Uri("/LoginAplicacion/UcLogin.xaml", UriKind.Relative));
      }

   }
}
