// Stand-in for the Unity engine: UI components.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public float fillAmount = 1;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		/// <summary>
		/// Nothing here invokes onClick or reads interactable; Unity's Button invokes onClick on a
		/// click, and only while interactable.
		/// </summary>
		public UnityEvent onClick = new UnityEvent();
	}
}
