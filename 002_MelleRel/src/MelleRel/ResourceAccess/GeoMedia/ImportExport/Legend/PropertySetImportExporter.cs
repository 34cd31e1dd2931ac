using System;
using System.Collections.Generic;

using MelleRel.DomainModel.Legend;

using Intergraph.GeoMedia.PDBPipe;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Legend
{
    /// <summary>
    /// Implements the import and export methods between the GeoMedia and DomainModel world
    /// </summary>
    public class PropertySetImportExporter : IPropertySetImportExporter
    {
        private Intergraph.GeoMedia.GeoMedia.Application _geoMediaApplication;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="PropertySetImportExporter"/> class
        /// </summary>
        /// <param name="geoMediaApplication">GeoMedia application.</param>
        public PropertySetImportExporter(Intergraph.GeoMedia.GeoMedia.Application geoMediaApplication)
        {
            _geoMediaApplication = geoMediaApplication ?? throw new ArgumentNullException(nameof(geoMediaApplication));
        }

        /// <summary>
        /// Exports the specified GeoMedia properties.
        /// </summary>
        /// <param name="geoMediaProperties">The GeoMedia properties.</param>
        /// <returns></returns>
        public List<PropertySet> Export(IGMProperties geoMediaProperties)
        {
            List<PropertySet> propertySets = new List<PropertySet>();

            // IGMProperties is read 1-based here, from 1 to Count inclusive. The style collections
            // in this folder are read from 0 instead, so the bounds can't be shared between them.
            for (int i = 1; i <= geoMediaProperties.Count; i++)
            {
                GMProperty geoMediaProperty = geoMediaProperties[i];

                PropertySet property = new PropertySet
                {
                    Name = geoMediaProperty.Name,
                    ValueDefinition = new ValueAdapter(geoMediaProperty.Value)
                };

                propertySets.Add(property);
            }

            return propertySets;
        }

        /// <summary>
        /// Imports the specified property set.
        /// </summary>
        /// <param name="propertySet">The property set.</param>
        /// <param name="propertySetToAppendImportedData">The property set to append imported data.</param>
        public void Import(List<PropertySet> propertySet, IGMProperties propertySetToAppendImportedData)
        {
            foreach (PropertySet property in propertySet)
            {
                // If CreateService returns anything other than a GMProperty, the as-cast yields
                // null and the next line throws. The new object carries the name and value, and is
                // only appended when the name is absent.
                GMProperty geoMediaProperty = _geoMediaApplication.CreateService("GeoMedia.GMProperty") as GMProperty;
                geoMediaProperty.Name = property.Name;
                geoMediaProperty.Value = property.ValueDefinition.GetRealValue();

                // A name already present gets its value overwritten instead of a second entry.
                // When the input repeats a name, the last occurrence wins.
                if (this.IndexOfProperty(propertySetToAppendImportedData, geoMediaProperty.Name) == -1)
                {
                    propertySetToAppendImportedData.Append(geoMediaProperty);
                }
                else
                {
                    propertySetToAppendImportedData[geoMediaProperty.Name].Value = geoMediaProperty
                                                                                                .Value;
                }
            }
        }

        /// <summary>
        /// Gets the index of a property by its name in the specified property list.
        /// </summary>
        /// <param name="propertySetToAppendImportedData">The propertySet to append imported data.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public int IndexOfProperty(IGMProperties propertySetToAppendImportedData, string name)
        {
            // Returns the 1-based position of the first entry whose name matches exactly, using
            // case-sensitive ordinal comparison. Returns -1 when none matches or the collection is
            // empty, so a found index is never 0 or negative.
            for (int i = 1; i <= propertySetToAppendImportedData.Count; i++)
            {
                if (propertySetToAppendImportedData[i].Name == name)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
