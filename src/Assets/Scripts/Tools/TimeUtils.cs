/*
 * Static helper class that supplies time text to callers.
 */
namespace Assets.Scripts.Tools
{
    class TimeUtils
    {
        public static string getTime()
        {
            return string.Empty;
        }
    }

}
