/*
 * Declares the Legend Manager's operations on query files and legends: validating and reading
 * query files, saving, importing and exporting queries, exporting a legend, importing one from a
 * file or from a configuration, and listing the available query names.
 */
using System.Collections.Generic;
using MelleRel.DomainModel.Legend.Configuration;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Variable;

namespace MelleRel.Manager.Interfaces
{
    public interface ILegendManager
    {
        VariableSection GetVariableSection(string filePath, ExportFileType exportFileType);

        ExportFileType ValidateQueryFile(string filePath);

        ExportFileType ValidateLegendFile(string filePath);

        RequestResult<QueryImportData> ReadQueryFile(string filePath, VariableSection existingVariablesToUse);

        List<ProcessedItemReference> SaveQueries(List<QueryImportData> queryData);

        List<ProcessedItemReference> ImportQueries(string filePath);

        List<ProcessedItemReference> ExportQueries(string filePath, List<string> selectedQueryNames);

        List<ProcessedItemReference> ExportLegend(LegendExportOptions exportOptions);

        ILegendSaveScope ImportLegend(string legendFile, LegendImportOptions importOptions);

        /// <summary>
        /// This overload takes no legend file; the legend comes from a scale value, an import
        /// configuration and object-to-query assignments.
        /// </summary>
        ILegendSaveScope ImportLegend(int scaleToValue, ImportConfiguration importConfig, LegendImportOptions importOptions, List<ObjectQueryAssignments> objectQueryAssignmentConfiguration);

        /// <summary>
        /// Expects the save scope that one of the ImportLegend overloads returned.
        /// </summary>
        void RollbackLegendImport(ILegendSaveScope saveScope);

        List<string> GetAllAvailableQueryNames();
    }
}
