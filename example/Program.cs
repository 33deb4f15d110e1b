/*
 * Loads one feed address given on the command line and prints each item as a feed item, blocking
 * until the load reports back. The handler either prints the items or the error, then releases the
 * wait so Main can return 0 on success, 1 on a failed load or 2 on bad usage.
 */
using System;
using System.Threading;
using SoldaLia.WindowsPhone.Helpers.Rss;
using NewEggBrowser.Phone.Business;

namespace NewEggBrowser.Example
{
    /// <summary>
    /// Loads the feed of one category and prints its items.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example <feed url: http, https or file>");
                return 2;
            }

            var category = new Category { Name = "Example", Url = args[0] };
            var loaded = new ManualResetEventSlim();
            var exitCode = 0;

            //html tags are kept so that the img tags reach the feed items
            var rssFeed = new RssFeed { RemoveHtmlTags = false };
            rssFeed.RssItemsLoaded += (e) =>
            {
                // A null item list marks a failed load, with its cause in Error.
                if (e.LoadedRssItems == null)
                {
                    Console.Error.WriteLine(e.Error.Message);
                    exitCode = 1;
                }
                else
                {
                    Console.WriteLine("{0}: {1}", category.Name, category.Url);
                    foreach (var item in FeedItem.GetFeedItems(e.LoadedRssItems))
                    {
                        Console.WriteLine();
                        Console.WriteLine(item.Title);
                        Console.WriteLine("  published: {0}", item.PublishDate);
                        Console.WriteLine("  image:     {0}", item.ImageUrl);
                        Console.WriteLine("  mobile:    {0}", item.MobileItemUrl);
                        Console.WriteLine("  comments:  {0}", item.CommentsUrl);
                    }
                }
                loaded.Set();
            };
            // The handler is attached before the load starts, so a load that finishes quickly
            // still finds it.
            rssFeed.GetRssFeed(category.Url);

            // exitCode is read only after the handler has set the event, so it holds the value the
            // handler wrote.
            loaded.Wait();
            return exitCode;
        }
    }
}
