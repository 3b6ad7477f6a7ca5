// Stands in for Unity's UnityEngine.UI, which is not available here: the state that decides what a touch reaches, and what a text says.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text = "";
}

public class Image : Component
{
    public bool raycastTarget = true;
}

public class Button : Component
{
    public bool interactable = true;
}
