/*
 * Converts style properties between GeoMedia and the domain model; each call is handed the style
 * definition import/exporter to use instead of the converter holding its own.
 */
using System.Collections.Generic;
using Intergraph.GeoMedia.PView;
using StyleProperty = MelleRel.DomainModel.Legend.StyleProperty;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    public interface IStylePropertiesImportExporter
    {
        List<StyleProperty> Export(StyleProperties geoMediaStyleProperties, IStyleDefinitionImportExporter styleDefinitionImportExporter);

        void Import(List<StyleProperty> stylePropertiesToBeSaved, StyleProperties geoMediaStyleProperties, IStyleDefinitionImportExporter styleDefinitionImportExporter);
    }
}
