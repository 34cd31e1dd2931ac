/*
 * Puts file system access behind an interface: reading text and lines in a given encoding,
 * listing, deleting and checking files, opening file streams, and checking and creating
 * directories.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MelleRel.ResourceAccess.IO
{
    public interface IFileAdapter
    {
        string ReadAllText(string filePath, Encoding encoding);

        IEnumerable<string> ReadLines(string filePath, Encoding encoding);

        void EnsureFileDirectoryStructure(string filePath);

        List<string> GetAllFilesIn(string storageLocation, string filter);

        void DeleteFile(string fileToDelete);

        bool FileExists(string filePath);

        FileStream FileStream(string filePath, FileMode mode, FileAccess fileAccess);

        bool DirectoryExists(string path);

        void CreateDirectory(string path);
    }
}
