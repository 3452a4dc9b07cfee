using PlanetWars.ObjectiveSystem.SideObjectives;
using System;
using System.Collections.Generic;

/// <summary>
/// Objective that should pop up at some point, contain 1+ subobjectives.
/// Usually handled inside an ObjectiveGroup.
/// </summary>
[Serializable]
public class Objectives
{
	/// <summary>
	/// All objectives in one entry run together; the entry is complete once each of them is.
	/// </summary>
	public List<Objective> objective;
	public bool isCompleted;
}
