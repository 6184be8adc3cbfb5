// Stand-in for Unity's Camera and Screen: no rendering; an orthographic camera maps screen,
// viewport and world points over its part (rect) of a Screen.width x Screen.height screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 640, height = 1136;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true,
			autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first enabled camera on an active object tagged "MainCamera", else one named "Main Camera".
		public static Camera main
		{
			get
			{
				var all = FindObjectsOfType<Camera>();
				foreach (var c in all)
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				foreach (var c in all)
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.name == "Main Camera") return c;
				return null;
			}
		}

		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		public float aspect { get { var p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			var r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var q = transform.rotation;
			return transform.position + q * Vector3.right * ((v.x - 0.5f) * 2f * orthographicSize * aspect)
				+ q * Vector3.up * ((v.y - 0.5f) * 2f * orthographicSize) + q * Vector3.forward * v.z;
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var q = transform.rotation;
			var d = w - transform.position;
			return new Vector3(Vector3.Dot(d, q * Vector3.right) / (2f * orthographicSize * aspect) + 0.5f,
				Vector3.Dot(d, q * Vector3.up) / (2f * orthographicSize) + 0.5f, Vector3.Dot(d, q * Vector3.forward));
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
	}
}
