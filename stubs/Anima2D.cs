// Stand-in for Anima2D's SpriteMeshInstance (a skinned sprite renderer): it keeps the sorting
// order and layer that the scripts set. Nothing is drawn.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
}
