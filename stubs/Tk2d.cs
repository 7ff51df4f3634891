// Stand-in for 2D Toolkit (tk2d): sprites, clipped sprites, text meshes, UI items, buttons and
// the UI camera's raycast mask. Not tk2d's code: components hold their values; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dClippedSprite : tk2dSprite
{
	public Vector2 clipBottomLeft = Vector2.zero;
	public Vector2 clipTopRight = Vector2.one;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
}

public class tk2dUIItem : MonoBehaviour { }

public class tk2dButton : MonoBehaviour { }

public class tk2dUICamera : MonoBehaviour
{
	LayerMask raycastLayerMask;

	public LayerMask FilteredMask { get { return raycastLayerMask; } }
	public void AssignRaycastLayerMask(LayerMask mask) { raycastLayerMask = mask; }
}
