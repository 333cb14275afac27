using System;

namespace Zalvovex.Renrerix.Core
{
    /// <summary>
    /// Has the same members as System.ComponentModel.IDataErrorInfo but is a separate type, so
    /// framework code that looks for that interface does not see implementers of this one.
    /// </summary>
    public interface IDataErrorInfo
    {
        //
        // Resumen:
        //     Gets a message that describes any validation errors for the object.
        //
        // Devuelve:
        //     A message that describes any validation errors for the object.The default is
        //     String.Empty.
        string Error { get; }

        //
        // Resumen:
        //     Gets the error message for the property with the given name.
        //
        // Parámetros:
        //   columnName:
        //     The name of the property whose error message to get.
        //
        // Devuelve:
        //     The error message for the property.The default is String.Empty.
        string this[string columnName] { get; }
    }
}
