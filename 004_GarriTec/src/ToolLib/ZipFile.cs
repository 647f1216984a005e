/*
 * Extracts zip archives into a folder and writes new ones, using SharpZipLib streams. ExtractTo
 * reads each entry in turn, skips those whose resolved path falls outside the destination, and
 * copies the rest. Writing a zip needs calls in order: CreateZip, then Add for each file, then
 * CloseZip on the same stream.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace ToolLib
{
    public class ZipFile
    {
        public static void ExtractTo (string source, string dest)
        {
            
            FileStream fileStreamIn                 = File.OpenRead(source);
            ZipInputStream zipInStream = new ZipInputStream(fileStreamIn);
            try
            {
                // The destination is created when missing, so GetFullPath and the entry writes
                // below have a real folder to work in.
                if(Directory.Exists(dest)==false)
                {
                    Directory.CreateDirectory(dest);
                }
                // The root is given a trailing separator so that the prefix check in
                // IsWithinFolder does not accept a sibling folder: with root "out", a path under
                // "out2" would otherwise match.
                string destRoot = Path.GetFullPath(dest);
                if (!destRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    destRoot += Path.DirectorySeparatorChar;
                }
                ZipEntry entry;
                while ((entry = zipInStream.GetNextEntry()) != null)
                {
                    // Entries whose names resolve outside the destination, such as "../x.txt", are
                    // skipped rather than written.
                    if (!IsWithinFolder(destRoot, dest + Path.DirectorySeparatorChar + entry.Name))
                    {
                        continue;
                    }

                    // Subfolders named in the entry are created first. An entry that names only a
                    // folder has an empty file name, so it creates the folder and nothing else.
                    string directoryName = Path.GetDirectoryName(entry.Name);
                    string fileName      = Path.GetFileName(entry.Name);
 
                    // create directory
                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(dest + Path.DirectorySeparatorChar + directoryName);
                    }
 
                    if (fileName != String.Empty)
                    {
                        FileStream fileStreamOut = File.Create(dest + Path.DirectorySeparatorChar + entry.Name);
 
                        int size;
                        byte[] buffer = new byte[2048];
 
                        // Reading returns 0 at the end of the current entry, not the end of the
                        // archive, so each entry is copied in 2048-byte chunks until then. The files
                        // are closed even when a read or a write fails.
                        try
                        {
                            while (true)
                            {
                                size = zipInStream.Read(buffer, 0, buffer.Length);
                                if (size > 0)
                                    fileStreamOut.Write(buffer, 0, size);
                                else
                                    break;
                            }
                        }
                        finally
                        {
                            fileStreamOut.Close();
                        }
                    }
                }
            }
            finally
            {
                zipInStream.Close();
                fileStreamIn.Close();
            }
            
        }

        private static bool IsWithinFolder(string root, string path)
        {
            string fullPath = Path.GetFullPath(path);
            // The second test accepts the destination folder itself, whose full path lacks the
            // trailing separator that root has.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                || (fullPath + Path.DirectorySeparatorChar).Equals(root, StringComparison.OrdinalIgnoreCase);
        }

        
        
        public static Stream CreateZip(string zipFile)
        {
    
            // FileMode.Create replaces any existing file with the same name.
            FileStream fs = File.Open(zipFile, FileMode.Create);
            return new ZipOutputStream(fs);
        }
        /// <summary>
        /// close the zip
        /// </summary>
        public static void CloseZip(Stream zip)
        {
            // Closing the zip stream finishes the archive, so the file is incomplete until this
            // runs.
            zip.Close();
        }
        public static void Add(Stream zip, string fileToAdd, string whatToNameFile)
        {
            // The stream must come from CreateZip; any other stream makes this cast null.
            ZipOutputStream zipOutputStream = zip as ZipOutputStream;
            // The whole file is read into memory before it is written as a single entry.
            byte[] bytes = File.ReadAllBytes(fileToAdd);
 
            {
                // Only the file name part is kept, so entries go in the archive root; for example,
                // "logs/a.txt" is stored as "a.txt".
                string fileName = Path.GetFileName(whatToNameFile);
                ZipEntry entry = new ZipEntry(fileName);
                zipOutputStream.PutNextEntry(entry);
                zipOutputStream.Write(bytes, 0, bytes.Length);
                zipOutputStream.CloseEntry();
            }
 
        }
    }
}
