/*
 * Checks how FeedItem.GetFeedItems turns parsed RSS items into feed items. It covers titles,
 * links, comments, the first image found in the markup, a mobile link, and a publish date read
 * from the raw date string under any current culture.
 */
using System;
using System.Globalization;
using NewEggBrowser.Phone.Business;
using SoldaLia.WindowsPhone.Helpers.Rss;
using Xunit;

namespace NewEggBrowser.Tests
{
    public class FeedItemTests
    {
        [Fact]
        public void ConvertsRssItemsIntoFeedItems()
        {
            // Passing false keeps the markup, so the img tags are still there; the first item's
            // image is expected from the first of its two img tags.
            var rssItems = RssItem.GetRssItemsFromResponseStream(RssItemTests.ToStream(RssItemTests.Feed), false);

            var items = FeedItem.GetFeedItems(rssItems);

            Assert.Equal(2, items.Count);
            var first = items[0];
            Assert.Equal("First", first.Title);
            Assert.Equal("http://www.example.com/1", first.ItemUrl);
            Assert.Equal("http://www.example.com/1#c", first.CommentsUrl);
            Assert.Equal("http://img.example.com/1.jpg", first.ImageUrl);
            Assert.Equal(new DateTime(2026, 12, 7, 10, 30, 0, DateTimeKind.Utc), first.PublishDate.ToUniversalTime());
            Assert.Equal("http://m.example.com/1", first.MobileItemUrl);
            Assert.Null(items[1].ImageUrl);
            // The second item has no comments element, and the parser gives an empty string for a
            // missing element, which passes straight through.
            Assert.Equal(string.Empty, items[1].CommentsUrl);
        }

        [Fact]
        public void ParsesEnglishDatesUnderAnyCultureAndLeavesAMissingDateEmpty()
        {
            var rssItems = RssItem.GetRssItemsFromResponseStream(RssItemTests.ToStream(RssItemTests.Feed.Replace("<pubDate>Tue, 08 Dec 2026 08:00:00 GMT</pubDate>", "")), false);
            var culture = CultureInfo.CurrentCulture;
            // The culture is switched only after RSS parsing, because the date string is parsed
            // inside GetFeedItems.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                var items = FeedItem.GetFeedItems(rssItems);

                Assert.Equal(new DateTime(2026, 12, 7, 10, 30, 0, DateTimeKind.Utc), items[0].PublishDate.ToUniversalTime());
                // This item's pubDate was cut from the feed, so its date should stay at the
                // default value instead of failing.
                Assert.Equal(default(DateTime), items[1].PublishDate);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
