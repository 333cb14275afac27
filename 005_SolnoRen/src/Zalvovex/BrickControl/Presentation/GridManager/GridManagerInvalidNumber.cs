/*
 * Parameterless marker exception deriving from GridManagerException; it sets no message.
 */
namespace   Zalvovex.BrickControl.Presentation.GridManager
{

    public class GridManagerInvalidNumber : GridManagerException
    {
        public GridManagerInvalidNumber()
        {            
        }        
    }
}
