/// <summary>
/// Actions a move step can execute: jump to path, stop, complete an objective, or pause.
/// </summary>
public enum EMoveActionExecute
{
	JUMP_TO_PATH,
	STOP,
	COMPLETE_AN_OBJECTIVE,
	PAUSE
}
