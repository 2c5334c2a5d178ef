namespace CalraDex
{
    /// <summary>
    /// The app-wide cipher: AES256CipherWithArg under the program's own key, for titles,
    /// categories, field names and the inner layer of IDs and passwords.
    /// </summary>
    public static class AES256Cipher
    {
        private static readonly AES256CipherWithArg CIPHER = new AES256CipherWithArg("CalraDex-7f3c91d2-common-key");

        public static string encryptString(string plain)
        {
            return CIPHER.encryptString(plain);
        }

        public static string decryptString(string base64String)
        {
            return CIPHER.decryptString(base64String);
        }
    }
}
