/*
 * On every enable, rescales the object randomly, either uniformly from xyzSizeRange or per axis,
 * optionally relative to its Awake scale.
 */
using UnityEngine;

namespace _000_Game
{
	public class OnEnableRandomSize : MonoBehaviour
	{
		[SerializeField] private bool useAsPercent = true;
		[SerializeField] private Vector2 xyzSizeRange = new Vector2(-99,-99);
		[SerializeField] private Vector2 xSizeRange = new Vector2(1,1);
		[SerializeField] private Vector2 ySizeRange = new Vector2(1,1);
		[SerializeField] private Vector2 zSizeRange = new Vector2(1,1);
		private Vector3 _originalSize = new Vector3(-99,-99,-99);

		private void Awake()
		{
			_originalSize = transform.localScale;
		}

		private void OnEnable()
		{
			Vector3 size;
			// A -99 in either component switches to the per-axis ranges.
			if (xyzSizeRange.x != -99 && xyzSizeRange.y != -99)
			{
				var s = Random.Range(xyzSizeRange.x, xyzSizeRange.y);
				size = new Vector3(s, s, s);
			}
			else
			{
				size = new Vector3(
					Random.Range(xSizeRange.x, xSizeRange.y),
					Random.Range(ySizeRange.x, ySizeRange.y),
					Random.Range(zSizeRange.x, zSizeRange.y));
			}

			// As a percent, the random vector is multiplied by the original x scale only, so
			// original (2,1,1) with size (0.5,0.5,0.5) gives (1,1,1).
			var s1 = useAsPercent ? _originalSize.x * size : size;
			transform.localScale = s1;
		}
	}
}
