/*
 * Holds the outcome of loading one file: the successfully imported items and references to the
 * failed ones. The constructor rejects an error list that holds any entry not in the Failed state;
 * a null list is accepted and stored as null. CachedItems can be replaced later, whereas the file
 * name and errors cannot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Reporting.Enums;

namespace MelleRel.DomainModel.Query
{
    internal class DataLoadCache
    {
        public DataLoadCache(string fileName, List<QueryImportData> successfulItems, List<ProcessedItemReference> errorItems)
        {
            FileName = fileName;
            CachedItems = successfulItems;
            if (errorItems != null)
            {
                if (errorItems.Any(ei => ei.State != ProcessedItemState.Failed))
                {
                    throw new ArgumentException("Argument errorItems contains items with different state then failed. This is not allowed.");
                }
            }
            CachedErrors = errorItems;
        }

        public string FileName { get; private set; }

        public List<QueryImportData> CachedItems { get; set; }

        public List<ProcessedItemReference> CachedErrors { get; private set; }
    }
}
