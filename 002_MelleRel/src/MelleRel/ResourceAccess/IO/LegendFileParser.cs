/*
 * Exports legend entries to an XML file and imports them from either that XML format or the old
 * text format. It also tells the two formats apart for the shared file type check. Export
 * serializes each entry separately into the container element and reports one processed item per
 * entry, with an error code for each entry that fails. Import picks the format by file extension:
 * XML entries are deserialized one by one, with failures collected as processed items. Old files
 * are header-checked and handed whole to the legend builder, which returns the entries and its own
 * errors.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.IO.Builder;
using log4net;
using MelleRel.DomainModel.Legend;
using MelleRel.Common;
using System.IO;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Reporting.Enums;

namespace MelleRel.ResourceAccess.IO
{
    public class LegendFileParser : FileHeaderParserBase, ILegendExchangeResourceAccess
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ILegendBuilder _legendBuilder;

        /// <summary>
        /// Old files whose version is at or above this value must carry the legend tag line; older
        /// versions are accepted with any tag line.
        /// </summary>
        private const string TagIntroductionVersion = "02-08-18.0.B";

        // legend export
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        private const string XsdNamespace = "http://www.w3.org/2001/XMLSchema";
        private const string XsiNamespacePrefix = "xsi";
        private const string XsdNamespacePrefix = "xsd";
        private const string LegendExportVersion = "1";

        /// <summary>
        /// The new format is .xml files with root LegendExport and container LegendEntries, used
        /// both for writing and for reading.
        /// </summary>
        public LegendFileParser(IFileAdapter fileAdapter, ILegendBuilder legendBuilder) : base(fileAdapter, ".xml", "LegendExport", "LegendEntries")
        {
            _legendBuilder = legendBuilder ?? throw new ArgumentNullException(nameof(legendBuilder));
        }

        public List<ProcessedItemReference> ExportLegendEntries(List<LegendEntryBase> exportableLegendEntries, string legendFileName)
        {
            var processedItemReferences = new List<ProcessedItemReference>();

            // The xsi and xsd prefixes are declared once on the root. When the file is saved with
            // OmitDuplicateNamespaces, the same declarations repeated on each serialized entry are
            // dropped.
            var rootNode = new XElement(RequiredRootNode, 
                new XAttribute(XNamespace.Xmlns + XsiNamespacePrefix, XsiNamespace),
                new XAttribute(XNamespace.Xmlns + XsdNamespacePrefix, XsdNamespace));
            
            rootNode.Add(new XElement("Version", LegendExportVersion));
            // The export time is written in UTC.
            rootNode.Add(new XElement("ExportDate", DateTime.UtcNow));

            var containerNode = new XElement(RequiredContainerNode);
            var serializer = new XmlSerializer(typeof(LegendEntryBase));
            foreach (var exportableLegendEntry in exportableLegendEntries)
            {
                try
                {
                    // Each entry is serialized to its own string and parsed back into an element,
                    // so a failure affects only that entry. A failed entry is left out of the
                    // file, but it still gets a processed item with error code 1404 and the file
                    // name.
                    using (var writer = new StringWriter())
                    {
                        serializer.Serialize(writer, exportableLegendEntry);
                        containerNode.Add(XElement.Parse(writer.ToString()));

                        var processedItemCategory = GetProcessedItemCategory(exportableLegendEntry);
                        processedItemReferences.Add(ProcessedItemReference.CreateProcessedItemReference(exportableLegendEntry.Name, processedItemCategory));
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error while exporting legendEntry " + exportableLegendEntry.Name, e);

                    var processedItemCategory = GetProcessedItemCategory(exportableLegendEntry);
                    processedItemReferences.Add(ProcessedItemReference.CreateProcessedItemReference(
                        exportableLegendEntry.Name, 
                        processedItemCategory, 
                        1404, 
                        legendFileName));
                }
            }

            rootNode.Add(containerNode);
            // The file is written even when some or all entries failed, with an empty container if
            // none succeeded.
            rootNode.Save(legendFileName, SaveOptions.OmitDuplicateNamespaces);

            return processedItemReferences;
        }

        /// <summary>
        /// Any category other than Display counts as a group entry.
        /// </summary>
        private ProcessedItemCategory GetProcessedItemCategory(LegendEntryBase legendEntry)
        {
            return legendEntry.Category == LegendCategory.Display ? 
                ProcessedItemCategory.LegendDisplayEntry : ProcessedItemCategory.LegendGroupEntry;
        }

        /// <summary>
        /// Without a variable section, an old-format file is parsed against an empty list of
        /// variable definitions.
        /// </summary>
        public RequestResult<LegendEntryBase> ImportLegendEntries(string legendFilePath)
        {
            return ImportLegendEntries(legendFilePath, null);
        }

        public RequestResult<LegendEntryBase> ImportLegendEntries(string legendFilePath, VariableSection variableSection)
        {
            RequestResult<LegendEntryBase> legendEntries = null;
            // This is the same case-sensitive extension test as in GetValidatedFileType, so both
            // agree on the format of a given path.
            if (legendFilePath.EndsWith(NewFileExtension))
            {
                legendEntries = TryParseNewLegendFile(legendFilePath);
            }
            else
            {
                legendEntries = TryParseOldLegendFile(legendFilePath, variableSection);
            }

            return legendEntries;
        }
        
        protected override ExportFileType ValidateOldFile(string filePath)
        {
            ValidateOldFileHeader(filePath);
            return ExportFileType.OldLegendFile;
        }

        protected override ExportFileType ValidateNewFile(XElement xmlDocument)
        {
            if (ValidateNewFileHeader(xmlDocument))
            {
                return ExportFileType.NewLegendFile;
            }

            throw new ParseException(1710);
        }

        /// <summary>
        /// Leading and trailing whitespace is trimmed from the tag line before comparing. Example:
        /// at or above the introduction version, the queries tag line throws 1708 and any other
        /// non-legend tag line throws 1709 with that line. Below that version, any tag line passes.
        /// </summary>
        protected override void ValidateFileVersion(FileVersion fileVersion, string appFileLine)
        {
            var introduction = new FileVersion(TagIntroductionVersion);
            if (fileVersion >= introduction
                && !appFileLine.Trim().Equals(NorbemexProLegends))
            {
                if (appFileLine.Trim().Equals(NorbemexProQueries))
                {
                    throw new ParseException(1708);
                }

                throw new ParseException(1709, appFileLine);
            }
        }

        private RequestResult<LegendEntryBase> TryParseNewLegendFile(string legendFileName)
        {

            var legendParseErrors = new List<ProcessedItemReference>();
            var legendEntriesInFile = new List<LegendEntryBase>();

            Log.Info("Parsing new legend file: " + legendFileName);

            XElement xmlDocument = XElement.Load(legendFileName);
            // If the root or container check fails, nothing is read and an empty result with no
            // errors is returned. GetValidatedFileType throws for such a file instead.
            if (ValidateNewFileHeader(xmlDocument))
            {
                var containerNode = xmlDocument.XPathSelectElement("//" + RequiredContainerNode);

                var serializer = new XmlSerializer(typeof(LegendEntryBase));
                // Only direct children of the container are treated as entries.
                foreach (XElement xmlElement in containerNode.Elements())
                {
                    try
                    {
                        using (var reader = new StringReader(xmlElement.ToString()))
                        {
                            var legendEntry = (LegendEntryBase)serializer.Deserialize(reader);
                            legendEntriesInFile.Add(legendEntry);
                        }
                    }
                    catch (Exception e)
                    {
                        // The name and category for the error come from the raw element, because
                        // the entry itself could not be built. A missing Name element gives a null
                        // name, and the entry counts as a group entry only when its Category
                        // attribute reads Group.
                        var failingEntry = xmlElement.Element("Name")?.Value;
                        Log.Error("Error while importing legendEntry with name " + failingEntry, e);
                        legendParseErrors.Add(ProcessedItemReference.CreateProcessedItemReference(
                            failingEntry,
                            xmlElement.Attribute(nameof(LegendEntryBase.Category))?.Value == nameof(LegendCategory.Group) ? ProcessedItemCategory.LegendGroupEntry : ProcessedItemCategory.LegendDisplayEntry,
                            1405,
                            legendFileName));
                    }
                }
            }

            return new RequestResult<LegendEntryBase>(legendEntriesInFile, legendParseErrors);
        }

        private RequestResult<LegendEntryBase> TryParseOldLegendFile(string legendFilePath,
            VariableSection variableSection)
        {
            var legendParseErrors = new List<ProcessedItemReference>();
            var legendEntriesInFile = new List<LegendEntryBase>();

            Log.Info("Parsing old legend file: " + legendFilePath);

            // A rejected version and tag line pair throws here, before the file content is read.
            var fileVersion = ValidateOldFileHeader(legendFilePath);

            // The whole file is read again, so the header lines stay in the text passed to the
            // builder.
            var legendFileContent = FileAdapter.ReadAllText(legendFilePath, Encoding.GetEncoding("Windows-1252"));

            // These header counts are used only in the log lines below, to compare against how
            // many entries were parsed.
            var numberOfDisplayEntriesInFile = ReadNumberOfEntries(legendFileContent, "Legend.DisplayEntries");
            var numberOfGroupEntriesInFile = ReadNumberOfEntries(legendFileContent, "Legend.GroupEntries");

            var variableDefinitions = variableSection?.VariableDefinitions ?? Enumerable.Empty<VariableDefinition>();
            // The builder's error list replaces the empty list created above.
            legendEntriesInFile = _legendBuilder.BuildLegend(legendFileContent, variableDefinitions.ToList(), out legendParseErrors);

            Log.Info($"Number of DisplayEntries in file ({numberOfDisplayEntriesInFile}) / Valid parsed {legendEntriesInFile.Count(e => e.Category == LegendCategory.Display)}.");
            Log.Info($"Number of GroupEntries in file ({numberOfGroupEntriesInFile}) / Valid parsed {legendEntriesInFile.Count(e => e.Category == LegendCategory.Group)}.");
            Log.Info($"Number of load / parsing error in file ({legendParseErrors.Count()}).");
            Log.Debug($"File ({legendFilePath}) has version ({fileVersion}).");

            return new RequestResult<LegendEntryBase>(legendEntriesInFile, legendParseErrors);
        }

        /// <summary>
        /// Finds the first line starting with the tag and parses the line after it as the count.
        /// Returns -1 when the tag is absent or that line is not a number. Example: the lines
        /// Legend.DisplayEntries and then 12 give 12. Splitting on \n leaves a trailing \r on each
        /// line, which int.TryParse accepts as trailing whitespace.
        /// </summary>
        private int ReadNumberOfEntries(string legendFileContent, string headerTag)
        {
            var lines = legendFileContent.Split('\n').ToList();
            var lineIndex = lines.FindIndex(l => l.StartsWith(headerTag));

            if (lineIndex != -1 && int.TryParse(lines[lineIndex + 1], out var numberOfEntries))
            {
                return numberOfEntries;
            }

            Log.Debug("Could not parse the number of queries. No matching line found.");
            return -1;
        }
    }
}
