// Small working replacement for EZ GUI: pointer info, input/commit delegates and the control interfaces.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		RELEASE,
		TAP,
		MOVE_OFF,
		RELEASE_OFF
	}

	public INPUT_EVENT evt;
	public Vector3 origPos;		// where the touch went down
	public Vector3 devicePos;	// where the touch is now
	public IUIObject targetObj;	// the control hit
}

public interface IUIObject
{
	Transform transform { get; }
	GameObject gameObject { get; }
}

public interface IUIListObject : IUIObject
{
	object Data { get; set; }
	string Text { get; set; }
}

public interface IKeyFocusable
{
	string Content { get; }
}
