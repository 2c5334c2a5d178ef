using CalraDex;
using CalraDex.Utils;
using Xunit;

namespace CalraDex.Tests
{
    public class CipherTests
    {
        [Fact]
        public void AppCipherRoundTripsAndIsDeterministic()
        {
            string enc = AES256Cipher.encryptString("Bank+[category]");
            Assert.EndsWith("\n", enc);
            Assert.Equal(enc, AES256Cipher.encryptString("Bank+[category]"));
            Assert.NotEqual(enc, AES256Cipher.encryptString("Bank"));
            Assert.Equal("Bank+[category]", AES256Cipher.descryptString(enc));
        }

        [Fact]
        public void PasswordCipherRoundTripsAndRefusesOtherKeys()
        {
            var cipher = new AES256CipherWithArg("secret");
            string inner = AES256Cipher.encryptString("user@example.com");
            string outer = cipher.encryptString(inner);
            Assert.Equal(outer, new AES256CipherWithArg("secret").encryptString(inner));
            Assert.Equal(inner, cipher.descryptString(outer));

            // A wrong password, the other layer's key and non-ciphertext all read as null.
            Assert.Null(new AES256CipherWithArg("wrong").descryptString(outer));
            Assert.Null(AES256Cipher.descryptString(outer));
            Assert.Null(cipher.descryptString(inner));
            Assert.Null(cipher.descryptString(null));
            Assert.Null(cipher.descryptString("not base64!"));
            Assert.Null(cipher.descryptString(DBUtil.ENC_EMPTY));
        }

        [Theory]
        [InlineData("12", "12")]
        [InlineData(" 7", " 7")]
        [InlineData("abc", "1")]
        [InlineData("", "1")]
        [InlineData(null, "1")]
        [InlineData("99999999999", "1")]
        public void CheckStringIsNumOrNotKeepsNumbersAndFallsBackToOne(string input, string expected)
        {
            Assert.Equal(expected, StringUtil.checkStringIsNumOrNot(input));
        }
    }
}
