using UnityEngine;

/// <summary>
/// The camera looking at the underground garden. A drag held near the top or bottom edge of the
/// screen scrolls it up or down, between minY and maxY; as the top row it shows changes, the grid
/// overlay's rows follow.
/// </summary>
public class Camera_Underground : MonoSingletonNoCreate<Camera_Underground>
{
	public Camera cam;
	public float dragBorder = 60f;
	public float scrollSpeed = 6f;
	public float minY = -30f;
	public float maxY = -5f;

	public float gameControlSpeed = 8f;
	public bool gameControlled { get; private set; }

	private int _topVisibleLayerId;
	private Vector3 _gameControlledPosition;

	// What the camera moves by.
	public Transform parentTransform
	{
		get { return cam.transform; }
	}

	/// <summary>
	/// The game takes the camera to inPosition, at once when inInstantSnap; the player's border
	/// drags don't move it until ReleaseGameControl.
	/// </summary>
	public void SetGameControlledPosition(Vector3 inPosition, bool inInstantSnap = false)
	{
		gameControlled = true;
		_gameControlledPosition = inPosition;
		if (inInstantSnap)
			cam.transform.position = inPosition;
	}

	public void ReleaseGameControl()
	{
		gameControlled = false;
	}

	private void Start()
	{
		_topVisibleLayerId = TopVisibleLayerId();
	}

	public bool IsInDragBorder(Vector2 inScreenPos)
	{
		return inScreenPos.y < dragBorder || inScreenPos.y > Screen.height - dragBorder;
	}

	public void ProcessBorderDrag(Vector2 inScreenPos)
	{
		if (gameControlled || !IsInDragBorder(inScreenPos))
			return;
		Vector3 position = cam.transform.position;
		position.y = Mathf.Clamp(position.y + (inScreenPos.y < dragBorder ? -1f : 1f) * scrollSpeed * Time.deltaTime, minY, maxY);
		cam.transform.position = position;
	}

	// The world y of the top row in view: 0 for row 0, negative further down.
	private int TopVisibleLayerId()
	{
		return Mathf.CeilToInt(cam.transform.position.y + cam.orthographicSize);
	}

	private void Update()
	{
		if (gameControlled)
			cam.transform.position = Vector3.MoveTowards(cam.transform.position, _gameControlledPosition, gameControlSpeed * Time.deltaTime);
		int layerId = TopVisibleLayerId();
		if (layerId != _topVisibleLayerId)
		{
			MonoSingleton<GridSelectManager>.instance.UpdateGridLocation(layerId, _topVisibleLayerId);
			_topVisibleLayerId = layerId;
		}
	}
}
