/*
 * Packages one page of a player list for the dashboard: the players on the page, a text message
 * about how many are shown, the number of pages and the overall player count. The class computes
 * none of these values, so whoever builds the page must supply counts that match the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.torrino.dashboard
{
    [DataContract(Name = "DashboardPlayerPage")]
    public class DashboardPlayerPage
    {
        /// <summary>
        /// An empty page, with no players and zero pages and total.
        /// </summary>
        public DashboardPlayerPage()
        {
            Pages = 0;
            PlayersShownMessage = string.Empty;
            Players = new List<DashboardPlayer>();
            TotalPlayerCount = 0;
        }

        public DashboardPlayerPage(int pages, string playersShownMessage, List<DashboardPlayer> players, int totalPlayerCount)
        {
            Pages = pages;
            PlayersShownMessage = playersShownMessage;
            Players = players;
            TotalPlayerCount = totalPlayerCount;
        }

        [DataMember(Name = "Pages")]
        public int Pages
        {
            get;
            set;
        }

        [DataMember(Name = "PlayersShownMessage")]
        public string PlayersShownMessage
        {
            get;
            set;
        }

        [DataMember(Name = "Players")]
        public List<DashboardPlayer> Players
        {
            get;
            set;
        }

        [DataMember(Name = "TotalPlayerCount")]
        public int TotalPlayerCount
        {
            get;
            set;
        }
    }
}
