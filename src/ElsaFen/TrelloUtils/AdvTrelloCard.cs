namespace ElsaFen.TrelloUtils
{
    /// <summary>
    /// A Trello card with its id, which the API returns once the card is created.
    /// </summary>
    [System.Serializable]
    public class AdvTrelloCard
    {
        public string id = string.Empty;
        public string name = string.Empty;
        public string desc = string.Empty;
        public string due = string.Empty;
        public string idList = string.Empty;
        public string urlSource = string.Empty;
    }
}
