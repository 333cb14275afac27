/*
 * Base for the marker exceptions beside it; adds nothing beyond System.Exception.
 */
using System;

namespace   Zalvovex.BrickControl.Presentation.GridManager
{
    public class GridManagerException : Exception
    {
        public GridManagerException()
        {            
        }
    }
}
