// A plain stand-in for Unity's UI: a Text holds its words and colour; nothing is drawn.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
    public Color color = Color.white;
}

public class RawImage : Component
{
}
