/*
 * Deactivates its GameObject a set number of seconds after each enable. When flagDisabled is set,
 * it also logs every enable and disable with the object's name.
 */
using UnityEngine;

namespace _000_Game
{
	public class DisableMe : MonoBehaviour
	{
		/// <summary>
		/// Values of -1 or below turn the timed disable off.
		/// </summary>
		[SerializeField] private float timer = -1f;
		Rigidbody rigid;
		bool boot;

		bool hasRigidbody;

		public bool flagDisabled = false;

		private void OnEnable()
		{
			if (timer > -1)
			{
				Invoke("DisableThis", timer);
			}

			if (flagDisabled)
			{
				Debug.Log("Who Enabled me? " + name);
			}
		}

		void SetupRigidbody()
		{
			if (hasRigidbody)
			{
			}
		}

		void Boot()
		{
			if (!boot)
			{
				boot = true;
				rigid = GetComponent<Rigidbody>();
				hasRigidbody = rigid != null;
			}
		}


		void DisableThis()
		{
			if (gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
			}
		}

		public void DisableParent()
		{
			// Throws when the object has no parent.
			transform.parent.gameObject.SetActive(false);
		}

		private void OnDisable()
		{
			if (flagDisabled)
			{
				Debug.Log("Who disabled me? " + name);
			}
		}
	}
}
