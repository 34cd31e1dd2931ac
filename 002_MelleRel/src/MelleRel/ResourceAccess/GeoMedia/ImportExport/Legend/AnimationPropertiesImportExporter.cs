using System.Collections.Generic;

using MelleRel.DomainModel.Legend;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend.Converter;

using Intergraph.GeoMedia.PView;

using AnimationProperty = MelleRel.DomainModel.Legend.AnimationProperty;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    /// <summary>
    /// Implements the import and export of the animation properties of a style property between the GeoMedia and DomainModel.
    /// </summary>
    public class AnimationPropertiesImportExporter : IAnimationPropertiesImportExporter
    {
        /// <summary>
        /// Exports the specified GeoMedia animation properties.
        /// </summary>
        /// <param name="geoMediaAnimationProperties">The GeoMedia animation properties of a style property.</param>
        /// <returns></returns>
        public List<AnimationProperty> Export(AnimationProperties geoMediaAnimationProperties)
        {
            // The result is empty, never null, when the GeoMedia collection has no items.
            List<AnimationProperty> animationProperties = new List<AnimationProperty>();
            // This collection is indexed from 0 to Count - 1, unlike the legend entry collections,
            // which are walked from 1.
            for (int i = 0; i < geoMediaAnimationProperties.Count; i++)
            {
                Intergraph.GeoMedia.PView.AnimationProperty geoMediaAnimationProperty = geoMediaAnimationProperties[i];
                // The domain model holds the value in a ValueAdapter. GetRealValue turns it back
                // into the raw value on import.
                animationProperties.Add(new AnimationProperty
                {
                    Name = geoMediaAnimationProperty.Name,
                    ValueDefinition = new ValueAdapter(geoMediaAnimationProperty.Value),
                    Expression = geoMediaAnimationProperty.Expression,
                    TransitionInterval = geoMediaAnimationProperty.TransitionInterval,
                    TransitionType = geoMediaAnimationProperty.TransitionType.ToDomainModelEnum()
                });
            }

            return animationProperties;
        }

        /// <summary>
        /// Imports the animation properties into the GeoMedia animation properties of a style property.
        /// </summary>
        /// <param name="animationPropertiesToBeSaved">The animation properties to be saved.</param>
        /// <param name="geoMediaAnimationProperties">The GeoMedia animation properties of a style property.</param>
        public void Import(List<AnimationProperty> animationPropertiesToBeSaved, AnimationProperties geoMediaAnimationProperties)
        {
            // Import only adds. Properties already in the GeoMedia collection are not removed, so
            // importing into a non-empty collection extends it.
            foreach (var animationProperty in animationPropertiesToBeSaved)
            {
                Intergraph.GeoMedia.PView.AnimationProperty geoMediaAnimationProperty = geoMediaAnimationProperties.Add(animationProperty.Name);
                // A missing ValueDefinition is written as a null value.
                geoMediaAnimationProperty.Value = animationProperty.ValueDefinition?.GetRealValue();
                geoMediaAnimationProperty.Expression = animationProperty.Expression;
                geoMediaAnimationProperty.TransitionInterval = animationProperty.TransitionInterval;
                geoMediaAnimationProperty.TransitionType = animationProperty.TransitionType.ToGeoMediaConstant();
            }
        }
    }
}
