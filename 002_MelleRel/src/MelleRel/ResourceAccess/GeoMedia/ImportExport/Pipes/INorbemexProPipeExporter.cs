/*
 * Gives the NorbemexPro pipe type name that an exporter stands for.
 */
namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes
{
    internal interface INorbemexProPipeExporter
    {
        string NorbemexProPipeTypeName { get; }
    }
}
