using System;
using System.Windows.Input;

namespace Zalvovex.BrickControl.ViewModel
{
    /// <summary>
    /// Comando de la vista que ejecuta un método del ViewModel con el parámetro del comando.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
        }

        // Siempre se puede ejecutar: no cambia nunca.
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            executeMethod((T)parameter);
        }
    }
}
