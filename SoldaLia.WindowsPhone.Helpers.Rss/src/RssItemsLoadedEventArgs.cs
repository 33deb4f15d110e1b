/*
 * Carries a feed load's result: parsed items, or null on failure, with any error.
 */
using System;
using System.Collections.ObjectModel;

namespace SoldaLia.WindowsPhone.Helpers.Rss
{
    public class RssItemsLoadedEventArgs : EventArgs
    {
        public ObservableCollection<RssItem> LoadedRssItems { get; set; }
        public Exception Error { get; set; }
    }
}
