/*
 * Holds shared marker strings as static fields; instances carry no state of their own.
 */
namespace CalraDex
{
    class Const
    {
        public Const()
        {
        }

        public static string KUGIRI = "###ONLY_NEW_VERSION###";
        public static string NOT_SHOW = "###NOT_SHOW###";
        public static string NO_UPDATEDDATETIME = "---";
    }
}
