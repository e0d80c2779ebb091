// Stand-in for Unity's UI: the text and button components that the game holds.
namespace UnityEngine.UI;

public class Text : Component
{
	public string text = "";
	public Color color = Color.white;
}

public class Button : Component { }
