/*
 * Contract for a managed user control with a settable ScreenId, getName, regionalizar and a
 * bool-returning Dispose.
 */
namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager
{
    public interface IUserControlManager 
    {
         bool Dispose();
        // Propiedades
         string ScreenId
         {
             get;
             set;
         }

         string getName();

         void regionalizar();
    }

}
