// Stand-in for the game engine's UI parts (UnityEngine.UI): what would be drawn stays in fields.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite sprite;
    public Color color = Color.white;
    public float fillAmount = 1;
}

public class Text : Behaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class Outline : Behaviour { }
