// Stands in for EZ GUI's POINTER_INFO (with INPUT_EVENT) and IUIObject.
public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, RELEASE, TAP, RELEASE_OFF, MOVE_OFF, DRAG }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public interface IUIObject
{
	object Data { get; set; }
}
