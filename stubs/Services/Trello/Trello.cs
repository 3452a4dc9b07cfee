// Stand-in for the Trello-for-Unity client's Trello.Trello (library not available here): boards and lists through the Trello REST API.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Trello
{
    /// <summary>
    /// populateBoards and populateLists are coroutines: yield them, then pick a board and a list
    /// by name. Requests go through WWW to api.trello.com.
    /// </summary>
    public class Trello
    {
        /// <summary>
        /// The library also builds and uploads cards through newCard and uploadCardRoutine, but
        /// this stub only reads boards and lists.
        /// </summary>
        protected const string apiUrl = "https://api.trello.com/1/";

        protected string key;
        protected string token;
        protected string currentBoardId = "";
        protected string currentListId = "";

        private Dictionary<string, string> boards;
        private Dictionary<string, string> lists;

        public Trello(string key, string token)
        {
            this.key = key;
            this.token = token;
        }

        public IEnumerator populateBoards()
        {
            boards = null;
            var www = new WWW(apiUrl + "members/me/boards?fields=name&key=" + key + "&token=" + token);
            yield return www;
            checkWwwStatus("Connection to the Trello servers was not possible", www);
            boards = ParseNamesToIds(www.text);
        }

        public void setCurrentBoard(string name)
        {
            if (boards == null)
                throw new TrelloException("There are no boards available. Populate the boards first.");
            if (!boards.TryGetValue(name, out currentBoardId))
            {
                currentBoardId = "";
                throw new TrelloException("No board named " + name + " was found.");
            }
        }

        public IEnumerator populateLists()
        {
            if (currentBoardId == "")
                throw new TrelloException("Cannot get the lists when no board has been selected.");

            lists = null;
            var www = new WWW(apiUrl + "boards/" + currentBoardId + "/lists?fields=name&key=" + key + "&token=" + token);
            yield return www;
            checkWwwStatus("Connection to the Trello servers was not possible", www);
            lists = ParseNamesToIds(www.text);
        }

        public void setCurrentList(string name)
        {
            if (lists == null)
                throw new TrelloException("There are no lists available. Populate the lists first.");
            if (!lists.TryGetValue(name, out currentListId))
            {
                currentListId = "";
                throw new TrelloException("No list named " + name + " was found.");
            }
        }

        protected void checkWwwStatus(string errorMessage, WWW www)
        {
            if (!string.IsNullOrEmpty(www.error))
                throw new TrelloException(errorMessage + ": " + www.error);
        }

        private static Dictionary<string, string> ParseNamesToIds(string json)
        {
            var result = new Dictionary<string, string>();
            JArray items;
            try
            {
                items = JArray.Parse(json);
            }
            catch (Newtonsoft.Json.JsonException ex)
            {
                throw new TrelloException("The Trello answer could not be read: " + ex.Message);
            }

            foreach (var item in items)
            {
                var name = (string)item["name"];
                if (name != null && !result.ContainsKey(name))
                    result.Add(name, (string)item["id"]);
            }
            return result;
        }
    }
}
