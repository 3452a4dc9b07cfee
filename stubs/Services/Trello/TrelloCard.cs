// Stand-in for the Trello-for-Unity client's Trello.TrelloCard (library not available here): the fields of a new card.
using System;

namespace Trello
{
    [Serializable]
    public class TrelloCard
    {
        public string name = "";
        public string desc = "";
        public string pos = "top";
        public string due = "";
        public string idList = "";
        public string urlSource = "";
    }
}
