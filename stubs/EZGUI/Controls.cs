// Small working replacement for EZ GUI: the input controls (UIButton, UIStateToggleBtn, UIRadioBtn, UITextField) and UIProgressBar.
using UnityEngine;

// What the controls share: the input delegate and the "does it take input" rules. EZHost delivers pointer events here.
public abstract class EZControl : AutoSpriteBase, IUIObject
{
	public bool controlIsEnabled = true;
	// Set in a scene's inspector: the script and method a tap invokes, besides the input delegate.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	EZInputDelegate inputDelegate;

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	internal bool HasInputDelegate { get { return inputDelegate != null; } }

	// Enabled, active in the hierarchy and not on the game's NOTHING layer.
	internal virtual bool TakesInput
	{
		get { return controlIsEnabled && gameObject.activeInHierarchy && gameObject.layer != EZHost.NothingLayer; }
	}

	internal virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null) inputDelegate(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && scriptWithMethodToInvoke != null && methodToInvoke != "")
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
	}
}

public class UIButton : EZControl
{
	public enum CONTROL_STATE
	{
		NORMAL,
		DISABLED
	}

	public CONTROL_STATE controlState;

	public void SetControlState(CONTROL_STATE s)
	{
		controlState = s;
	}

	// A button drawn disabled takes no input either.
	internal override bool TakesInput
	{
		get { return base.TakesInput && controlState != CONTROL_STATE.DISABLED; }
	}

	// Takes over another button's look.
	public void Copy(UIButton other)
	{
		color = other.color;
		controlState = other.controlState;
		if (renderer != null && other.renderer != null) renderer.sharedMaterial = other.renderer.sharedMaterial;
	}
}

public class UIStateToggleBtn : EZControl
{
	public int stateNum;

	public int StateNum { get { return stateNum; } }

	public void SetToggleState(int s)
	{
		stateNum = s;
	}

	// The delegate sees the state before the tap; the state moves on after it.
	internal override void OnInput(ref POINTER_INFO ptr)
	{
		base.OnInput(ref ptr);
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) stateNum = 1 - stateNum;
	}
}

public class UIRadioBtn : EZControl
{
	bool on;

	// The buttons of a group (those of one parent object, as EZ GUI groups them) are exclusive: setting one clears the others.
	public bool Value
	{
		get { return on; }
		set
		{
			on = value;
			if (on && transform.parent != null)
				foreach (Transform t in transform.parent)
				{
					UIRadioBtn other = t.GetComponent<UIRadioBtn>();
					if (other != null && other != this) other.on = false;
				}
		}
	}

	// A tap checks the button; the delegate runs after and may set the buttons as it likes.
	internal override void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) Value = true;
		base.OnInput(ref ptr);
	}
}

public class UITextField : EZControl, IKeyFocusable
{
	public string text = "";
	public int maxLength;

	EZKeyboardCommitDelegate commitDelegate;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public string Content { get { return text; } }

	public bool MaxLengthExceeded { get { return maxLength > 0 && text.Length > maxLength; } }

	public void SetCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate = del;
	}

	// What the on-screen keyboard does when the player has typed and pressed done.
	internal void Commit(string typed)
	{
		Text = typed;
		if (commitDelegate != null) commitDelegate(this);
	}
}

public class UIProgressBar : AutoSpriteBase
{
	public float Value;
}
