/*
 * Tests the synchronous RSS parser directly and holds the sample feed and stream helper that the
 * other test classes reuse. By default, tags are stripped from descriptions. Passing false keeps
 * the markup, missing elements come back as empty strings, and malformed XML throws.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using SoldaLia.WindowsPhone.Helpers.Rss;
using Xunit;

namespace NewEggBrowser.Tests
{
    public class RssItemTests
    {
        /// <summary>
        /// The first item carries every element and a CDATA description with two img tags, so its
        /// markup reaches the parser as text. The second item lacks guid and comments to cover
        /// missing elements.
        /// </summary>
        internal const string Feed = @"<rss version=""2.0""><channel>
<item><title>First</title><link>http://www.example.com/1</link><guid>g1</guid><pubDate>Mon, 07 Dec 2026 10:30:00 GMT</pubDate>
<description><![CDATA[<p>Fast <b>drive</b> <img src=""http://img.example.com/1.jpg"" /><img src=""http://img.example.com/2.jpg"" /></p>]]></description><comments>http://www.example.com/1#c</comments></item>
<item><title>Second</title><link>http://www.example.com/2</link><pubDate>Tue, 08 Dec 2026 08:00:00 GMT</pubDate><description>plain text</description></item>
</channel></rss>";

        internal static Stream ToStream(string xml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        [Fact]
        public void ParsesItemsInOrderAndStripsTagsByDefault()
        {
            var items = RssItem.GetRssItemsFromResponseStream(ToStream(Feed));

            Assert.Equal(2, items.Count);
            var first = items[0];
            Assert.Equal("First", first.Title);
            Assert.Equal("http://www.example.com/1", first.LinkAddress);
            Assert.Equal("g1", first.Guid);
            // The date stays as the raw string here, and converting it is left to FeedItem.
            Assert.Equal("Mon, 07 Dec 2026 10:30:00 GMT", first.PubDate);
            Assert.Equal(first.PubDate, first.PubDateString);
            Assert.Equal("Fast drive ", first.Description);
            Assert.Equal("http://www.example.com/1#c", first.Comments);
            Assert.Equal("Second", items[1].Title);
            Assert.Equal("plain text", items[1].Description);
        }

        [Fact]
        public void KeepsMarkupWhenAskedAndGivesEmptyStringsForMissingElements()
        {
            var items = RssItem.GetRssItemsFromResponseStream(ToStream(Feed), false);

            Assert.StartsWith("<p>Fast <b>drive</b> <img", items[0].Description);
            Assert.Equal(string.Empty, items[1].Guid);
            Assert.Equal(string.Empty, items[1].Comments);
        }

        [Fact]
        public void MalformedXmlThrows()
        {
            // Where RssFeed reports this same input through its event, the parser throws directly.
            Assert.Throws<XmlException>(() => RssItem.GetRssItemsFromResponseStream(ToStream("<rss><channel><item><title>Broken</title></channel>")));
        }
    }
}
