/*
 * Posts a bug report to Trello as a coroutine. On first use it builds the SOLRANEXTrello client
 * and selects the configured board and list. It then creates a card named after the comment,
 * attaches the report bytes to it, and appends progress lines to a UI Text along the way.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace ElsaFen.TrelloUtils
{
    public class TrelloManager : MonoBehaviour
    {
        private static string KEY = "YOUR_TRELLO_API_KEY";
        private static string TOKEN = "YOUR_TRELLO_TOKEN";
        private static string BOARD_NAME = "Galaxy Hunters [SCRUM BUGS]";
        private static string LIST_NAME = "Backlog";
						
        SOLRANEXTrello trello;
        bool inited;
				
        IEnumerator InitTrello()
        {
            trello = new SOLRANEXTrello(KEY, TOKEN);
            yield return trello.populateBoards();
            trello.setCurrentBoard(BOARD_NAME);
            yield return trello.populateLists();
            trello.setCurrentList(LIST_NAME);
            inited = true;
        }

        /// <summary>
        /// Must run as a coroutine on this active MonoBehaviour, since it starts nested coroutines
        /// through StartCoroutine; progressInfo must be non-null.
        /// </summary>
        public IEnumerator SendBugToTrello(string comment, byte[] content, Text progressInfo)
        {
            yield return new WaitForEndOfFrame();
            string filename = BugReportTool.GetAllFileName(comment);
            
            if (!inited)
            {
                yield return StartCoroutine(InitTrello());
            }
            AdvTrelloCard card = trello.NewAdvCard();
            card.name = comment;
            card.due = DateTime.Now.ToShortDateString();
				
            TrelloAttachment attachment = new TrelloAttachment {
                name = filename,
                file = content,
                mimeType = "text/html"
            };
            // Each append closes the previous step's line with " - OK" and opens the next step's
            // label.
            progressInfo.text += " - OK\n CREATE BUG CARD ON TRELLO";
            yield return StartCoroutine(trello.UploadCard(card, null));
            // The card id is read only after UploadCard finishes, so the attachment can reference
            // the created card.
            attachment.cardId = card.id;
            progressInfo.text += " - OK\n UPLOAD ATTACHMENT ON TRELLO";
            yield return StartCoroutine(trello.UploadAttachment(attachment));
            progressInfo.text += " - OK\n <B>DONE</B>";
            yield return new WaitForSecondsRealtime(2);
        }
    }
}
