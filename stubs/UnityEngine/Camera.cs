// Stand-in for the engine's Camera component: it renders nothing. Its projection is a perspective
// one along its forward axis onto the fixed screen (Screen.cs).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float tanHalfFOV { get { return Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		// Screen pixels from the bottom left corner, and the distance in front of the camera as z.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float scale = p.z * tanHalfFOV;
			return new Vector3(Screen.width * 0.5f * (1f + p.x / (scale * aspect)), Screen.height * 0.5f * (1f + p.y / scale), p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2f - 1f) * tanHalfFOV * aspect, y = (position.y / Screen.height * 2f - 1f) * tanHalfFOV;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}
}
