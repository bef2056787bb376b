// Stand-in for Unity's UI (UnityEngine.UI): graphics keep their text, sprite and colour; a button keeps what a click does.
namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text; }
	public class Image : Graphic { public Sprite sprite; }
	public class Button : MonoBehaviour { public System.Action onClick; }
}
