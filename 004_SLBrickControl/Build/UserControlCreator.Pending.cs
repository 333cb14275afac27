// Build scaffold, not the program's code: src/Manager_MenuPrincipal/Manager/UserControlCreator.cs names the 66 screens
// (issues 11-14) and comes into the build with them; until then this stands in its place so that the start (which
// calls it from ScreenManager) builds. It holds no screen, so it answers every id as the real map answers an id it
// does not know. Delete this file when UserControlCreator.cs comes in.
using System;
using System.Windows.Threading;

namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager
{
    public static class UserControlCreator
    {
        public static IUserControlManager createControl(string screenID, string key, Dispatcher uiThread)
        {
            throw new Exception("El Control que desea instanciar no deriva de IUserControlManager");
        }
    }
}
