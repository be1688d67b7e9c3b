/*
 * Runs a two-phase beam attack: a charge, then a laser that sweeps from a start point to an end
 * point and hurts the main player. InitAttack or ForcePlanOfAttack starts the charge, and
 * LateUpdate counts attackTime down. When the charge ends, InitPhaserDischarge works out the sweep
 * endpoints, unless they were forced, and spawns the laser. Each later frame, the time left drives
 * UpdateCannonMovement, which aims the beam, deals damage, lays mines and aims the extra weapons.
 * HaltAttack then removes the laser and starts the cooldown that IsFiring reports.
 */
using System.Collections.Generic;
using UnityEngine;
using pelderen;

public class AM_PhotonCannon : MonoBehaviour {

	public Hovl_Laser hovlLaser;
	float dischargeTime;
	private Vector3 cst;
	private Vector3 cen;
	public bool instantHit;
    public bool useSpecificPosSet;
	public WeaponBase[] lateWeapons;
	public GameObject mineToLayRef;
	float mineToLayInterval;
	public float accelerationPerSecond;
	private float currentAcceleration;
	private Hovl_Laser currentLaser;
	public float cooldown;
	public bool sortAxisRandom;
	public float targetOffsetX;
	private bool dischargeMade;
	public float rechargeTimeDef = 1;
	public float chargeTimeDef = 2;
	public float maxLaserLength = 128;
	public float endY = 7;
	public float endZ = 1;
	public ParticleSystem chargeEffect;
	float lazyCooldown = -666;
	private CharacterBasic target;
	public bool isVertical = true;
	public bool setLayermask = true;
	private float attackTime = -1;
	private bool forcedData;
	public float laserSpeed = 1;
	public float DamagePerSecond = 2;
	public float mineSpawnInterval = 0.125f;
	private List<GameObject> hits = new List<GameObject>();
	public bool applyForceVectorWhileFiring = true;
    public CharacterBasic owner;
	private float hitsClear;
	private bool isBusy;

	/// <summary>
	/// Ignores currentAcceleration, so the real time is shorter when accelerationPerSecond is above
	/// zero. Example: (1 + 2) / 1 = 3 seconds.
	/// </summary>
	public float GetTotalUseTime()
	{
		return (rechargeTimeDef + chargeTimeDef) / laserSpeed;
	}

	private void InitPhaserDischarge()
	{
		dischargeMade = true;
		// The second phase reuses attackTime, now counting down from chargeTimeDef;
		// currentAcceleration is reset here only, so it keeps growing through the charge.
		attackTime = chargeTimeDef;
		currentAcceleration = 0;

		if(!forcedData)
		{
			if (sortAxisRandom) 
			{
				isVertical = Utils.headOrTails();
			}
			// The sweep runs along endAxis: up when vertical, otherwise right or left at random.
			var endAxis = Vector3.up;
			if (!isVertical) 
			{
				endAxis = Vector3.right;
				if (Utils.headOrTails())
				{
					endAxis *= -1;
				}
			}

			// target is only used on this unforced path; ForcePlanOfAttack passes null and sets
			// forcedData, so the null is never read.
			var tgPos = target.GetCenterPos();
			if (targetOffsetX != 0)
			{
				var dirToTg = (tgPos-transform.position).normalized;
				// (z, y, -x) turns the direction 90 degrees about Y, shifting the aim sideways.
				// Example: direction (1,0,0) with offset 2 gives (0,0,-2).
				dirToTg = new Vector3(dirToTg.z, dirToTg.y, -dirToTg.x)*targetOffsetX;
				tgPos += dirToTg;
			}
            

			// The end point follows the main player, not target, raised endY units along endAxis.
			cen = MainPlayer.instance.transform.position + (endAxis * endY);

			var dirEnd = cen - transform.position;
			// Pushed 32 units further out from the cannon so the floor linecast can find where the
			// beam would land.
			cen += dirEnd.normalized * 32;

			//LE SEGUNDO RAYCAST POSIBLEMNETE SEA REDUNDANTE
            if (Physics.Linecast(tgPos, cen, out var hit, LayerData.instance.layerFloor))
			{
				// End point clamped to the first floor hit between the target and the far end.
				cen = hit.point;
			}

			// Start point sits 65% of the way from target to cannon. Example: target at 0 and
			// cannon at 10 give 6.5.
			cst = Vector3.Lerp(tgPos, transform.position, 0.65f);

			{
				// Moved 8 units against endAxis so the sweep crosses the target, then clamped to
				// floor between cannon and start.
				cst += -endAxis * 8;
				if (Physics.Linecast(transform.position, cst, out var hit2, LayerData.instance.layerFloor))
				{
					cst = hit2.point;
				}
			}
		}

		if(currentLaser != null)
			KillCurrentLaser();

		// Spawned as a child of the cannon and first aimed at the sweep start.
		var laserObj = GameObject.Instantiate(hovlLaser.gameObject, transform.position, transform.rotation, transform);
		laserObj.transform.LookAt(cst);
		currentLaser = laserObj.GetComponent<Hovl_Laser>();

        if (setLayermask)
        {
            currentLaser.SetLayerMask(LayerData.instance.enemyBulletLayer);
        }

		currentLaser.MaxLength = maxLaserLength;
		laserObj.SetActive(true);
	}

	internal void GotEquippedBy(CharacterBasic character)
	{
		foreach (var weaponBase in lateWeapons) {
			weaponBase.GotEquippedBy(character);
		}
	}

	/// <summary>
	/// hits is cleared so that instantHit damage can land again in the new attack.
	/// </summary>
	internal void InitAttack(CharacterBasic target)
	{
		this.target = target;
		chargeEffect.Play();
		attackTime = rechargeTimeDef;
		dischargeMade = false;
		forcedData = false;

		isBusy = true;

		hits.Clear();
	}

	public void ForcePlanOfAttack(Vector3 startPos, Vector3 endPos)
	{
		InitAttack(null);

		// Must come after InitAttack, which resets forcedData to false.
		forcedData = true;
		cst = startPos;
		cen = endPos;
	}

	private void LateUpdate()
	{
		if (attackTime > 0) 
		{
			// Countdown rate is laserSpeed plus accumulated acceleration. Example: speed 1 with no
			// acceleration makes a 2-unit phase last 2 seconds.
			attackTime -= Time.deltaTime*(laserSpeed + currentAcceleration);
			currentAcceleration += Time.deltaTime*accelerationPerSecond;
			if (!dischargeMade)
			{
				if (attackTime <= 0)
				{
					chargeEffect.Stop();
					InitPhaserDischarge();
					dischargeMade = true;
				}
			}
			else
			{
				// ratio falls from 1 to 0 across the discharge phase.
				var ratio = attackTime / chargeTimeDef;
				
				ratio = Mathf.Clamp01(ratio);
			
				UpdateCannonMovement(ratio);

				if (attackTime <= 0) 
				{
					HaltAttack();
				}
			}

		}
		// lazyCooldown only counts down when a cooldown is configured; KillCurrentLaser refills
		// it.
		if(cooldown != 0)
			lazyCooldown -= Time.deltaTime; 
	}

	private void UpdateCannonMovement(float ratio)
	{
		// 1-ratio rises from 0 to 1, so the aim moves from cst toward cen. Example: ratio 0.75
		// aims 25% of the way along.
		var dir = Vector3.Lerp(cst, cen, 1-ratio) - transform.position;

		if (currentLaser.hitOnLastUpdate || useSpecificPosSet) 
		{
			// The mine timer is not reset between attacks. A mine drops as soon as it reaches
			// zero, then every mineSpawnInterval while the laser keeps hitting.
			mineToLayInterval -= Time.deltaTime;

			if (mineToLayInterval <= 0) 
			{
				mineToLayInterval += mineSpawnInterval;
				LayMineAt(currentLaser.lastHitPoint);
			}

		}

		// Far point at full beam length, shortened by the linecast to the first collider it
		// reaches.
		var backDir = transform.position + dir.normalized * maxLaserLength;

		if(Physics.Linecast(transform.position, backDir, out var hitInfo, LayerData.instance.enemyBulletLayer))
		{
			backDir = hitInfo.point;

			if (MainPlayer.instance.gameObject == hitInfo.collider.gameObject) 
			{
                // With instantHit, each collider takes DamagePerSecond once per attack through the
                // hits list. Otherwise damage is spread over frames by deltaTime.
                if (instantHit) 
				{
					if(!hits.Contains(hitInfo.collider.gameObject))//SI NO, FUNCIONA MAL, HACE DOBLE DAÑO EN WILL
                    {
						MainPlayer.instance.DoDamage(DamagePerSecond, hitInfo.point, CharacterZero.DamageType.ShockLight, dir, owner);
						hits.Add(hitInfo.collider.gameObject);
					}
				}
				else
				{
					MainPlayer.instance.DoDamage(Time.deltaTime*DamagePerSecond, hitInfo.point, CharacterZero.DamageType.ShockLight, dir, owner);
				}
			}

		}

		currentLaser.transform.position = transform.position;
		
		if (useSpecificPosSet)
		{
			currentLaser.SetExplicitEndPos(backDir);
		}
		else {
			currentLaser.transform.LookAt(backDir);
		}

		// Extra weapons aim at the beam end and hold their trigger every frame until HaltAttack
		// releases them.
		foreach (var weaponBase in lateWeapons) 
		{
			weaponBase.transform.LookAt(backDir);
			weaponBase.SetTriggerDown(true);
		}

		//Desplazar lobo mientras dispara
		if (owner && applyForceVectorWhileFiring) {
			// Pushes the owner opposite the beam direction, scaled by frame time.
			owner.AddForceVector(-currentLaser.transform.forward * Time.deltaTime);
		}
	}

	private void LayMineAt(Vector3 lastHitPoint)
	{
		if (mineToLayRef) 
		{
			Debug.DrawLine(lastHitPoint, lastHitPoint + Vector3.up * 5, Color.red, 20);
			// Mine placed 0.3 units above the hit point; the debug line shows in the editor for 20
			// seconds.
			Instantiate(mineToLayRef, lastHitPoint + Vector3.up * 0.3f, Quaternion.identity);
		}
	}

	private void KillCurrentLaser()
	{
		if (currentLaser) 
		{
			currentLaser.DisablePrepare();
			// The beam is told to wind down and is destroyed after 3 seconds, not at once.
			Destroy(currentLaser.gameObject, 3);
		}
		if(cooldown != 0)
			lazyCooldown = cooldown;
	}
	
	private void OnDisable()
	{
		if (currentLaser) 
		{
			HaltAttack();
		}
	}

	/// <summary>
	/// lazyCooldown starts at -666, so this is false until the first laser is killed.
	/// </summary>
	public bool IsFiring()
	{
		return isBusy || lazyCooldown > 0;
	}

	/// <summary>
	/// Returns every phase flag to idle; chargeEffect and lateWeapons are null-checked because this
	/// also runs from OnDisable.
	/// </summary>
	internal void HaltAttack()
	{
		isBusy = false;

		if(chargeEffect)
			chargeEffect.Stop();
		if (currentLaser)
		{
			KillCurrentLaser();
		}
		Debug.Log("Kill photom cannon lasers");

		dischargeMade = false;
		attackTime = -1;

		if (lateWeapons != null) 
		{
			foreach (var weaponBase in lateWeapons)
			{
				if(weaponBase)
					weaponBase.SetTriggerDown(false);
			}
		}
	}
}
