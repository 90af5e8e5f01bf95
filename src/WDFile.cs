/*
 * getTempDir returns a fixed empty string, and the constructor does nothing.
 */
namespace HRT2
{
    class WDFile
    {
        public static string getTempDir()
        {
            return "";
        }

        public WDFile()
        {
        }
    }
}
