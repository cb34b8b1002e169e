// Stand-in for Unity's UI (namespace UnityEngine.UI): texts, images and buttons as state that the
// scripts, the example and the tests read; nothing is drawn. A tap is the host's part: it invokes
// onClick of an enabled Button on an active object.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);

        /// <summary>Gives the RectTransform the sprite's size.</summary>
        public void SetNativeSize()
        {
            RectTransform rect = GetComponent<RectTransform>();
            if (rect != null && sprite != null)
            {
                rect.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
