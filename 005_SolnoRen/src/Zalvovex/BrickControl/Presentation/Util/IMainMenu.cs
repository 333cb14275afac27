/*
 * Contract for a main menu: loadMenu fills it from string-keyed NodoInfoBCtl entries, and callers
 * can set its Visibility, minimize or maximize it, pass a Double to setWith, or call regionalizar,
 * while it raises click, minimized and maximized events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;             
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public interface IMainMenu
    {
        event EventHandler OnItemClick;
        event EventHandler OnMinimized;
        event EventHandler OnMaximized;

        void loadMenu(Dictionary<string, NodoInfoBCtl> pantallas);
        void setVisibility(Visibility newVis);
        void minimizar();
        void maximizar();

        void setWith(Double value);
        
        void regionalizar();
    }
}
