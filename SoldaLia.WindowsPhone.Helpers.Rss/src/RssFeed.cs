using System;
using System.Net;
using System.Collections.ObjectModel;

namespace SoldaLia.WindowsPhone.Helpers.Rss
{
    public class RssFeed
    {
        public delegate void RssItemsLoadedEventHandler(RssItemsLoadedEventArgs e);
        //raises event that all related handlers can use
        public event RssItemsLoadedEventHandler RssItemsLoaded; 

        /// <summary>
        /// gets or sets the feeds rss items.
        /// </summary>
        public ObservableCollection<RssItem> RssItems { get; set; }

        /// <summary>
        /// Tells the method whether to strip out html tags within the description tags or not.
        /// </summary>
        public bool RemoveHtmlTags { get; set; }

        /// <summary>
        /// Runs when the download finishes. It always raises RssItemsLoaded: a list (possibly
        /// empty) on success, or null with the error otherwise.
        /// </summary>
        private void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            var rssItemsCollection = new ObservableCollection<RssItem>();
            var error = e.Error;

            //The get rss feed operation completed whether the result of the operation is an error or not
            //if no error has occured then process the request
            if (e.Error==null && e.Result!=null)
            {
                try
                {
                    rssItemsCollection = RssItem.GetRssItemsFromResponseStream(e.Result,RemoveHtmlTags);
                }
                //a feed that cannot be parsed is reported through the event like a failed download
                catch (Exception ex)
                {
                    rssItemsCollection = null;
                    error = ex;
                }
                //the response stream is released whether it was parsed or not
                finally
                {
                    e.Result.Dispose();
                }
            }
            //loading the rss feed has failed for some reason so set the rssitems collection to null.
            else
            {
                rssItemsCollection = null;
            }

            RssItems = rssItemsCollection;

            // Copying to a local keeps a handler removed on another thread from being invoked as
            // null.
            var handler = RssItemsLoaded;
            if (handler != null)
                handler(new RssItemsLoadedEventArgs() { LoadedRssItems = rssItemsCollection, Error = error });
        }

        /// <summary>
        /// Starts an asyncronous read of an rss feed url
        /// </summary>
        /// <param name="rssFeedUrl">url of a valid rss feed</param>
        public void GetRssFeed(string rssFeedUrl)
        {
            _GetRssFeed(rssFeedUrl);
        }

        private void _GetRssFeed(string rssFeedUrl)
        {
            // A new client per call lets several requests run at once, each with its own
            // completion.
            var webclient = new WebClient();

            webclient.OpenReadCompleted -= new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);
            webclient.OpenReadCompleted += new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);

            // Throws right away on a null or malformed address, before any download starts.
            webclient.OpenReadAsync(new Uri(rssFeedUrl));
        }
    }
}
