// Stand-in for Unity's RectTransform, not Unity's own code: no layout is computed; the anchored
// position is the local position's x and y (anchors and pivot at the centre), and the size holds
// its value.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
