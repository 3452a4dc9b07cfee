/*
 * Saved result of one mission: a score and three star flags.
 */
using System;
using UnityEngine;

namespace ElsaFen.Serialization
{
	[Serializable]
	public class MissionSerializationData {
		public int score;
		public bool[] stars = new bool[3];
	}
}
