/*
 * Carries four database version flags, each starting true until a caller sets it otherwise.
 */
namespace CalraDex
{
    class DBVersionPkg
    {
        public bool isUpperV4 = true;
        public bool isUpperV5 = true;
        public bool isUpperV6 = true;
        public bool isUpperV9 = true;
        public DBVersionPkg()
        {
        }
    }
}
