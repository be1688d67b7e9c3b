/*
 * On every enable, sets the local z angle to a random value within zRange, keeping x and y.
 */
using UnityEngine;

namespace _000_Game
{
	public class OnEnableRandomRotation : MonoBehaviour
	{
		[SerializeField] private Vector2 zRange;
		private Transform _transform;

		private void OnEnable()
		{
			if(_transform == null)
				_transform = transform;
			var angles = _transform.localEulerAngles;
			angles.z = Random.Range(zRange.x, zRange.y);
			_transform.localEulerAngles = angles;
		}
	}
}
