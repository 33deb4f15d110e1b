using System;
using System.Linq;
using System.Collections.ObjectModel;
using SoldaLia.WindowsPhone.Helpers.Rss;
using HtmlAgilityPack;

namespace NewEggBrowser.Phone.Business
{
    public class FeedItem
    {
        public string Title { get; set; }
        public string ItemUrl { get; set; }
        public string ImageUrl { get; set; }
        public string CommentsUrl { get; set; }
        public DateTime PublishDate { get; set; }

        public string MobileItemUrl { get { return ItemUrl.Replace("http://www.", "http://m."); } }

        /// <summary>
        /// Convert the rss items from newegg into an a collection of our feed items
        /// </summary>
        /// <param name="rssItems">The rss items to transfer into the FeedItems</param>
        public static ObservableCollection<FeedItem> GetFeedItems(ObservableCollection<RssItem> rssItems)
        {
            ObservableCollection<FeedItem> items = new ObservableCollection<FeedItem>();

            // Output keeps the feed's order, one entry per rss item, duplicates included.
            foreach (var item in rssItems)
            {
                items.Add(new FeedItem
                {
                    CommentsUrl = item.Comments,
                    ImageUrl = _ParseImageUrl(item.Description),
                    ItemUrl = item.LinkAddress,
                    // Feed dates are English whatever the device's culture; a missing or unreadable date stays empty.
                    PublishDate = DateTime.TryParse(item.PubDateString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var publishDate) ? publishDate : default(DateTime),
                    Title = item.Title
                });
            }

            return items;
        }

        /// <summary>
        /// Parses the image url from the description attribute
        /// </summary>
        /// <param name="descriptionHtml">The html contained in the item description</param>
        private static string _ParseImageUrl(string descriptionHtml)
        {
            //the image url
            string imageUrl = null;
            //instantiate an html doc and load in the html
            HtmlDocument html = new HtmlDocument();
            html.LoadHtml(descriptionHtml);

            //attempt to find the first img tag
            var imgTags = html.DocumentNode.DescendantNodesAndSelf().Where((n) => { return n.Name.Equals("img", StringComparison.CurrentCultureIgnoreCase); });
            // Takes the first img in document order; without one, or without a src attribute, the
            // image url stays null.
            if (imgTags != null && imgTags.Count() > 0)
            {
                var src = imgTags.First().Attributes["src"];
                if (src != null)
                {
                    imageUrl = src.Value;
                }
            }

            //return the image url
            return imageUrl;
        }
    }
}
