/*
 * Asset holding an ordered list of path positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathData : ScriptableObject {
	public List<PathPosition> pathPositions;
}
