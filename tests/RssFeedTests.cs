/*
 * Runs RssFeed against file addresses and checks what its RssItemsLoaded event delivers. _Load
 * starts a load, waits for the event and returns the feed, the event arguments and how many times
 * the event fired. _TempFeed writes a feed to a temporary file and returns that file as a URL.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using SoldaLia.WindowsPhone.Helpers.Rss;
using Xunit;

namespace NewEggBrowser.Tests
{
    public class RssFeedTests
    {
        private static (RssFeed, RssItemsLoadedEventArgs, int) _Load(string url)
        {
            RssItemsLoadedEventArgs loaded = null;
            var count = 0;
            var done = new ManualResetEventSlim();
            var rssFeed = new RssFeed { RemoveHtmlTags = true };
            // The handler may run on another thread, so the count goes up through Interlocked.
            rssFeed.RssItemsLoaded += (e) => { loaded = e; Interlocked.Increment(ref count); done.Set(); };

            rssFeed.GetRssFeed(url);

            // The timeout makes a missing event fail the test instead of hanging it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)), "RssItemsLoaded was not raised");
            // A short pause lets a second, unwanted raise reach the count before the test checks
            // for exactly one.
            Thread.Sleep(100);
            return (rssFeed, loaded, count);
        }

        private static string _TempFeed(string content)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, content);
            return new Uri(path).AbsoluteUri;
        }

        [Fact]
        public void LoadsAFeedAndRaisesTheEventOnce()
        {
            var (rssFeed, loaded, count) = _Load(_TempFeed(RssItemTests.Feed));

            Assert.Equal(1, count);
            Assert.Null(loaded.Error);
            Assert.Equal(2, loaded.LoadedRssItems.Count);
            // With RemoveHtmlTags on, <p>Fast <b>drive</b> <img/><img/></p> keeps only its text,
            // including the space before the images.
            Assert.Equal("Fast drive ", loaded.LoadedRssItems[0].Description);
            Assert.Same(loaded.LoadedRssItems, rssFeed.RssItems);
        }

        [Fact]
        public void ReportsAMissingAddressThroughTheEvent()
        {
            var (rssFeed, loaded, _) = _Load(new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")).AbsoluteUri);

            Assert.Null(loaded.LoadedRssItems);
            Assert.Null(rssFeed.RssItems);
            Assert.NotNull(loaded.Error);
        }

        [Fact]
        public void ReportsAMalformedFeedThroughTheEvent()
        {
            var (rssFeed, loaded, _) = _Load(_TempFeed("<rss><channel><item><title>Broken</title></channel>"));

            Assert.Null(loaded.LoadedRssItems);
            Assert.Null(rssFeed.RssItems);
            // An item that is never closed fails as an XmlException delivered through the event,
            // not thrown.
            Assert.IsType<XmlException>(loaded.Error);
        }
    }
}
