/*
 * Declares an empty File class with no members.
 */
namespace LegacySystem.IO
{
    public class File
    {
    }
}
