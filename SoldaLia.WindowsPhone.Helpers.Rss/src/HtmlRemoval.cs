using System.Text.RegularExpressions;

namespace SoldaLia.WindowsPhone.Helpers.Utility
{
    /// <summary>
    /// Removes html markup from a piece of text.
    /// </summary>
    public static class HtmlRemoval
    {
        //one compiled regex for every call: a tag runs from "<" up to the next ">"
        private static readonly Regex _htmlRegex = new Regex("<.*?>", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Removes every tag from the text with a compiled regex and returns the text between the tags.
        /// </summary>
        /// <param name="source">text that may contain html tags</param>
        public static string StripTagsRegexCompiled(string source)
        {
            return _htmlRegex.Replace(source, string.Empty);
        }
    }
}
