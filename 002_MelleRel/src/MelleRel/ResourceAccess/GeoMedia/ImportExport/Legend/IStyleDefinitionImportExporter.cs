/*
 * Converts a style definition and, recursively, the definitions nested in it between GeoMedia and
 * the domain model.
 */
using Intergraph.GeoMedia.PView;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    public interface IStyleDefinitionImportExporter
    {
        DomainModel.Legend.StyleDefinition ExportRecursively(StyleDefinition geoMediaStyleDefinition);

        StyleDefinition ImportRecursively(DomainModel.Legend.StyleDefinition style);
    }
}
