/*
 * Lazily splits text into words, breaking at every non-letter or only at spaces, and yields the
 * collected run at each separator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

public sealed class WordSplitForm:Form
{
    private static IEnumerable<string> EnumerateWords(string text, bool lettersOnly)
    {
        StringBuilder word = new StringBuilder();
        // The appended space makes the last word end at a separator so it is yielded too; adjacent
        // separators yield empty words, e.g. "a  b" gives "a", "", "b".
        int length = (text=text.Trim()+" ").Length;
        if (lettersOnly)
        {
            for(int i=0;i<length;i++)
            {
                if(char.IsLetter(text[i]))
                {
                    word.Append(text[i]);
                }
                else
                {
                    yield return word.ToString();
                    word = new StringBuilder();
                }
            }
        }
        else
        {
            for(int j=0;j<length;j++)
            {
                // Only the space character splits here; tabs and punctuation stay inside words.
                if(text[j]!=' ')
                {
                    word.Append(text[j]);
                }
                else
                {
                    yield return word.ToString();
                    word = new StringBuilder();
                }
            }
        }
    }
}
