/*
 * Carries a selected search result as a code, an optional alternate code, a description and the
 * business object itself, and formats them for display.
 */
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class CodeDescription
    {
        public string Code
        {
            get;
            set;
        }

        public string CodeAlter
        {
            get;
            set;
        }


        public string Description
        {
            get;
            set;
        }

        public BusinessObject SelectedObject
        {
            get;
            set;
        }

        /// <summary>
        /// CodeAlter takes precedence over Code. With CodeAlter A1 the text is A1 alone if
        /// Description is empty, or Description [A1] otherwise; without CodeAlter, Code is used the
        /// same way, and with neither the result is empty.
        /// </summary>
        public override string ToString()
        {
            string retorno = string.Empty;

            if (!string.IsNullOrEmpty(CodeAlter))
            {
                if (!string.IsNullOrEmpty(CodeAlter) && string.IsNullOrEmpty(Description))
                {
                    retorno = CodeAlter;
                }
                else
                {
                    if (!string.IsNullOrEmpty(CodeAlter))
                        retorno = Description + " [" + CodeAlter + "]";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Code) && string.IsNullOrEmpty(Description))
                {
                    retorno = Code;
                }
                else
                {
                    if (!string.IsNullOrEmpty(Code))
                        retorno = Description + " [" + Code + "]";
                }
            }

            return retorno;
        }
    }
}
