// Small working replacement for EZ GUI: panels (UIPanelBase, UIPanel) and the UIPanelManager that shows one at a time.
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour
{
}

public class UIPanel : UIPanelBase
{
}

// Showing a panel activates its GameObject, dismissing deactivates it (its own flag only, so the game's
// choices for objects inside it are kept).
public class UIPanelManager : MonoBehaviour
{
	UIPanelBase current;

	public UIPanelBase CurrentPanel { get { return current; } }

	public void BringIn(UIPanelBase panel)
	{
		if (panel == current) return;
		Dismiss();
		current = panel;
		if (current != null) current.gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		if (current != null) current.gameObject.SetActive(false);
		current = null;
	}
}
