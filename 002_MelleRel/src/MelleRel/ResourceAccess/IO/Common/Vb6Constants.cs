/*
 * Holds the text forms of false ("0") and true ("-1") that ValueConverter accepts.
 */
namespace MelleRel.ResourceAccess.IO.Common
{
    internal class Vb6Constants
    {
        public const string VbFalse = "0";

        public const string VbTrue = "-1";
    }
}
