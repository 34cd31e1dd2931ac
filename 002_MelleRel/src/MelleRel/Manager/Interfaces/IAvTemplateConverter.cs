/*
 * Declares the export file kinds and a contract for converting legend entries to and from template
 * entries using a legal-state abbreviation. The contract also covers deriving query names for
 * exported entries and recognizing template entry names.
 */
using System.Collections.Generic;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Legend;
using MelleRel.DomainModel.Legend.Configuration;

namespace MelleRel.Manager.Interfaces
{
    public enum ExportFileType { OldQueryFile, NewQueryFile, NewLegendFile, OldLegendFile }

    public interface IAvTemplateConverter
    {
        List<LegendEntryBase> FromEntriesToTemplate(List<LegendEntryBase> legendEntriesToConvert, LegalStateAbbreviation avLegalStateAbbreviation);
        /// <summary>
        /// Takes the scale value, the import configuration and object-to-query regex assignments
        /// alongside the template entries it converts.
        /// </summary>
        List<LegendEntryBase> FromTemplateToEntries(int scaleToValue, List<LegendEntryBase> templateEntries, ImportConfiguration importConfig, List<ObjectQueryAssignments> objectQueryAssignmentConfiguration);
        List<string> DetermineQueryNames(List<LegendEntryBase> exportedLegendEntries, LegalStateAbbreviation avLegalStateAbbreviation);
        bool IsTemplateEntryName(string name);
    }
}
