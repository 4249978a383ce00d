/*
 * Thin wrappers over System.IO for writing a byte array to a new file and for checking or creating
 * files and folders under a base path.
 */
using System.IO;

namespace Lormenex.Mobile.Core
{
    public static class FileManager
    {
        public static void CreateFile(byte[] data, string destFolder, string filename)
        {
            string fileWithPath = Path.Combine(destFolder, filename);

            // CreateNew makes FileStream throw an IOException when the file already exists, so an
            // existing file is never overwritten.
            using (var stream = new FileStream(fileWithPath, FileMode.CreateNew))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        public static bool ExistFile(string path)
        {
            return File.Exists(path);
        }

        public static bool ExistFolder(string path, string directoryName)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(path, directoryName));

            return dirInfo.Exists;
        }

        public static void CreateFolder(string path, string directoryName)
        {
            // CreateDirectory also creates missing parent folders and does nothing when the folder
            // already exists.
            DirectoryInfo dirInfo = Directory.CreateDirectory(Path.Combine(path, directoryName));
        }
    }
}
