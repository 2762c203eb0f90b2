// Stand-in for the engine's UI components: what a player would see of them, kept as values.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float _fillAmount = 1f;
        public Sprite sprite;
        public Color color = Color.white;
        public bool fillClockwise = true;

        /// <summary>Kept in 0..1, as the engine does.</summary>
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Outline : Behaviour
    {
        public Color effectColor = Color.black;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        /// <summary>Kept in 0..1, as the engine does.</summary>
        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }
    }
}
