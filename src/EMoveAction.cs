public enum EMoveAction
{
	REACH_WAYPOINT,
	CHANGE_DIRECTION,
}
