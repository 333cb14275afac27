/*
 * Marker exception with no members of its own, caught by any GridManagerException handler.
 */
namespace   Zalvovex.BrickControl.Presentation.GridManager
{
    public class GridManagerAnchosInconsistentes : GridManagerException
    {
        public GridManagerAnchosInconsistentes()
        {            
        }        
    }
}
