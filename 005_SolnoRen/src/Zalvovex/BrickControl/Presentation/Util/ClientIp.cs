/*
 * Holds one client IP address as a string in the ip property.
 */
namespace Zalvovex.BrickControl.Presentation.Util
{
    public class ClientIp
    {
        public string ip { get; set; }
    }
}
