using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Places icons and tooltips over the game world, converting positions between the main camera and
/// the GUI camera.
/// </summary>
public class GUIIconLayer : MonoBehaviour
{
	public Camera guiCamera;
	public Camera ingameCameraNoZoom;
	public Camera ingameCameraZoomable;
	
	public float ZPosition;
	
	// list of prefabs which can be instantiated as icon
	public List<Transform> LayerIconElements = new List<Transform>();

	private GameObject IconLayer;
	
	public static GUIIconLayer Instance;
	
	private int lastScreenWidth;
	private int lastScreenHeight;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start()
	{
		IconLayer = new GameObject();
		IconLayer.transform.parent = this.gameObject.transform;
		IconLayer.transform.localPosition = new Vector3(0f, 0f, ZPosition);
		lastScreenWidth = GfxSettings.Instance().GetScreenWidth();
		lastScreenHeight = GfxSettings.Instance().GetScreenHeight();
		// Half the screen height is used as orthographic size. The view then spans the screen
		// height in world units, so one unit is one pixel: a 960 px tall screen gives a size of
		// 480.
		guiCamera.orthographicSize = GfxSettings.Instance().GetScreenHeight() / 2f;
		ingameCameraNoZoom.orthographicSize = GfxSettings.Instance().GetScreenHeight() / 2f;
		ingameCameraZoomable.orthographicSize = GfxSettings.Instance().GetScreenHeight() / 2f;
	}
	
	public Transform addIconElement(GUILayerIcons icon)
	{
		// The enum value is used as the prefab index, so LayerIconElements must follow the
		// GUILayerIcons order.
		Transform iconPtr = Instantiate(LayerIconElements[(int)icon]) as Transform;
		
		iconPtr.parent = IconLayer.transform;
		
		//need to define Z-Index for tooltip so it stays on top !!!
		if(icon == GUILayerIcons.icon_ObjectToolTip)
		{
			iconPtr.transform.localPosition = new Vector3(0f, 0f, -10f);
		}
		else
		{
			iconPtr.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		
		iconPtr.gameObject.active = true;
		
		return iconPtr;
	}
	
	// sets the GameObject and all of its children active or inactive
	public void setGameObjectEnabled(GameObject go, bool enabled)
	{
		go.SetActiveRecursively(enabled);
	}
	
	// converts the screen position into the GUI world coordinates and updates the transform position
	public void PositionScreen(Transform transform, Vector3 position)
	{
		Camera mainCamera = Camera.main;
		// Goes world, then main-camera screen point, then GUI-camera world. The icon's own z is
		// kept, so its depth in the layer does not change.
		Vector3 guiPosition = guiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(position));
		transform.position = new Vector3(guiPosition.x, guiPosition.y, transform.position.z);
	}
	
	// converts the GUI position into the main camera's world coordinates and updates the transform position
	public void PositionWorld(Transform transform, Vector2 position)
	{
		Camera mainCamera = Camera.main;
		// This is the reverse of PositionScreen. Here the full result, including z, is written.
		transform.position = mainCamera.ScreenToWorldPoint(guiCamera.WorldToScreenPoint(position));
	}
	
	// converts the GUI position into world space
	public Vector3 PositionGUIScreenToWorld(Vector3 position)
	{
		return guiCamera.ScreenToWorldPoint(position);
	}
	
	public Vector3 WorldToScreenPoint(Vector3 position)
	{
		Camera mainCamera = Camera.main;
		return guiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(position));
	}
	
	public static implicit operator bool(GUIIconLayer gm)
	{
		// Unity's overloaded comparison also treats a destroyed component as null. The check can
		// therefore be written as `if (GUIIconLayer.Instance)`.
		return gm != null;
	}
}
