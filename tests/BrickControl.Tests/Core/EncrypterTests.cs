using Xunit;
using Zalvovex.Renrerix.Utils.Config.Encrypters;

namespace BrickControl.Tests.Core
{
    public class EncrypterTests
    {
        [Fact]
        public void EncryptedTextDecryptsBackWithItsKey()
        {
            string cipher = EncrypterSilverlight.EncryptString("obra 2026/001", "clave");

            Assert.NotEqual("obra 2026/001", cipher);
            Assert.Equal("obra 2026/001", EncrypterSilverlight.DecryptString(cipher, "clave"));
            Assert.NotEqual(cipher, EncrypterSilverlight.EncryptString("obra 2026/001", "otra"));
        }
    }
}
