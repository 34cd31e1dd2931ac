/*
 * Converts trees of style definitions between GeoMedia PView StyleDefinition objects and domain
 * model StyleDefinitions, in both directions. Export builds a domain node holding the name and
 * then passes the node's properties to the style-properties exporter together with this instance.
 * That exporter calls ExportRecursively for any property value that is itself a style definition.
 * Export then recurses into the child definitions. Import mirrors these steps: it creates each
 * GeoMedia definition through the application's CreateService and appends imported children to the
 * parent's collection. The two exporters call into each other, so the recursion depth follows how
 * deeply the style tree nests.
 */
using System;
using System.Collections.Generic;

using Intergraph.GeoMedia.GeoMedia;
using Intergraph.GeoMedia.PView;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    /// <summary>
    /// Import and export <see cref="StyleDefinition"/> from the GeoMedia API.
    /// </summary>
    public class StyleDefinitionImportExporter : IStyleDefinitionImportExporter
    {
        private readonly Application _application;
        private readonly IStylePropertiesImportExporter _stylePropertyImportExporter;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="StyleDefinitionImportExporter"/> class
        /// </summary>
        /// <param name="application"></param>
        /// <param name="stylePropertyImportExporter"></param>
        public StyleDefinitionImportExporter(
            Application application,
            IStylePropertiesImportExporter stylePropertyImportExporter)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            _stylePropertyImportExporter = stylePropertyImportExporter ??
                                           throw new ArgumentNullException(nameof(stylePropertyImportExporter));
        }

        /// <summary>
        /// Export the GeoMedia <see cref="StyleDefinition"/> with all containing sub <see cref="StyleDefinition"/>s.
        /// </summary>
        /// <param name="geoMediaStyleDefinition">GeoMedia style definition to export</param>
        /// <returns></returns>
        public DomainModel.Legend.StyleDefinition ExportRecursively(StyleDefinition geoMediaStyleDefinition)
        {
            DomainModel.Legend.StyleDefinition styleDefinition = new DomainModel.Legend.StyleDefinition
            {
                Name = geoMediaStyleDefinition.Name
            };

            // Passing this lets the property exporter come back into ExportRecursively for
            // property values that are nested style definitions.
            List<DomainModel.Legend.StyleProperty> properties = _stylePropertyImportExporter.Export(geoMediaStyleDefinition.StyleProperties, this);
            styleDefinition.StyleProperties = properties;

            // Children are exported after the properties, and each child goes through
            // ExportRecursively, so a tree three levels deep produces three nested calls.
            List<DomainModel.Legend.StyleDefinition> subStyleDefinitions =
                this.ExportSubStyleDefinitions(geoMediaStyleDefinition.StyleDefinitions);
            styleDefinition.StyleDefinitions = subStyleDefinitions;

            return styleDefinition;
        }

        /// <summary>
        /// Import a StyleDefintion and all containing StyleDefinitions into a GeoMedia StyleDefintion.
        /// </summary>
        /// <param name="style">The style to import.</param>
        /// <returns></returns>
        public StyleDefinition ImportRecursively(DomainModel.Legend.StyleDefinition style)
        {
            // A null style produces null rather than an empty GeoMedia definition.
            if (style == null)
            {
                return null;
            }

            // Every imported node is a new GeoMedia object from the application service; no
            // existing definition is reused or merged into.
            StyleDefinition geoMediaStyleDefinition = _application.CreateService("GeoMedia.StyleDefinition") as StyleDefinition;
            geoMediaStyleDefinition.Name = style.Name;

            _stylePropertyImportExporter.Import(style.StyleProperties, geoMediaStyleDefinition.StyleProperties, this);

            // Children are appended to the new definition's own StyleDefinitions collection, which
            // builds the GeoMedia tree from the top down.
            this.ImportSubStyleDefinitions(style.StyleDefinitions, geoMediaStyleDefinition.StyleDefinitions);

            return geoMediaStyleDefinition;
        }

        private List<DomainModel.Legend.StyleDefinition> ExportSubStyleDefinitions(
            StyleDefinitions styleDefinitions)
        {
            List<DomainModel.Legend.StyleDefinition> subStyleDefinitions =
                new List<DomainModel.Legend.StyleDefinition>();

            // Indexing starts at zero and runs to Count minus one; with Count 3 it reads [0], [1]
            // and [2]. An empty collection returns an empty list, not null.
            for (int i = 0; i < styleDefinitions.Count; i++)
            {
                DomainModel.Legend.StyleDefinition styleDefinition =
                    this.ExportRecursively(styleDefinitions[i]);

                subStyleDefinitions.Add(styleDefinition);
            }

            return subStyleDefinitions;
        }

        private void ImportSubStyleDefinitions(
            List<DomainModel.Legend.StyleDefinition> styleDefinitions,
            StyleDefinitions geoMediaStyleDefinitions)
        {
            // Children are appended in list order, so the GeoMedia collection keeps the order of
            // the domain model.
            foreach (var styleDefinition in styleDefinitions)
            {
                StyleDefinition geoMediaStyleDefinition = this.ImportRecursively(styleDefinition);
                geoMediaStyleDefinitions.Append(geoMediaStyleDefinition);
            }
        }
    }
}
