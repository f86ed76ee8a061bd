// Stand-in for Anima2D's SpriteMeshInstance: a skinned sprite's sorting order and layer.
using UnityEngine;

namespace Anima2D
{
	public class SpriteMeshInstance : MonoBehaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
}
