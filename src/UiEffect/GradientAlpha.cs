using UnityEngine;

namespace UiEffect
{
    /// <summary>
    /// Vertical alpha gradient on the title picture; the drawing is the renderer's, so only the
    /// values TitleManager sets and reads are held here.
    /// </summary>
    public class GradientAlpha : MonoBehaviour
    {
        public float alphaTop = 1;
        public float gradientOffsetVertical;
    }
}
