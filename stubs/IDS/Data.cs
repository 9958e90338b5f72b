// Replacement of the maker's IDS library (not served by any registry): binary data helpers and comparers.
using System.Collections.Generic;
using System.IO;

namespace IDS
{
    public static class Data
    {
        /// <summary>
        /// A new writer over memory, for Try.Write.
        /// </summary>
        public static BinaryWriter BW => new BinaryWriter(new MemoryStream());

        /// <summary>
        /// True when there is no reader or nothing left to read.
        /// </summary>
        public static bool IsEmpty(BinaryReader br) => br == null || br.BaseStream.Position >= br.BaseStream.Length;

        /// <summary>
        /// Packs the flags into byteCount bytes, flag i into bit i % 8 of byte i / 8, the order in
        /// which new BitArray(bytes) gives them back.
        /// </summary>
        public static byte[] ToBytes(int byteCount, params bool[] bits)
        {
            var bytes = new byte[byteCount];
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[i]) { bytes[i / 8] |= (byte)(1 << (i % 8)); }
            }
            return bytes;
        }
    }

    public static class Compare
    {
        public class FileNameAscendingComparer : IComparer<FileInfo>
        {
            public int Compare(FileInfo x, FileInfo y) => API.Compare.StrCmpLogicalW(x.Name, y.Name);
        }

        public class FileDateModifiedDescendingComparer : IComparer<FileInfo>
        {
            public int Compare(FileInfo x, FileInfo y) => y.LastWriteTimeUtc.CompareTo(x.LastWriteTimeUtc);
        }

        public class StringAscendingComparer : IComparer<string>
        {
            public int Compare(string x, string y) => API.Compare.StrCmpLogicalW(x, y);
        }
    }
}

namespace IDS.API
{
    public static class Compare
    {
        /// <summary>
        /// Natural order without regard to case, as the Windows function of that name: runs of
        /// digits compare by their value, so "Note 2" comes before "Note 10".
        /// </summary>
        public static int StrCmpLogicalW(string x, string y)
        {
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int si = i, sj = j;
                    while (i < x.Length && char.IsDigit(x[i])) { i++; }
                    while (j < y.Length && char.IsDigit(y[j])) { j++; }
                    string a = x.Substring(si, i - si).TrimStart('0'), b = y.Substring(sj, j - sj).TrimStart('0');
                    int rs = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
                    if (rs != 0) { return rs; }
                }
                else
                {
                    int rs = string.Compare(x[i].ToString(), y[j].ToString(), System.StringComparison.CurrentCultureIgnoreCase);
                    if (rs != 0) { return rs; }
                    i++;
                    j++;
                }
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }
    }
}
