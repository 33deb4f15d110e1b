/*
 * Pairs a category name with a URL as plain settable strings, both null until assigned.
 */
namespace NewEggBrowser.Phone.Business
{
    public class Category
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
