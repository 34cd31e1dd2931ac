/*
 * Holds the fixed list of pipe type names that the NorbemexPro importers select by index, and a
 * rename rule for text pipe names.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    using System.Collections.Generic;

    internal class NorbemexProPipeHelper
    {
        /// <summary>
        /// Every "_txt" becomes "_txt2" unless "_txt2" already appears anywhere in the name:
        /// "a_txt" gives "a_txt2", while "a_txt_txt2" is returned unchanged.
        /// </summary>
        public static string ReplaceOldTextPipeNames(string pipeName)
        {
            string oldPipeName = "_txt";
            string newPipeName = "_txt2";
            string outputPipeName = pipeName;
            if (pipeName.Contains(oldPipeName) && !pipeName.Contains(newPipeName))
            {
                outputPipeName = pipeName.Replace(oldPipeName, newPipeName);
            }

            return outputPipeName;
        }

        /// <summary>
        /// A new list is built on each call. The subclass constructors index into it, so entries
        /// must only ever be appended and never reordered.
        /// </summary>
        public static List<string> GetAllNorbemexProPipeTypeNames()
        {
            return new List<string>
            {
                "LbIliPipe", // [0]
                "LbIliAltPipe", // [1]
                "LbTextPipe", // [2]
                "LbTextPipe2", // [3]
                "LbTextPipe2N", // [4]
                "LbTxtAltPipe", // [5]
                "PointPipe", // [6]
                "LbSymbolPipe", // [7]
                "LbMutnPipe", // [8]
                "UgSurfacePipe", // [9]
                "UgLinePipe", // [10]
                "LbTxtAltPipe2", // [11]
                "LbPointPipe", // [12]
            };
        }
    }
}
