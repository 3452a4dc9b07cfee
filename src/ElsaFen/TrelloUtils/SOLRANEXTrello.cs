/*
 * Extends the Trello client so cards that carry extra fields can be created and then given a file
 * attachment. NewAdvCard binds a card to the currently selected list. UploadCard posts it and
 * copies the returned id back onto the card, and UploadAttachment needs that id.
 * UploadCardWithAttachment runs the two coroutines in that order on a caller-supplied
 * MonoBehaviour, and static callbacks fire after each upload completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElsaFen.TrelloUtils;
using Trello;
using UnityEngine;
using UnityEngine.Networking;

namespace ElsaFen.TrelloUtils {

	public class SOLRANEXTrello : Trello.Trello {
		private const string attachmentsUrl = "https://api.trello.com/1/cards/{0}/attachments/";

		/// <summary>
		/// These start as empty lambdas, so invoking them with no subscribers needs no null check.
		/// </summary>
		public static Action OnCardCreated = () => {};
		public static Action OnCardAttachmentSend = () => {};

		public SOLRANEXTrello(string key, string token) : base(key, token) {}

		/// <summary>
		/// Create and manage a new card that is capable of storing adittional information
		/// </summary>
		public AdvTrelloCard NewAdvCard() {
			// A list must be selected first, because the new card's idList is copied from that
			// selection.
			if (currentListId == String.Empty) {
				throw new TrelloException("Cannot create a card when you have not set selected a list.");
			}

			return new AdvTrelloCard {idList = currentListId};
		}

		public IEnumerator UploadCardWithAttachment(MonoBehaviour owner, AdvTrelloCard card, TrelloAttachment attachment) {
			// Waiting here ensures card.id is filled in before the attachment is addressed to it.
			yield return owner.StartCoroutine(UploadCard(card, null));

			attachment.cardId = card.id;
			yield return owner.StartCoroutine(UploadAttachment(attachment));
		}

		/// <summary>
		/// Create the new card in Trello and update the local card with the new ID
		/// </summary>
		public IEnumerator UploadCard(AdvTrelloCard card, Action uploadFinished = null) {
			var post = new WWWForm();
			post.AddField("name", card.name);
			post.AddField("desc", card.desc);
			post.AddField("due", card.due);
			post.AddField("idList", card.idList);
			post.AddField("urlSource", card.urlSource);

			var www = new WWW("https://api.trello.com/1/cards/?key=" + key + "&token=" + token, post);

			// Polls every tenth of a second of real time, so it keeps running even when
			// Time.timeScale is zero, and checks the status on each poll.
			while (!www.isDone) {
				yield return new WaitForSecondsRealtime(0.1f);
				checkWwwStatus("Could not upload Trello card", www);
			}

			// Only the id is read from the response; the card's other local fields keep the values
			// set before the upload.
			card.id = JsonUtility.FromJson<AdvTrelloCard>(www.text).id;
			www.Dispose();

			OnCardCreated();

			if (uploadFinished != null) {
				uploadFinished();
			}
		}

		public IEnumerator UploadAttachment(TrelloAttachment attachment) {
			var post = new WWWForm();
			post.AddField("name", attachment.name);
			post.AddBinaryData("file", attachment.file, attachment.name, attachment.mimeType);
			post.AddField("mimeType", attachment.mimeType);

			// Format puts the card id into the path, so id abc gives .../cards/abc/attachments/
			// followed by the query string.
			var www = new WWW(string.Format(attachmentsUrl, attachment.cardId) + "?key=" + key + "&token=" + token, post);

			while (!www.isDone) {
				yield return new WaitForSecondsRealtime(0.1f);
				checkWwwStatus("Could not upload Trello card", www);
			}
			www.Dispose();

			OnCardAttachmentSend();
		}
	}
}
