/*
 * Shop button that, when committed, adds a component of its own runtime type to the
 * PlayerDataHelper object and registers that copy through AddHeroUpgrade. After registration, the
 * copy calls UpdateComponent each frame. Subclasses override the virtual hooks. The button reports
 * unavailable once the player object already has that type.
 */
using UnityEngine;

public class ShopButtonHeroUpgrade : BaseShopButton
{
	bool addedToPlayer = false;

	public override void CommitChoice()
	{
		if(!IsButtonAvailable())
		{
			return;
		}

		Debug.Log("--initializing the addition of component hero upgrade: "+name);

		System.Type heroUp = GetType();
		Debug.Log("c: "+heroUp);
		// GetType gives the derived type, so the new copy keeps the subclass overrides; as a
		// freshly added component it starts with default field values.
		Component hU = PlayerDataHelper.instance.gameObject.AddComponent(GetType());
		Debug.Log("comp: "+hU);
		ShopButtonHeroUpgrade sbhu = hU as ShopButtonHeroUpgrade;
		Debug.Log("sbhu: "+sbhu);

		sbhu.AddToPlayer();

		base.CommitChoice();

		Debug.Log("--end of the addition of component hero upgrade--");
	}

	public override bool IsButtonAvailable()
	{
		if(!base.IsButtonAvailable())
		{
			return false;
		}

		System.Type heroUp = GetType();

		Component hU = PlayerDataHelper.instance.gameObject.GetComponent(heroUp);
		if(hU)
		{
			return false;
		}

		return true;
	}

	public virtual void RemoveFromPlayer()
	{
	}

	public virtual void AddToPlayer()
	{
		Debug.Log("Adding Hero Upgrade Component: "+name);
		addedToPlayer = true;
		PlayerDataHelper.instance.AddHeroUpgrade(this);
	}

	void Update()
	{
		if(addedToPlayer)
		{	
			UpdateComponent();
		}
	}

	public virtual void UpdateComponent()
	{

	}

	/// <summary>
	/// In the editor, a copy placed directly on a PlayerDataHelper object registers itself at
	/// Start.
	/// </summary>
	void Start()
	{
		if(Application.isEditor)
		if(!addedToPlayer && GetComponent<PlayerDataHelper>())
		{
			AddToPlayer();
		}
	}
}
