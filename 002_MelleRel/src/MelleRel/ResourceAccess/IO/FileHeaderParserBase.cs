/*
 * Provides the shared file type check for export file parsers. A path ending with the new-format
 * extension is loaded as XML and checked for a required root element and container element. Any
 * other file is treated as the old text format, whose first two lines carry a version and a tag
 * line. Derived classes supply the extension and node names through the constructor, and they
 * decide the resulting file type and which version and tag line pairs are accepted.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using MelleRel.Common;
using MelleRel.DomainModel;
using MelleRel.Manager.Interfaces;

namespace MelleRel.ResourceAccess.IO
{
    public abstract class FileHeaderParserBase
    {
        protected const string NorbemexProQueries = "NORBEMEX Pro Queries";
        protected const string NorbemexProLegends = "NORBEMEX Pro Legend";

        private readonly IFileAdapter _fileAdapter;

        /// <summary>
        /// All three strings are required. A null, empty or whitespace value throws
        /// ArgumentNullException, so the properties below are never blank.
        /// </summary>
        protected FileHeaderParserBase(IFileAdapter fileAdapter, string newFileExtension, string newRootNode, string newContainerNode)
        {
            _fileAdapter = fileAdapter ?? throw new ArgumentNullException(nameof(fileAdapter));

            if (string.IsNullOrWhiteSpace(newFileExtension))
            {
                throw new ArgumentNullException(nameof(newFileExtension));
            }

            NewFileExtension = newFileExtension;

            if (string.IsNullOrWhiteSpace(newRootNode))
            {
                throw new ArgumentNullException(nameof(newRootNode));
            }

            RequiredRootNode = newRootNode;

            if (string.IsNullOrWhiteSpace(newContainerNode))
            {
                throw new ArgumentNullException(nameof(newContainerNode));
            }

            RequiredContainerNode = newContainerNode;
        }

        protected string NewFileExtension { get; }

        protected string RequiredRootNode { get; }

        protected string RequiredContainerNode { get; }

        protected IFileAdapter FileAdapter => _fileAdapter;

        /// <summary>
        /// A missing file throws ParseException before any format check. The extension test is
        /// case-sensitive, so with .xml a file named a.XML takes the old-format path.
        /// </summary>
        public virtual ExportFileType GetValidatedFileType(string filePath)
        {
            if (!_fileAdapter.FileExists(filePath))
            {
                throw new ParseException(1012, filePath);
            }

            if (filePath.EndsWith(NewFileExtension))
            {
                var xmlDocument = XElement.Load(filePath);
                return ValidateNewFile(xmlDocument);
            }

            return ValidateOldFile(filePath);
        }
        
        protected abstract ExportFileType ValidateOldFile(string filePath);

        protected abstract ExportFileType ValidateNewFile(XElement xmlDocument);

        protected virtual FileVersion ValidateOldFileHeader(string filePath)
        {
            // Old files are read as Windows-1252. Only the first two lines are read: line one is
            // parsed as the version, and line two is the tag line handed to the derived class
            // check.
            var firstTwoLines = _fileAdapter.ReadLines(filePath, Encoding.GetEncoding("Windows-1252")).Take(2).ToList();
            var fileVersion = new FileVersion(firstTwoLines[0]);
            ValidateFileVersion(fileVersion, firstTwoLines[1]);
            return fileVersion;
        }

        protected bool ValidateNewFileHeader(XElement xmlDocument)
        {
            // The container may sit anywhere below the root, because // searches all descendants.
            // The root must carry exactly the required name, so a root in a namespace does not
            // match.
            var containerNode = xmlDocument.XPathSelectElement("//" + RequiredContainerNode);

            if (xmlDocument.Name.ToString() != RequiredRootNode || containerNode == null)
            {
                return false;
            }

            return true;
        }

        protected abstract void ValidateFileVersion(FileVersion fileVersion, string fileTagLine);
    }
}
