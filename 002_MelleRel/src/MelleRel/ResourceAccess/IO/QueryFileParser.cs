/*
 * Imports and exports queries in two formats: an indented text file and an XML file handled by
 * XmlSerializer. ImportQueries chooses the reader by file extension. The text path checks the
 * header and version through the FileHeaderParserBase helpers, reads the file as Windows-1252,
 * cuts it into query blocks and builds each one through the injected IQueryBuilder. The XML path
 * deserializes each element under the container node. Both paths then pass through
 * ReorganizeQueriesWithInvalidStructure, which moves queries with an invalid pipeline structure
 * into the error list.
 */
using System;
using Exception = System.Exception;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.DomainModel.Query;
using MelleRel.DomainModel.Reporting;
using MelleRel.DomainModel.Reporting.Enums;
using MelleRel.DomainModel.Variable;
using MelleRel.Manager.Interfaces;
using MelleRel.ResourceAccess.IO.Builder;
using log4net;

namespace MelleRel.ResourceAccess.IO
{
    /// <summary>
    /// All operations related to exports of queries
    /// </summary>
    public class QueryFileParser : FileHeaderParserBase, IQueryExchangeResourceAccess
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// File versions at or above this value must name the queries application in their header,
        /// as checked in ValidateFileVersion.
        /// </summary>
        private const string TagIntroductionVersion = "02-08-18.0.B";
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        private const string XsdNamespace = "http://www.w3.org/2001/XMLSchema";
        private const string XsiNamespacePrefix = "xsi";
        private const string XsdNamespacePrefix = "xsd";
        /// <summary>
        /// Written into the Version element of every exported file.
        /// </summary>
        private const string QueryExportVersion = "1";

        private IQueryBuilder _queryBuilder;

        /// <inheritdoc />
        public QueryFileParser(IFileAdapter fileAdapter, IQueryBuilder queryBuilder)
            : base(fileAdapter, ".xml", "QueryExport", "Queries")
        {
            // Fails at construction, not on the first import, when no query builder is supplied.
            _queryBuilder = queryBuilder ?? throw new ArgumentNullException(nameof(queryBuilder));
        }

        /// <inheritdoc />
        public RequestResult<Query> ImportQueries(string filePath, VariableSection variableSection)
        {
            RequestResult<Query> finalState = null;

            // Any path not ending in the base class's new-file extension is read as the text
            // format, including files with unrelated extensions.
            if (filePath.EndsWith(NewFileExtension))
            {
                finalState = TryParseNewQueryFile(filePath);
            }
            else
            {
                finalState = TryParseOldQueryFile(filePath, variableSection);
            }

            var loadedQueries = finalState.SuccessfulItems;
            var errorDetails = finalState.FailedItems;

            // Runs for both formats after parsing, so invalid pipeline structures from either
            // reader are moved out of the success list.
            ReorganizeQueriesWithInvalidStructure(loadedQueries, errorDetails);

            return new RequestResult<Query>(loadedQueries, errorDetails);
        }

        /// <inheritdoc />
        public List<ProcessedItemReference> ExportQueries(List<Query> exportableQueries, string queryFileName)
        {
            var processedItemReferences = new List<ProcessedItemReference>();

            // The xsi and xsd prefixes are declared once on the root. Each query serialized below
            // carries its own copies, which OmitDuplicateNamespaces leaves out when saving.
            var rootElement = new XElement(RequiredRootNode, new XAttribute(XNamespace.Xmlns + XsiNamespacePrefix, XsiNamespace), new XAttribute(XNamespace.Xmlns + XsdNamespacePrefix, XsdNamespace));
            rootElement.Add(new XElement("Version", QueryExportVersion));
            rootElement.Add(new XElement("ExportDate", DateTime.UtcNow));

            var queryListElement = new XElement(RequiredContainerNode);
            var serializer = new XmlSerializer(typeof(Query));

            foreach (var query in exportableQueries)
            {
                try
                {
                    using (var xmlQueryWriter = new StringWriter())
                    {
                        // Each query is serialized on its own and parsed back into an XElement so
                        // it can be nested under the container. If one query fails, only a 1202
                        // entry with the file name is added, and the export continues.
                        serializer.Serialize(xmlQueryWriter, query);
                        queryListElement.Add(XElement.Parse(xmlQueryWriter.ToString()));

                        processedItemReferences.Add(ProcessedItemReference.CreateProcessedQueryReference(query.Name));
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"Error while exporting query {query.Name}", e);
                    processedItemReferences.Add(ProcessedItemReference.CreateProcessedQueryReference(query.Name, 1202, new[] { queryFileName }));
                }
            }

            rootElement.Add(queryListElement);

            // Saving sits outside the per-query try, so a write failure propagates to the caller
            // after all queries were processed.
            rootElement.Save(queryFileName, SaveOptions.OmitDuplicateNamespaces);

            return processedItemReferences;
        }

        /// <inheritdoc />
        protected override ExportFileType ValidateOldFile(string filePath)
        {
            // Only the kind of file is returned; the version read from the header is not used
            // here.
            ValidateOldFileHeader(filePath);
            return ExportFileType.OldQueryFile;
        }

        /// <inheritdoc />
        protected override ExportFileType ValidateNewFile(XElement xmlDocument)
        {
            // Here a bad header becomes ParseException 1011, whereas TryParseNewQueryFile just
            // returns an empty result.
            if (!ValidateNewFileHeader(xmlDocument))
            {
                throw new ParseException(1011);
            }

            return ExportFileType.NewQueryFile;
        }

        /// <inheritdoc />
        protected override void ValidateFileVersion(FileVersion fileVersion, string appFileLine)
        {
            var fileVersionBeginning8D = new FileVersion(TagIntroductionVersion);
            // Older files skip the check. For newer files, a header naming the legends application
            // gives 1001, and any other wrong name gives 1002 with the line.
            if (fileVersion >= fileVersionBeginning8D && !appFileLine.Trim().Equals(NorbemexProQueries))
            {
                if (appFileLine.Trim().Equals(NorbemexProLegends))
                {
                    throw new ParseException(1001);
                }

                throw new ParseException(1002, appFileLine);
            }
        }

        private RequestResult<Query> TryParseOldQueryFile(string filePath, VariableSection variableSection)
        {
            var errorDetails = new List<ProcessedItemReference>();
            var loadedQueries = new List<Query>();

            var fileVersion = ValidateOldFileHeader(filePath);

            // The text format is decoded as Windows-1252, one byte per character.
            var queryFileContent = FileAdapter.ReadAllText(filePath, Encoding.GetEncoding("Windows-1252"));

            // The declared count only goes to the log, next to the number actually parsed; -1
            // means no count line was found.
            var numberOfQueries = ReadNumberOfQueries(queryFileContent);
            loadedQueries = TryParseAllQueries(variableSection, fileVersion, queryFileContent, out errorDetails);

            Log.Info($"Number of queries in file ({numberOfQueries}) / Valid queries {loadedQueries.Count} / Loading or parsing errors {errorDetails.Count}.");
            Log.Debug($"File ({filePath}) has version ({fileVersion}).");

            return new RequestResult<Query>(loadedQueries, errorDetails);
        }

        private RequestResult<Query> TryParseNewQueryFile(string filePath)
        {
            var errorDetails = new List<ProcessedItemReference>();
            var loadedQueries = new List<Query>();

            var xmlDocument = XElement.Load(filePath);
            // A header that fails validation returns an empty result with no error entries.
            if (ValidateNewFileHeader(xmlDocument))
            {
                var queryListElement = xmlDocument.XPathSelectElement("//" + RequiredContainerNode);
                var serializer = new XmlSerializer(typeof(Query));

                foreach (var queryXmlNode in queryListElement.Elements())
                {
                    try
                    {
                        using (var xmlQueryReader = new StringReader(queryXmlNode.ToString()))
                        {
                            var query = (Query)serializer.Deserialize(xmlQueryReader);
                            loadedQueries.Add(query);
                        }
                    }
                    catch (Exception e)
                    {
                        // The error entry is named after the element's Name attribute and carries
                        // code 1301 with the file path.
                        var name = queryXmlNode.Attribute("Name").Value;
                        Log.Error($"Error while importing query with name {name}", e);
                        errorDetails.Add(ProcessedItemReference.CreateProcessedQueryReference(name, 1301, filePath));
                    }
                }
            }

            return new RequestResult<Query>(loadedQueries, errorDetails);
        }

        private List<Query> TryParseAllQueries(VariableSection variableSection, FileVersion fileVersion, string queryFileContent, out List<ProcessedItemReference> errorDetails)
        {
            List<Query> queryList = new List<Query>();
            errorDetails = new List<ProcessedItemReference>();

            var allDefinitions = ReadAllQueryEntries(queryFileContent);
            var variableDefinitions = PrepareVariableDefinitions(variableSection);

            foreach (var queryDefinition in allDefinitions)
            {
                // A null query marks failure; the builder's out list then holds the errors for
                // that block, and all of them are collected.
                var finalQuery = _queryBuilder.BuildQuery(queryDefinition, variableDefinitions, fileVersion, out var queryFailedParsing);
                if (finalQuery != null)
                {
                    queryList.Add(finalQuery);
                }
                else
                {
                    errorDetails.AddRange(queryFailedParsing);
                }
            }

            return queryList;
        }

        /// <summary>
        /// A missing variable section becomes an empty list, so the query builder gets a list
        /// rather than null.
        /// </summary>
        private static List<VariableDefinition> PrepareVariableDefinitions(VariableSection variableSection)
        {
            List<VariableDefinition> variableDefinitions = new List<VariableDefinition>();
            if (variableSection != null)
            {
                variableDefinitions = variableSection.VariableDefinitions.ToList();
            }

            return variableDefinitions;
        }

        private List<string> ReadAllQueryEntries(string queryFileContent)
        {
            // A block is an unindented line followed by one or more lines indented by at least two
            // spaces, each ending in a newline, e.g. "Q1\n  Source=x\n  Filter=y\n". Lines that
            // fit no block are skipped.
            string queryPattern = @"^(.*)\n( {2,}.*\n)+";

            var allQueryMatched = Regex.Matches(queryFileContent, queryPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            var allQueries = new List<string>();

            foreach (Match result in allQueryMatched)
            {
                allQueries.Add(result.Value);
            }

            Log.Debug($"Queries sections in file {allQueries.Count}");

            return allQueries;
        }

        private static int ReadNumberOfQueries(string queryFileContent)
        {
            // Looks for exactly six digits alone on a CRLF-terminated line, e.g. "\n000012\r\n".
            // The surrounding whitespace is part of the match, which int.TryParse's default style
            // ignores, giving 12.
            string numberResultLinePattern = "\\n(\\d{6})\\r\\n";
            var match = Regex.Match(queryFileContent, numberResultLinePattern, RegexOptions.Multiline);
            if (match.Success && int.TryParse(match.ToString(), out var queryNumber))
            {
                return queryNumber;
            }

            Log.Debug("Could not parse the number of queries. No matching line found.");

            return -1;
        }

        /// <summary>
        /// Every query with an invalid pipeline structure gets error 1009 and is removed, and so
        /// does the query right after it, which gets 1010. The loop runs over a snapshot, so a
        /// query already removed as a follower is skipped. For [A invalid, B invalid, C], A gets
        /// 1009 and B gets 1010, both are removed, and C stays.
        /// </summary>
        private static void ReorganizeQueriesWithInvalidStructure(List<Query> loadedQueries, List<ProcessedItemReference> errorDetails)
        {
            foreach (var query in loadedQueries.Where(q => !q.IsPipelineStructureValid).ToList())
            {
                if (!loadedQueries.Contains(query))
                {
                    continue;
                }

                errorDetails.Add(ProcessedItemReference.CreateProcessedQueryReference(query.Name, 1009));

                var indexOfQuery = loadedQueries.IndexOf(query);
                // The follower is taken from the current list after earlier removals, so it is the
                // next query still present.
                var nextQuery = loadedQueries.ElementAtOrDefault(indexOfQuery + 1);
                if (nextQuery != null)
                {
                    errorDetails.Add(ProcessedItemReference.CreateProcessedQueryReference(nextQuery.Name, 1010));
                    loadedQueries.Remove(nextQuery);

                    Log.Info($"Moved query {nextQuery.Name} to error list, as it follows an incorrect parsed one.");
                }

                loadedQueries.Remove(query);

                Log.Info($"Moved query {query.Name} to error list, as it was incorrectly parsed.");
            }
        }
    }
}
