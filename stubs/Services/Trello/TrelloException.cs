// Stand-in for the Trello-for-Unity client's Trello.TrelloException (library not available here).
using System;

namespace Trello
{
    public class TrelloException : Exception
    {
        public TrelloException(string message) : base(message)
        {
        }
    }
}
