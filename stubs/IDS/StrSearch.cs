// Replacement of the maker's IDS library (not served by any registry): a text search for one or more words.
using System;

namespace IDS
{
    public class StrSearch
    {
        private readonly string[] Words;
        private readonly bool WholeWords, AnyWord;
        private readonly StringComparison Comparison;

        /// <summary>
        /// The separators split what into words; with none, what is searched as one phrase.
        /// Find is true when every word (or, with anyWord, one word) is found in the text,
        /// anywhere or, with wholeWords, only where no letter or digit touches it.
        /// </summary>
        public StrSearch(string what, bool wholeWords, bool anyWord, bool trimWords, StringComparison comparison, string[] separators)
        {
            Words = separators.Length > 0 ? what.Split(separators, Str.RemEmpty) : new[] { what };
            if (trimWords)
            {
                Words = Array.FindAll(Array.ConvertAll(Words, w => w.Trim()), w => w.Length > 0);
            }
            WholeWords = wholeWords;
            AnyWord = anyWord;
            Comparison = comparison;
        }

        public bool Find(string text)
        {
            if (text == null || Words.Length == 0) { return false; }

            foreach (string word in Words)
            {
                if (Contains(text, word) == AnyWord) { return AnyWord; }
            }

            return !AnyWord;
        }

        private bool Contains(string text, string word)
        {
            for (int i = text.IndexOf(word, Comparison); i >= 0; i = text.IndexOf(word, i + 1, Comparison))
            {
                int end = i + word.Length;
                if (!WholeWords || ((i == 0 || !char.IsLetterOrDigit(text[i - 1])) && (end == text.Length || !char.IsLetterOrDigit(text[end]))))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
