/*
 * Converts GeoMedia property collections to domain model property sets and back; Import appends
 * into the given collection, and IndexOfProperty finds a property by name.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend;
using Intergraph.GeoMedia.PDBPipe;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    public interface IPropertySetImportExporter
    {
        List<PropertySet> Export(IGMProperties geoMediaProperties);

        void Import(List<PropertySet> propertySet, IGMProperties propertySetToAppendImportedData);

        int IndexOfProperty(IGMProperties propertySetToAppendImportedData, string name);
    }
}
