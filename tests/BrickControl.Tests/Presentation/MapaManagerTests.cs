using System;
using Zalvovex.BrickControl.Presentation.Controls;
using Xunit;

namespace BrickControl.Tests.Presentation
{
    public class MapaManagerTests
    {
        [Fact]
        public void MapLink_CarriesTheWholeAddressEncodedInOneQueryValue()
        {
            // the CRM reports open this link for an account's invoice or delivery address
            Uri uri = MapaManager.getUriLocation("Calle Mayor 5 & 7", "Madrid", "28013");

            Assert.True(uri.IsAbsoluteUri);
            Assert.Equal("?address=Calle+Mayor+5+%26+7+Madrid+28013", uri.Query);
        }
    }
}
