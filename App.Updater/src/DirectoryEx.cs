using System;
using System.IO;

namespace App.Updater
{
    /// <summary>
    /// Recursive folder copy that merges into an existing destination and overwrites files of the
    /// same name.
    /// </summary>
    public class DirectoryEx
    {
        public static void Copy(string sourcePath, string destPath)
        {
            // A trailing separator is needed because child paths are built by plain concatenation;
            // an empty destPath throws here.
            if (destPath[destPath.Length - 1] != Path.DirectorySeparatorChar)
                destPath += Path.DirectorySeparatorChar;
            if (!Directory.Exists(destPath)) Directory.CreateDirectory(destPath);
            String[] fileList = Directory.GetFileSystemEntries(sourcePath);
            Exception failure = null;
            foreach (string file in fileList)
            {
                if (Directory.Exists(file))
                {
                    try
                    {
                        Copy(file, destPath + Path.GetFileName(file));
                    }
                    catch (Exception ex)
                    {
                        if (failure == null) failure = ex;
                    }
                }
                else
                {
                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        // Clears read-only on the source file so the overwriting copy keeps no
                        // read-only attribute; a failure for this file is rethrown only after the
                        // rest are copied, so one bad file never stops the rest.
                        if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
                        File.Copy(file, destPath + Path.GetFileName(file), true);
                    }
                    catch (Exception ex)
                    {
                        if (failure == null) failure = ex;
                    }
                }
            }
            if (failure != null) throw failure;

        }
    }
}
