/*
 * Singleton holding layer masks set in the inspector; a second instance disables itself and leaves
 * the first in place.
 */
using UnityEngine;
using pelderen;

public class LayerData : MonoBehaviour
{

	public static LayerData instance;

	public LayerMask defaultMask;
	public LayerMask layerInteractable;
	public LayerMask flyActorGround;
	public LayerMask layerFloor;
	public LayerMask playerHitableLayer;
	public LayerMask playerBulletLayer;
	public LayerMask enemyBulletLayer;
	public LayerMask playerHazard;
	public LayerMask enemyViewMask;
	public LayerMask enemy;

	void Awake() => Awake_Defs();

	#region Unique Implementation

	private void Awake_Defs()
	{
		if (instance)
		{
			this.enabled = false;
			return;
		}

		instance = this;
	}

	#endregion Unique Implementation

	internal LayerMask GetInteractableLayer()
	{
		return layerInteractable;
	}

	/// <summary>
	/// True when the layer's bit is already set in the mask; e.g. layer 3 checks the bit with value
	/// 8.
	/// </summary>
	public static bool IsOnLayermask(LayerMask mask, int layer)
	{
		return mask == (mask | (1 << layer));
	}
}
