using System;
using System.Collections.Generic;

using MelleRel.DomainModel.Legend;

using Intergraph.GeoMedia.PView;

using StyleProperty = MelleRel.DomainModel.Legend.StyleProperty;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    /// <summary>
    /// Implements the import and export methods for <see cref="StyleProperty"/> between the GeoMedia and DomainModel.
    /// </summary>
    public class StylePropertiesImportExporter : IStylePropertiesImportExporter
    {
        private readonly IAnimationPropertiesImportExporter _animationPropertiesImportExporter;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="StylePropertiesImportExporter"/> class
        /// </summary>
        /// <param name="animationPropertiesImportExporter"></param>
        public StylePropertiesImportExporter(
            IAnimationPropertiesImportExporter animationPropertiesImportExporter)
        {
            _animationPropertiesImportExporter = animationPropertiesImportExporter ??
                                                 throw new ArgumentNullException(
                                                     nameof(animationPropertiesImportExporter));
        }

        /// <summary>
        /// Exports the specified <see cref="StyleProperties"/>.
        /// Will export child <see cref="StyleProperty"/> as well.
        /// </summary>
        /// <param name="geoMediaStyleProperties">The GeoMedia style properties.</param>
        /// <param name="styleDefinitionImportExporter">The style definition import exporter.</param>
        /// <returns></returns>
        public List<StyleProperty> Export(StyleProperties geoMediaStyleProperties,
            IStyleDefinitionImportExporter styleDefinitionImportExporter)
        {
            List<StyleProperty> styleProperties = new List<StyleProperty>();
            // StyleProperties is indexed from 0 to Count-1.
            for (int i = 0; i < geoMediaStyleProperties.Count; i++)
            {
                Intergraph.GeoMedia.PView.StyleProperty geoMediaStyleProperty = geoMediaStyleProperties[i];
                StyleProperty styleProperty = new StyleProperty
                {
                    Name = geoMediaStyleProperty.Name,
                    Expression = geoMediaStyleProperty.Expression
                };

                // A value that is itself a GeoMedia StyleDefinition becomes a domain
                // StyleDefinition through the shared exporter. Every other value is wrapped in a
                // ValueAdapter. Import relies on ValueDefinition only ever holding one of these
                // two types.
                if (geoMediaStyleProperty.Value is Intergraph.GeoMedia.PView.StyleDefinition style)
                {
                    DomainModel.Legend.StyleDefinition styleDefinition =
                        styleDefinitionImportExporter.ExportRecursively(style);

                    styleProperty.ValueDefinition = styleDefinition;
                }
                else
                {
                    styleProperty.ValueDefinition = new ValueAdapter(geoMediaStyleProperty.Value);
                }

                // Animations are exported for every property, whether its value is a nested style
                // or a plain value.
                var animations = _animationPropertiesImportExporter.Export(geoMediaStyleProperty.AnimationProperties);
                styleProperty.AnimationProperties = animations;

                styleProperties.Add(styleProperty);
            }

            return styleProperties;
        }

        /// <summary>
        /// Import a <see cref="StyleProperty"/>.
        /// Will import child <see cref="StyleProperty"/> as well.
        /// </summary>
        /// <param name="stylePropertiesToBeSaved">The style properties to be saved.</param>
        /// <param name="geoMediaStyleProperties">The GeoMedia style properties.</param>
        /// <param name="styleDefinitionImportExporter">The style definition import exporter.</param>
        public void Import(
            List<StyleProperty> stylePropertiesToBeSaved, StyleProperties geoMediaStyleProperties,
            IStyleDefinitionImportExporter styleDefinitionImportExporter)
        {
            foreach (var styleProperty in stylePropertiesToBeSaved)
            {
                // Every domain property adds one new GeoMedia entry by name. Unlike
                // PropertySetImportExporter.Import, no existing entry is looked up, so repeated
                // names add repeated entries.
                Intergraph.GeoMedia.PView.StyleProperty geoMediaStyleProperty = geoMediaStyleProperties.Add(styleProperty.Name);
                geoMediaStyleProperty.Expression = styleProperty.Expression;

                // A nested StyleDefinition is rebuilt as a GeoMedia StyleDefinition through the
                // shared importer, recursing through further nested styles.
                if (styleProperty.ValueDefinition is DomainModel.Legend.StyleDefinition styleDefinition)
                {
                    Intergraph.GeoMedia.PView.StyleDefinition geoMediaStyle =
                        styleDefinitionImportExporter.ImportRecursively(styleDefinition);

                    geoMediaStyleProperty.Value = geoMediaStyle;
                }
                else
                {
                    // Anything that is not a StyleDefinition must be a ValueAdapter. Any other
                    // type makes this cast throw InvalidCastException, and a null ValueDefinition
                    // fails on GetRealValue.
                    geoMediaStyleProperty.Value = ((ValueAdapter)styleProperty.ValueDefinition).GetRealValue();
                }

                // Animations are imported after the value is set, onto the entry just added.
                _animationPropertiesImportExporter.Import(styleProperty.AnimationProperties,
                    geoMediaStyleProperty.AnimationProperties);
            }
        }
    }
}
