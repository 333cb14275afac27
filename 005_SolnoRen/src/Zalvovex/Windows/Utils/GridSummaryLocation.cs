/*
 * Places a grid summary can take: None, Top or Botton.
 */
namespace Zalvovex.Windows.Utils
{
    public enum GridSummaryLocation
    {
        None,
        Top,
        Botton
    }

}
