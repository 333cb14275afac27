/*
 * Parameterless marker exception; a catch of GridManagerException also catches it.
 */
namespace   Zalvovex.BrickControl.Presentation.GridManager
{

    public class GridManagerColumnaDuplicada : GridManagerException
    {
        public GridManagerColumnaDuplicada()
        {            
        }        
    }
}
