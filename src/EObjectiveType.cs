/// <summary>
/// Objective kinds, with the pickup type kept apart under a separate Special heading.
/// </summary>
public enum EObjectiveType
{
    OBJECTIVE_TYPE_DESTROY_ALL,
	OBJECTIVE_TYPE_PROTECT,
	OBJECTIVE_TYPE_STAY_INSIDE_FOR,
	OBJECTIVE_TYPE_HOLD_TO_ACTION,
    OBJECTIVE_TYPE_GATHER_ALL,
    OBJECTIVE_TYPE_ARENA,
	
    //Special
    SPECIAL_OBJECTIVE_TYPE_PICKUP
}
