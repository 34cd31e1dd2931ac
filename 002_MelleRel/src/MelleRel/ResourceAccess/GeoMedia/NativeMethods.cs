/*
 * Declares one native cdecl entry point, taking no arguments and returning an int, in an external
 * helper library.
 */
using System.Runtime.InteropServices;

namespace MelleRel.ResourceAccess.GeoMedia;

internal class NativeMethods
{
    #region Methods

    [DllImport("NORBEMEX_ET_HelpTools.dll", EntryPoint = "?NORBEMEX_ET_Translator_GetDialogLocale@@YAJXZ", CallingConvention = CallingConvention.Cdecl)]
    internal static extern int NORBEMEX_ET_Translator_GetDialogLocale();

    #endregion
}
