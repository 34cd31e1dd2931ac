namespace MelleRel.Ui.Core
{
    /// <summary>
    /// Keys of the data that the pages of a wizard hand on to each other through their
    /// <see cref="WizardNavigationViewModel"/>.
    /// </summary>
    public enum UseCaseRelatedDataKey
    {
        LegendFile,
        QueryFile,
        IncludeReferencedQueryExport,
        ExportOnlyVisibleLegends,
        CreateTemplateForAvEntries,
        LegalAbbreviations,
        Variables,
        DataToImport,
        Configuration,
        SelectedConfigurationPath,
        ImportScaleToValue,
        ObjectQueryAssignments,
        DeleteExistingLegendEntries,
        AddNewEntriesAtEnd,
        DisplayOffForEmptyEntries,
        IncludeReferencedQueryImport,
        ModifyingImportConfigurationName,
        QueryNameSelection
    }
}
