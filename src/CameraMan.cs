/*
 * Switches which cameras render: the player-following Camera2D, a minimap Camera2D, a cutscene
 * camera and a GUI camera stacked above them. Each mode method turns camera objects on or off and
 * sets how the GUI camera clears: solid black when the player view is off, depth-only when
 * something renders beneath it. The culling mask saved in Awake is what restores the player camera
 * after level colliders have been drawn.
 */
using UnityEngine;

public class CameraMan : MonoBehaviour
{
	public Camera2D camera2D = null;						//	camera2D.cs is the required main camera
	public Camera2D minimap2D = null;
	public Camera parallaxCamera = null;					//	This camera renders the parallax layer
	public GameObject cutsceneCamera = null;				//	This camera is on/off when cutscenes play
	public Camera guiCamera = null;							//	This camera is stacked above camera2D, that way we don't get black screens
	public LayerMask levelColliderLayers;
	
	public Transform minimapTarget = null;
	
	/// <summary>
	/// Taken in Awake, before any SetRenderLevelColliders call can widen the mask.
	/// </summary>
	private LayerMask originalCullingMask;					//	camera2D camera culling backup mask
	
	public void Awake()
	{
		originalCullingMask = camera2D.camera.cullingMask;
	}
	
	void OnDestroy()
	{
		camera2D = null;
		parallaxCamera = null;
		cutsceneCamera = null;
		guiCamera = null;
		minimap2D = null;
	}
	
	public void Restart()
	{
		// Both cameras reset zoom and bounds first; the minimap then ends inactive and the player
		// camera active.
		camera2D.Restart();
		minimap2D.Restart();

		DisableMiniMapCamera();
		EnablePlayerCamera();
	}
	
	public void DisableMainCameras()
	{
		if (guiCamera)
		{
			// With the player and cutscene cameras off, the GUI camera clears to solid black, so
			// nothing shows beneath it.
			guiCamera.clearFlags = CameraClearFlags.SolidColor;
			guiCamera.backgroundColor = Color.black;
		}
		DisablePlayerCamera();
		DisableCutSceneCamera();
	}
	
	public bool IsTargetOnRightSide()
	{
		return camera2D.IsTargetOnRightSide();
	}
	
	public void ShakeCamera()
	{
		camera2D.ShakeCamera();
	}
	
	public void EnablePausedMenuCamera()
	{
		if (guiCamera)
		{
			guiCamera.clearFlags = CameraClearFlags.SolidColor;
			guiCamera.backgroundColor = Color.black;
		}
		DisablePlayerCamera();
		DisableCutSceneCamera();
	}
	
	public void EnableTrickReferenceCamera()
	{
		if (guiCamera)
		{
			// Depth-only clearing keeps anything rendered beneath visible behind the GUI.
			guiCamera.clearFlags = CameraClearFlags.Depth;
		}
		DisablePlayerCamera();
		DisableCutSceneCamera();
	}
	
	public void DisableTrickReferenceCamera()
	{
		EnablePausedMenuCamera();
	}
	
	public void EnableMiniMapCamera(Vector3 startPos)
	{
		if (guiCamera)
		{
			guiCamera.clearFlags = CameraClearFlags.Depth;
		}
		// The minimap target is placed before the minimap object is activated.
		minimapTarget.position = startPos;
		minimap2D.gameObject.SetActiveRecursively(true);
	}
	
	public void DisableMiniMapCamera()
	{
		minimap2D.gameObject.SetActiveRecursively(false);
		// This leaves the paused-menu state, which is why Restart calls EnablePlayerCamera
		// afterwards.
		EnablePausedMenuCamera();
	}
	
	public void EnableDemoReferenceCamera()
	{
		EnablePlayerCamera();
	}

	public void EnablePlayerCamera()
	{
		camera2D.gameObject.SetActiveRecursively(true);
		DisableCutSceneCamera();
		// Undoes any collider layers added by SetRenderLevelColliders.
		camera2D.camera.cullingMask = originalCullingMask;
		if (guiCamera)
		{
			guiCamera.clearFlags = CameraClearFlags.Depth;
		}
		// Camera2D goes back to scaled Time.deltaTime for zoom and follow.
		camera2D.useRealTime = false;
	}
	
	public void EnableCutSceneCamera()
	{
		cutsceneCamera.gameObject.SetActiveRecursively(true);
		DisablePlayerCamera();
		camera2D.camera.cullingMask = originalCullingMask;
		if (guiCamera)
		{
			guiCamera.clearFlags = CameraClearFlags.Depth;
		}
	}
	
	public void DisablePlayerCamera()
	{
		camera2D.gameObject.SetActiveRecursively(false);
	}
	
	public void DisableCutSceneCamera()
	{
		cutsceneCamera.gameObject.SetActiveRecursively(false);
	}
	
	public void SetTarget(Transform newTarget, bool snap = false)
	{
		camera2D.SetTarget(newTarget, snap);
	}
	
	public void SetRenderLevelColliders(bool render)
	{
		if (render)
		{
			// Bitwise OR adds the collider layers to the layers already shown.
			camera2D.camera.cullingMask = camera2D.camera.cullingMask | levelColliderLayers;
			parallaxCamera.backgroundColor = Color.white;
		}
		else
		{
			camera2D.camera.cullingMask = originalCullingMask;
			parallaxCamera.backgroundColor = Color.black;
		}
	}
}
