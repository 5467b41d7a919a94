// Stand-in for the Unity engine: the UI behaviours, drawn by the host as text.
namespace UnityEngine.UI;

public class Image : Behaviour {
    public float fillAmount = 1;
}

public class Text : Behaviour {
    public string text;
}
