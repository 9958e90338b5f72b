// Replacement of the maker's IDS library (not served by any registry): files, folders and paths, written from the calls in src/.
// A trailing "report" flag shows a failure to the user; without it a failure just returns false.
using IDS.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IDS.IO
{
    /// <summary>
    /// How the skip file of Try.WriteTextCon counts: Len only when it holds something, All whenever it is present.
    /// </summary>
    public enum SkipPathType { Len, All }

    internal static class Fail
    {
        internal static bool Report(Exception ex, bool report)
        {
            if (report) { UI.Say(ex); }
            return false;
        }
    }

    public static class Files
    {
        public static bool Is(string path) => File.Exists(path);

        public static bool Missing(string path) => !File.Exists(path);

        /// <summary>
        /// Creates an empty file; false when it exists already.
        /// </summary>
        public static bool Create(string path, bool report)
        {
            try
            {
                new FileStream(path, FileMode.CreateNew).Dispose();
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        public static bool Delete(string path, bool report)
        {
            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        /// <summary>
        /// Moves the file, into a new folder too.
        /// </summary>
        public static bool Move(string path, string newPath, bool report)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(newPath));
                File.Move(path, newPath);
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        public static bool Rename(string path, string newPath, bool report) => Move(path, newPath, report);

        public static bool ReadLine(string path, out string line, bool report = false) => ReadLine(path, out line, Encoding.UTF8, report);

        /// <summary>
        /// The first line of the file; false when it is missing, empty or unreadable.
        /// </summary>
        public static bool ReadLine(string path, out string line, Encoding enc, bool report = false)
        {
            line = null;
            try
            {
                if (File.Exists(path))
                {
                    using (var sr = new StreamReader(path, enc))
                    {
                        line = sr.ReadLine();
                    }
                }
            }
            catch (Exception ex) { Fail.Report(ex, report); }

            return line != null;
        }

        public static bool ReadText(string path, ref string text, Encoding enc, bool report)
        {
            try
            {
                text = File.ReadAllText(path, enc);
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        public static bool WriteText(string path, string text, Encoding enc, bool overwrite, bool report)
        {
            try
            {
                using (var sw = new StreamWriter(new FileStream(path, overwrite ? FileMode.Create : FileMode.CreateNew), enc))
                {
                    sw.Write(text);
                }
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        /// <summary>
        /// A writer that replaces the file.
        /// </summary>
        public static StreamWriter SW(string path, Encoding enc, bool append) => new StreamWriter(path, append, enc);

        /// <summary>
        /// Changes the path to a free one when it is taken: "New note.txt" becomes "New note (2).txt".
        /// With create the file is made at once.
        /// </summary>
        public static bool GetAvailablePath(ref string path, bool create, bool report)
        {
            path = Paths.Available(path, Path.GetExtension(path), File.Exists);
            return !create || Create(path, report);
        }
    }

    public static class Folders
    {
        public static bool Is(string path) => Directory.Exists(path);

        public static bool Missing(string path) => !Directory.Exists(path);

        public static bool Create(string path, bool report)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        public static bool Rename(string path, string newPath, bool report)
        {
            try
            {
                Directory.Move(path, newPath);
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        /// <summary>
        /// Changes the path to a free one when a file or folder has it: "New collection (2)".
        /// </summary>
        public static bool GetAvailablePath(ref string path, bool create, bool report)
        {
            path = Paths.Available(path, Str.Empty, p => Directory.Exists(p) || File.Exists(p));
            return !create || Create(path, report);
        }

        /// <summary>
        /// The files with the extension, by name.
        /// </summary>
        public static bool GetFiles(string dir, string ext, out List<string> files, out int count, bool recursive, bool report)
        {
            List<FileInfo> infos = null;
            count = 0;
            bool ok = GetFiles(dir, ext, ref infos, ref count, recursive, report);
            files = ok ? infos.ConvertAll(f => f.FullName) : new List<string>();
            files.Sort(StringComparer.OrdinalIgnoreCase);
            return ok;
        }

        /// <summary>
        /// The list is reused from call to call; count tells how many entries are valid.
        /// </summary>
        public static bool GetFiles(string dir, string ext, ref List<FileInfo> files, ref int count, bool recursive, bool report)
        {
            files = files ?? new List<FileInfo>();
            files.Clear();
            count = 0;
            try
            {
                foreach (FileInfo f in new DirectoryInfo(dir).GetFiles("*" + ext, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                {
                    if (f.Extension.Equals(ext, Str.Case)) { files.Add(f); }
                }
                count = files.Count;
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        public static bool GetDirs(string dir, out List<string> dirs, out int count, bool recursive, string pattern, bool report)
        {
            bool ok = GetDirs(dir, out List<DirectoryInfo> infos, out count, recursive, pattern, report);
            dirs = infos.ConvertAll(d => d.FullName);
            return ok;
        }

        /// <summary>
        /// The subfolders that fit the pattern, by name.
        /// </summary>
        public static bool GetDirs(string dir, out List<DirectoryInfo> dirs, out int count, bool recursive, string pattern, bool report)
        {
            dirs = new List<DirectoryInfo>();
            count = 0;
            try
            {
                dirs.AddRange(new DirectoryInfo(dir).GetDirectories(pattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
                dirs.Sort((a, b) => StringComparer.OrdinalIgnoreCase.Compare(a.Name, b.Name));
                count = dirs.Count;
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }
    }

    public static class Paths
    {
        public static string GetName(string path) => Path.GetFileName(path.TrimEnd(Str.DSC, Str.ADSC));

        public static string GetNameWithoutExt(string path) => Path.GetFileNameWithoutExtension(path);

        /// <summary>
        /// A name that a file or folder can have: not blank, not "." or "..", and none of the
        /// characters that paths forbid.
        /// </summary>
        public static bool IsNameValid(string name, bool report = false)
        {
            bool ok = Str.NotEmpty(name) && name.Trim().Length > 0 && name != "." && name != ".."
                      && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOfAny(new[] { Str.DSC, Str.ADSC }) < 0;
            if (!ok && report) { UI.Say("\"" + name + "\" is not a valid name."); }
            return ok;
        }

        /// <summary>
        /// path itself when free, else the first free "name (n)" from n = 2.
        /// </summary>
        internal static string Available(string path, string ext, Func<string, bool> taken)
        {
            string stem = path.Substring(0, path.Length - ext.Length);
            for (int n = 2; taken(path); n++)
            {
                path = stem + " (" + n + ")" + ext;
            }
            return path;
        }
    }

    public static class Try
    {
        /// <summary>
        /// A reader past the header that Write put at the start of the file. Throws when the file
        /// cannot be read.
        /// </summary>
        public static BinaryReader BR(string file, out int header)
        {
            var br = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read));
            try { header = br.ReadInt32(); }
            catch { br.Dispose(); throw; }
            return br;
        }

        /// <summary>
        /// A reader over the whole file, or null when it cannot be opened.
        /// </summary>
        public static BinaryReader BinaryReader(string path, bool report)
        {
            try { return new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)); }
            catch (Exception ex) { Fail.Report(ex, report); return null; }
        }

        /// <summary>
        /// Writes the header into bw, then lets write fill it, then puts all of it into the file.
        /// bw is one made by Data.BW.
        /// </summary>
        public static bool Write(BinaryWriter bw, Action write, string path, int header, bool report)
        {
            try
            {
                bw.Write(header);
                write();
                bw.Flush();
                File.WriteAllBytes(path, ((MemoryStream)bw.BaseStream).ToArray());
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, report); }
        }

        /// <summary>
        /// ok tells whether the file was read; the return value is the same.
        /// </summary>
        public static bool ReadText(string path, out bool ok, out string text, Encoding enc, bool report)
        {
            text = Str.Empty;
            ok = Files.ReadText(path, ref text, enc, report);
            return ok;
        }

        /// <summary>
        /// Writes a default file, and the folders it needs, only when neither the file nor the
        /// skip file beside it exists, so a user's own copy is never overwritten.
        /// </summary>
        public static bool WriteTextCon(string text, string path, SkipPathType skipType = SkipPathType.All, string skipName = null)
        {
            if (File.Exists(path)) { return false; }

            if (skipName != null)
            {
                var skip = new FileInfo(Path.Combine(Path.GetDirectoryName(path), skipName));
                if (skip.Exists && (skipType == SkipPathType.All || skip.Length > 0)) { return false; }
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text);
                return true;
            }
            catch (Exception ex) { return Fail.Report(ex, true); }
        }

        /// <summary>
        /// WriteTextCon into the settings folder.
        /// </summary>
        public static bool WriteSettTextCon(string text, string name, SkipPathType skipType, string skipName)
        {
            return WriteTextCon(text, Sett.SettPath + name, skipType, skipName);
        }
    }
}
