using UnityEngine;

/// <summary>
/// A MonoBehaviour that looks its transform and game object up once and keeps them.
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
	private Transform cachedTransform;
	private GameObject cachedGameObject;

	public Transform CachedTransform {
		get {
			if ( cachedTransform == null ) cachedTransform = transform;
			return cachedTransform;
		}
	}

	public GameObject CachedGameObject {
		get {
			if ( cachedGameObject == null ) cachedGameObject = gameObject;
			return cachedGameObject;
		}
	}
}
