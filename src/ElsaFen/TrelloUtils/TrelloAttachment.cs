/*
 * Holds one file to attach to a Trello card: the card id, file name, raw bytes and MIME type.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace ElsaFen.TrelloUtils
{
    public struct TrelloAttachment
    {
        public string cardId;
        public string name;
        public byte[] file;
        public string mimeType;
    }
}
