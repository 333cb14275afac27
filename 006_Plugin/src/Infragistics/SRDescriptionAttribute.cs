/*
 * Description attribute built from a resource name. On the first read of Description, the name is
 * replaced by SR.GetString's result, and the _localized flag makes that lookup happen only once.
 */
using System.Text;

namespace Infragistics
{
    internal class SRDescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        private bool _localized;
        public SRDescriptionAttribute(string resourceName)
            : base(resourceName)
        {
        }
        public override string Description
        {
            get
            {
                if (_localized == false)
                {
                    _localized = true;
                    DescriptionValue = SR.GetString(DescriptionValue);
                }
                return base.Description;
            }
        }
    }
}
