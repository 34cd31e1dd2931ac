/*
 * Passes file and directory operations straight through to System.IO behind IFileAdapter, which
 * the configuration and legend parsers in this document use. Only DeleteFile and
 * EnsureFileDirectoryStructure check before acting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MelleRel.ResourceAccess.IO
{
    internal class FileAdapter : IFileAdapter
    {
        private const int DefaultBufferSize = 4096;

        public string ReadAllText(string filePath, Encoding encoding)
        {
            return File.ReadAllText(filePath, encoding);
        }

        public List<string> ReadAllLines(string filePath, Encoding encoding)
        {
            // Reads the whole file at once into a list, unlike ReadLines, which is lazy.
            return File.ReadAllLines(filePath, encoding).ToList();
        }

        public IEnumerable<string> ReadLines(string filePath, Encoding encoding)
        {
            // Lines are read as the caller enumerates them, so taking the first two lines reads
            // only the start of the file.
            return File.ReadLines(filePath, encoding);
        }

        /// <summary>
        /// Only the parent folder of filePath is created; the file itself is not touched.
        /// </summary>
        public void EnsureFileDirectoryStructure(string filePath)
        {
            var directory = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Not recursive: only files directly inside storageLocation are matched against the
        /// filter.
        /// </summary>
        public List<string> GetAllFilesIn(string storageLocation, string filter)
        {
            return Directory.GetFiles(storageLocation, filter).ToList();
        }

        /// <summary>
        /// A file that does not exist is ignored instead of raising an error.
        /// </summary>
        public void DeleteFile(string fileToDelete)
        {
            if (File.Exists(fileToDelete))
            {
                File.Delete(fileToDelete);
            }
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it, as the using blocks in
        /// ConfigurationFileParser do.
        /// </summary>
        public FileStream FileStream(string filePath, FileMode mode, FileAccess fileAccess)
        {
            return new FileStream(filePath, mode, fileAccess);
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
