/*
 * Base attack component whose attack and cancel hooks do nothing unless overridden.
 */
using UnityEngine;

namespace _000_Game
{
	public abstract class PlayerAttackAbstract : MonoBehaviour
	{
		public virtual void Attack()
		{
		}

		public virtual void CancelAttack()
		{
		}
	}
}
