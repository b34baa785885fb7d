using System;
using System.Collections.Generic;
using BrameVel.WinFormGui.Controls;
using BrameVel.BL.Histogram;
using BrameVel.Spider.DB;
using BrameVel.Spider.DB.Entities;

namespace BrameVel.WinFormGui.GuiInterfaces {
    /// <summary>
    /// Event arguments for the CrawlProgressChanged events
    /// </summary>
    public class CrawlProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The time elapsed and remaining
        /// </summary>
        public TimeDescriptor TimeDescriptor { get; set; }

        /// <summary>
        /// The page counters
        /// </summary>
        public PageStatusCounters PageStatusCounters { get; set; }

        /// <summary>
        /// Histogram buckets collection wrt the depth 
        /// </summary>
        public HistoBucketCollection<CrawledPage> HistoBucketCollectionDepth { get; set; }

        /// <summary>
        /// Histogram buckets collection wrt the elapsed time
        /// </summary>
        public HistoBucketCollection<CrawledPage> HistoBucketCollectionTime { get; set; }
    }

    /// <summary>
    /// Plain holder for three counts and a filter string; nothing here ties the counts to one
    /// another.
    /// </summary>
    public class CrawlCountsEventArgs : EventArgs
    {
        public int Items { get; set; }
        public int Requests { get; set; }
        public int Pages { get; set; }
        public string FilterText { get; set; }
    }

    /// <summary>
    /// Event arguments for ICrawlLogger.MessageQueued event
    /// containing a list of messages
    /// </summary>
    public class MessageListEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the caller's list as passed, without a copy, so later changes to that list show
        /// through this property.
        /// </summary>
        public List<string> Messages { get; private set; }

        public MessageListEventArgs( List<string> messages )
        {
            Messages = messages;
        }
    }
}
