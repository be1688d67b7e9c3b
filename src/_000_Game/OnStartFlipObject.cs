/*
 * Once at Start, multiplies the local scale by sizeMultiplier per axis; a -1 component mirrors
 * that axis.
 */
using UnityEngine;

namespace _000_Game
{
	public class OnStartFlipObject : MonoBehaviour
	{
		[SerializeField] private Vector3 sizeMultiplier = new Vector3(1,1,1);
		private void Start()
		{
			var size = transform.localScale;
			size.x *= sizeMultiplier.x;
			size.y *= sizeMultiplier.y;
			size.z *= sizeMultiplier.z;
			transform.localScale = size;
		}
	}
}
