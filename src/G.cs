using UnityEngine;

/// <summary>
/// The scene's global view objects: the camera of the viewport and the mesh that shows its
/// rendered texture.
/// </summary>
public class G : CachedMonoBehaviour
{
	public static G S { get; private set; }

	public Camera ViewPortCamera;
	public MeshRenderer ViewRenderedTextureMeshRenderer;

	void Awake()
	{
		S = this;
	}
}
