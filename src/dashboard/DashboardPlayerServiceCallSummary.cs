/*
 * Summarises service activity for a player as a data contract, pairing each raw value with a
 * ready-made message: the open call count with its text, the date of the last logged call with its
 * text, and the date of the last site visit with its text. The messages are stored rather than
 * derived, so nothing keeps a message in step with its value after either one is changed.
 */
using System;
using com.torrino.common;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardPlayerServiceCallSummary")]
    public class DashboardPlayerServiceCallSummary
    {
        /// <summary>
        /// Defaults to zero calls, empty messages and MODEL.DefaultDateTime for both dates, the
        /// same value DashboardPlayerDetailSummary uses for its dates.
        /// </summary>
        public DashboardPlayerServiceCallSummary()
        {
            OpenCallCount = 0;
            CallCountMessage = string.Empty;
            LastCallLogged = MODEL.DefaultDateTime;
            LastCallLoggedMessage = string.Empty;
            LastServiceSiteVisit = MODEL.DefaultDateTime;
            LastServiceSiteVisitMessage = string.Empty;
        }

        public DashboardPlayerServiceCallSummary(int openCallCount, string callCountMessage, DateTime lastCallLogged, string lastCallLoggedMessage,
                                                 DateTime lastServiceSiteVisit, string lastServiceSiteVisitMessage)
        {
            OpenCallCount               = openCallCount;
            CallCountMessage            = callCountMessage;
            LastCallLogged              = lastCallLogged;
            LastCallLoggedMessage       = lastCallLoggedMessage;
            LastServiceSiteVisit        = lastServiceSiteVisit;
            LastServiceSiteVisitMessage = lastServiceSiteVisitMessage;
        }

        [DataMember(Name = "OpenCallCount")]
        public int OpenCallCount
        {
            get;
            set;
        }

        [DataMember(Name = "CallCountMessage")]
        public string CallCountMessage
        {
            get;
            set;
        }

        /// <summary>
        /// A date equal to MODEL.DefaultDateTime shows that this instance was not given a call or
        /// visit date after default construction.
        /// </summary>
        [DataMember(Name = "LastCallLogged")]
        public DateTime LastCallLogged
        {
            get;
            set;
        }

        [DataMember(Name = "LastCallLoggedMessage")]
        public string LastCallLoggedMessage
        {
            get;
            set;
        }

        [DataMember(Name = "LastServiceSiteVisit")]
        public DateTime LastServiceSiteVisit
        {
            get;
            set;
        }

        [DataMember(Name = "LastServiceSiteVisitMessage")]
        public string LastServiceSiteVisitMessage
        {
            get;
            set;
        }
    }
}
