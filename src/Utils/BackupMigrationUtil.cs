/*
 * Declares an empty class; it has no fields, methods or other members.
 */
namespace CalraDex.Utils
{
    class BackupMigrationUtil
    {
    }
}
