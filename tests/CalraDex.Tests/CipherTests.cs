/*
 * Tests the app-wide cipher, the user-password cipher layered over it, and the numeric fallback of
 * checkStringIsNumOrNot.
 */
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
            // Ciphertext ends in a newline, which is the ending fixEnc restores.
            Assert.EndsWith("\n", enc);
            // Encryption is deterministic, so encrypted text can serve as a lookup key in JSON and
            // SQL.
            Assert.Equal(enc, AES256Cipher.encryptString("Bank+[category]"));
            Assert.NotEqual(enc, AES256Cipher.encryptString("Bank"));
            Assert.Equal("Bank+[category]", AES256Cipher.decryptString(enc));
        }

        [Fact]
        public void PasswordCipherRoundTripsAndRefusesOtherKeys()
        {
            var cipher = new AES256CipherWithArg("secret");
            string inner = AES256Cipher.encryptString("user@example.com");
            // Two layers: the inner one under the app key, the outer one under the user's
            // password.
            string outer = cipher.encryptString(inner);
            Assert.Equal(outer, new AES256CipherWithArg("secret").encryptString(inner));
            Assert.Equal(inner, cipher.decryptString(outer));

            // A wrong password, the other layer's key and non-ciphertext all read as null.
            Assert.Null(new AES256CipherWithArg("wrong").decryptString(outer));
            // Neither key opens the other key's layer.
            Assert.Null(AES256Cipher.decryptString(outer));
            Assert.Null(cipher.decryptString(inner));
            Assert.Null(cipher.decryptString(null));
            Assert.Null(cipher.decryptString("not base64!"));
            Assert.Null(cipher.decryptString(DBUtil.ENC_EMPTY));
        }

        /// <summary>
        /// Text that parses as a number is returned unchanged, leading space included; anything
        /// else, including an eleven-digit value, falls back to "1".
        /// </summary>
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
