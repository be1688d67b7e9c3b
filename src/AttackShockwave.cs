/*
 * Drives an expanding ring whose radius grows by 8 times speed per second, and sizes every
 * particle shape to match. The player takes damage when within 1 unit of the ring's edge and
 * within 1 unit of its height, and is then spared for 3 seconds. Once the radius passes
 * radiusLimit, the looped sound ends, the particles stop and the object is destroyed 4 seconds
 * later.
 */
using UnityEngine;

public class AttackShockwave : MonoBehaviour
{
	public float damage = 0.5f;

	public ParticleSystem[] particleSystems;
	ParticleSystem.ShapeModule[] shapes;
	public float speed = 1;

	FMOD_AnimationEvents aniEvt;

	public Transform soundHelper;

    // Start is called before the first frame update
    void Start()
    {
		aniEvt = GetComponent<FMOD_AnimationEvents>();
		aniEvt.FMOD_PlayAudioLoop();

		shapes = new ParticleSystem.ShapeModule[particleSystems.Length];
		for (int i = 0; i < particleSystems.Length; i++)
		{
			shapes[i] = particleSystems[i].shape;
		}
	}

	bool damageActive = true;
	float lastTimePlayerDamaged = 0;
	public float radiusLimit = 24;
	float yoyo = 0;

    // Update is called once per frame
    void Update()
    {
		if (damageActive == false)
        {
			return;
        }

		yoyo += Time.deltaTime * .5f * speed;

		// With speed 1, yoyo grows by 0.5 per second, so the radius grows by 8 per second and
		// passes the default limit of 24 after about 3 seconds.
		float radiusForKnockback = yoyo * 16;
		for (int i = 0; i < shapes.Length; i++)
		{
			shapes[i].radius = radiusForKnockback;
		}

		lastTimePlayerDamaged -= Time.deltaTime;
		if (lastTimePlayerDamaged <= 0)
		{
			if (MainPlayer.instance)
			{
				Vector3 v = MainPlayer.instance.transform.position - transform.position;
				float playerDist = v.magnitude;

				soundHelper.position = transform.position + v.normalized * radiusForKnockback;

				if (playerDist > radiusForKnockback - 1 && playerDist < radiusForKnockback + 1)
				{
					Vector3 playerPos = MainPlayer.instance.transform.position;
					if (playerPos.y > transform.position.y - 1 && playerPos.y < transform.position.y + 1)
					{
						lastTimePlayerDamaged = 3;
						MainPlayer.instance.DoDamage(damage, transform.position, CharacterZero.DamageType.Shock, MainPlayer.instance.transform.position - transform.position);
					}
				}
			}

			if (radiusForKnockback > radiusLimit)
            {
				aniEvt.FMOD_EndAudioLoop();

				damageActive = false;
				for (int j = 0; j < particleSystems.Length; j++)
				{
					particleSystems[j].Stop();
				}
				Destroy(gameObject, 4);
			}
		}
	}
}
