/*
 * Event data that carries one object argument, set once in the constructor and exposed read-only
 * through Argument.
 */
using System;

namespace Zalvovex.BrickControl.ViewModel
{
    public class ViewModelEventArgs : EventArgs
    {
        object argument = null;
        public ViewModelEventArgs(object argument)
        {
            this.argument = argument;
        }
        public object Argument
        {
            get { return this.argument; }
        }
    }
}
