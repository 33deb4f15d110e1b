using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Collections.ObjectModel;

using SoldaLia.WindowsPhone.Helpers.Utility;

namespace SoldaLia.WindowsPhone.Helpers.Rss
{
    /// <summary>
    /// One entry of a feed; every field holds the raw element text, or an empty string when that
    /// element is missing.
    /// </summary>
    public class RssItem
    {

        public string Title { get; set; }
        public string LinkAddress { get; set; }
        public string Guid { get; set; }
        public string PubDate { get; set; }
        /// <summary>
        /// Filled with the same raw pubDate text as PubDate; no date parsing happens here.
        /// </summary>
        public string PubDateString { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }

        /// <summary>
        /// Loads an rss item collection from an input stream
        /// This method assumes that all tags are written in lowercase in the rss feed being passed
        /// </summary>
        /// <param name="responseStream">stream object of the downloaded rss feed</param>
        /// <returns>A collection containing rss items</returns>
        public static ObservableCollection<RssItem> GetRssItemsFromResponseStream(Stream responseStream)
        {
            // Strips markup from descriptions by default.
            return _GetRssItemsFromResponseStream(responseStream, true);
        }

        /// <summary>
        /// Loads an rss item collection from an input stream
        /// This method assumes that all tags are written in lowercase in the rss feed being passed
        /// </summary>
        /// <param name="responseStream">stream object of the downloaded rss feed</param>
        /// <param name="removeHtmlTags">tells the method whether to strip out html tags within the description tags or not.</param>
        /// <returns>A collection containing rss items</returns>
        public static ObservableCollection<RssItem> GetRssItemsFromResponseStream(Stream responseStream, bool removeHtmlTags)
        {
            return _GetRssItemsFromResponseStream(responseStream, removeHtmlTags);
        }

        private static ObservableCollection<RssItem> _GetRssItemsFromResponseStream(Stream responseStream, bool removeHtmlTags)
        {
            // Reads the whole stream into memory; malformed XML throws here, before any item is
            // built.
            var xmlFeed = XDocument.Load(responseStream);

            // Matches "item" elements at any depth, in document order. Names are matched without a
            // namespace, so namespaced elements are skipped.
            var rssItems = from item in xmlFeed.Descendants("item")
                           select new RssItem
                           {
                               // A missing element becomes an empty string rather than null, so
                               // consumers never see null fields.
                               Title = item.Element("title") == null ? string.Empty : item.Element("title").Value,
                               LinkAddress = item.Element("link") == null ? string.Empty : item.Element("link").Value,
                               Guid = item.Element("guid") == null ? string.Empty : item.Element("guid").Value,
                               PubDate = item.Element("pubDate") == null ? string.Empty : item.Element("pubDate").Value,
                               PubDateString = item.Element("pubDate") == null ? string.Empty : item.Element("pubDate").Value,
                               Description = item.Element("description") == null ? string.Empty : item.Element("description").Value,
                               Comments = item.Element("comments") == null ? string.Empty : item.Element("comments").Value,  
                           };

            var collection = new ObservableCollection<RssItem>();

            // The query runs lazily, so each item is built only during this loop, and stripping
            // happens once per item.
            foreach (var rssItem in rssItems)
            {
                if (removeHtmlTags)
                    rssItem.Description = HtmlRemoval.StripTagsRegexCompiled(rssItem.Description);

                // Items keep feed order; duplicate entries are kept as they are.
                collection.Add(rssItem);
            }

            return collection;
        }

    }
}
