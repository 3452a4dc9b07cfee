/*
 * Serializable record grouping one move action with its waypoint, execution mode, optional target
 * Pathway and Objective, and the waypoint, next waypoint and start direction to switch to; it
 * holds data only.
 */
using UnityEngine;

[System.Serializable]
public class MoveActionArray{
	public EMoveAction moveAction;
	public int waypoint;
	public EMoveActionExecute moveActionExecute;
	public Pathway targetPath;
	public int newWaypoint;
	public int newNextWaypoint;
	public EStartDirection newStartDirection;
	public Objective objective;

	/// <summary>
	/// Parameter order differs from field order: objective comes before the three new-waypoint
	/// values.
	/// </summary>
	public MoveActionArray (EMoveAction moveAction, int waypoint, EMoveActionExecute moveActionExecute, Pathway targetPath, Objective objective, int newWaypoint, int newNextWaypoint, EStartDirection newStartDirection)
	{
		this.moveAction = moveAction;
		this.waypoint = waypoint;
		this.moveActionExecute = moveActionExecute;
		this.targetPath = targetPath;
		this.newWaypoint = newWaypoint;
		this.newNextWaypoint = newNextWaypoint;
		this.newStartDirection = newStartDirection;
		this.objective = objective;
	}
}
