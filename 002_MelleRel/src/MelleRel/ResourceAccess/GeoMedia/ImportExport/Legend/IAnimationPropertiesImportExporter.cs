/*
 * Converts a style property's animation properties between GeoMedia and the domain model; the
 * shown implementation's Import appends each one with Add and keeps existing entries.
 */
using System.Collections.Generic;
using Intergraph.GeoMedia.PView;
using AnimationProperty = MelleRel.DomainModel.Legend.AnimationProperty;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    public interface IAnimationPropertiesImportExporter
    {
        List<AnimationProperty> Export(AnimationProperties geoMediaAnimationProperties);

        void Import(List<AnimationProperty> animationPropertiesToBeSaved, AnimationProperties geoMediaAnimationProperties);
    }
}
