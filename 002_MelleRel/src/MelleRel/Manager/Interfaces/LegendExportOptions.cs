/*
 * Carries the settings for one legend export, each fixed at construction: the legend file name,
 * whether only visible entries are exported, whether entries become a template, and whether
 * referenced queries go to a second file. The six-argument constructor sets all of them. The
 * three-argument one leaves QueryFileName and AvLegalStateAbbreviation unset and turns referenced
 * query export off.
 */
using MelleRel.DomainModel;

namespace MelleRel.Manager.Interfaces
{
    public class LegendExportOptions
    {
        public LegendExportOptions(string legendFileName, bool exportOnlyVisibleLegendEntries, bool createTemplateForAvEntries, bool includeReferencedQueryExport, string queryFileName, LegalStateAbbreviation legalStateAbbreviation)
        {
            LegendFileName = legendFileName;
            ExportOnlyVisibleLegendEntries = exportOnlyVisibleLegendEntries;
            CreateTemplateForAvEntries = createTemplateForAvEntries;
            IncludeReferencedQueryExport = includeReferencedQueryExport;
            QueryFileName = queryFileName;
            AvLegalStateAbbreviation = legalStateAbbreviation;
        }

        public LegendExportOptions(string legendFileName, bool exportOnlyVisibleLegendEntries, bool createLegendTemplate)
        {
            LegendFileName = legendFileName;
            ExportOnlyVisibleLegendEntries = exportOnlyVisibleLegendEntries;
            // Template creation can be switched on here while AvLegalStateAbbreviation stays
            // unset, and ExportLegend then hands that unset value to the template converter.
            CreateTemplateForAvEntries = createLegendTemplate;
            IncludeReferencedQueryExport = false;
        }

        public string LegendFileName { get; private set; }
        public string QueryFileName { get; private set; }
        public LegalStateAbbreviation AvLegalStateAbbreviation { get; }
        public bool ExportOnlyVisibleLegendEntries
        {
            get; private set; }
        public bool CreateTemplateForAvEntries { get; private set; }
        public bool IncludeReferencedQueryExport { get; }

        public override string ToString()
        {
            return $"LegendFile: {LegendFileName}, QueryFileName: {QueryFileName}, OnlyVisible: {ExportOnlyVisibleLegendEntries}, CreateTemplate {CreateTemplateForAvEntries}, IncludeReferencedQueries {IncludeReferencedQueryExport}";
        }
    }
}
