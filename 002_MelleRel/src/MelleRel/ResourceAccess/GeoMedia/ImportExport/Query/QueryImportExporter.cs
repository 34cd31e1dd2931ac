/*
 * Converts GeoMedia queries to domain Query objects and back. Export copies the name, description
 * and two extended properties, then exports the query's recordset through the allocator's
 * pipe-only lookup. Import builds a recordset from the domain input through the allocator's
 * importer and picks the folder name. It then replaces any same-named query in the folder, adds
 * the new one and writes the extended properties onto it.
 */
using System;
using MelleRel.DomainModel.Query;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Pipes;
using MelleRel.ResourceAccess.GeoMedia.ImportExport.Query.Allocator;
using Intergraph.GeoMedia.GDO;
using Intergraph.GeoMedia.PClient;
using Intergraph.GeoMedia.PDBPipe;
using GRecordset = Intergraph.GeoMedia.GDO.GRecordset;

namespace MelleRel.ResourceAccess.GeoMedia.ImportExport.Query
{
    internal class QueryImportExporter : PipelineImportExporterBase, IQueryImportExporter
    {
        private const string AmtQueryGroupPropertyName = "AMTQUERYGROUP";
        private readonly IGeoMediaQueryFolderResourceAccess _queryFolderResourceAccess;
        private readonly QueryInputPipelineImportExportAllocator
            _queryInputPipelineImportExportAllocator;


        public QueryImportExporter(IGeoMediaQueryFolderResourceAccess queryFolderResourceAccess,
            QueryInputPipelineImportExportAllocator queryInputPipelineImportExportAllocator)
        {
            _queryFolderResourceAccess = queryFolderResourceAccess;
            _queryInputPipelineImportExportAllocator = queryInputPipelineImportExportAllocator;
        }

        public PipelineBase ExportRecursive(object geoMediaPipelineObject)
        {
            var query = geoMediaPipelineObject as Intergraph.GeoMedia.PDBPipe.Query;

            return ExportRecursive(query);
        }

        /// <summary>
        /// Delegates to the allocator so cached run state is dropped between runs.
        /// </summary>
        public void ClearRunCache()
        {
            _queryInputPipelineImportExportAllocator.ClearRunCaches();
        }

        /// <summary>
        /// Returns the imported recordset, whose "Name" extension is read as the GeoMedia query
        /// stored in the folder.
        /// </summary>
        public GRecordset ImportPipeRecursive(DomainModel.Query.Query pipeToImport, string queryName)
        {
            GRecordset recordSetFromXml =
                _queryInputPipelineImportExportAllocator.GetImporter(pipeToImport.Input.GetType())
                    .ImportRecursive(pipeToImport.Input,
                _queryInputPipelineImportExportAllocator, pipeToImport.Name);

            var importedQuery = recordSetFromXml.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

            string queryNameToImport = pipeToImport.Name;

            // The domain name is kept unless the input is a NorbemexProPipe whose imported query
            // has its own non-empty, different name. Example: pipe named "B" imports as query "A",
            // so the folder entry is "A".
            if (pipeToImport.Input is NorbemexProPipe && !string.IsNullOrEmpty(importedQuery.Name) && importedQuery.Name != pipeToImport.Name)
            {
                queryNameToImport = importedQuery.Name;
            }

            // Any existing query with the chosen name is removed first, so the import replaces it
            // rather than adding a second entry.
            var queryToDelete = _queryFolderResourceAccess.LoadQueryFromFolder(queryNameToImport);

            if (queryToDelete != null)
            {
                Log.Info("Remove the query "+queryToDelete.Name + " as it will be replaced with new one from import.");
                _queryFolderResourceAccess.RemoveQueryFromFolder(queryNameToImport);
            }

            importedQuery.Name = queryNameToImport;
            importedQuery.Description = pipeToImport.Description;

            _queryFolderResourceAccess.AddQueryToFolder(importedQuery);

            // These run after the query is added to the folder; null or empty values are skipped
            // and leave the property unset.
            SetExtendedProperty(recordSetFromXml, AmtQueryGroupPropertyName, pipeToImport.QueryGroup);
            SetExtendedProperty(recordSetFromXml, ControlProgIdPropertyName, pipeToImport.ControlPropertyId);

            return recordSetFromXml;
        }

        /// <summary>
        /// Does nothing when the value is null or empty, or when the recordset's "Name" extension
        /// is not a query.
        /// </summary>
        private static void SetExtendedProperty(GRecordset recordSet, string property, string propertyValue)
        {
            if (!string.IsNullOrEmpty(propertyValue))
            {
                var query = recordSet.GetExtension("Name") as Intergraph.GeoMedia.PDBPipe.Query;

                if (query != null)
                {
                    ((object)query.PropertySet as Intergraph.GeoMedia.PClient.ExtendedPropertySet).SetValue(property, propertyValue);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the property set is null or reading throws; the exception
        /// is logged. A non-string value comes back as null through the as-cast.
        /// </summary>
        private string GetExtendedProperty(Intergraph.GeoMedia.PDBPipe.Query query, string propertyName)
        {
            try
            {
                Intergraph.GeoMedia.PDBPipe.ExtendedPropertySet propertySet = query.PropertySet;

                if (propertySet != null)
                {
                    return propertySet.GetValue(propertyName) as string;
                }
            }
            catch (Exception)
            {
                Log.Error("Query does not have an extended property "+propertyName);
            }

            return string.Empty;
        }

        private PipelineBase ExportRecursive(Intergraph.GeoMedia.PDBPipe.Query geoMediaPipelineObject)
        {
            var queryToReturn = new DomainModel.Query.Query
                {
                    Description = geoMediaPipelineObject.Description,
                    Name = geoMediaPipelineObject.Name,
                    QueryGroup = GetExtendedProperty(geoMediaPipelineObject, AmtQueryGroupPropertyName),
                    ControlPropertyId = GetExtendedProperty(geoMediaPipelineObject, ControlProgIdPropertyName)
                };

            GRecordset recordset =
                geoMediaPipelineObject.Recordset as GRecordset;

            // GetPipeOnlyExporter skips the query-reference check, so the query's own recordset is
            // exported as pipes; it throws ImportException when no exporter matches.
            PipelineBase domainModelInput =
                _queryInputPipelineImportExportAllocator.GetPipeOnlyExporter(recordset)
                    .ExportRecursive(recordset, _queryInputPipelineImportExportAllocator);

            queryToReturn.Input = domainModelInput;

            return queryToReturn;
        }
    }
}
