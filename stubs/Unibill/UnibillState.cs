// Stands in for the Unibill billing plug-in: the state the biller reports when it is ready.
public enum UnibillState {
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}
