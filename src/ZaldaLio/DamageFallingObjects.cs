/*
 * Every TimeForDamage units of game time, deals dmgb plus a random extra up to dmgr around this
 * object, or instead adds a FastHeal effect to living actors on the Enemy side within Dist;
 * holding ItemProtected blocks either.
 */
using UnityEngine;
using mt=ZaldaLio.mt;
using col=ZaldaLio.col;
using UnityEngine.AI;

namespace ZaldaLio
{
public class DamageFallingObjects : MonoBehaviour 
{
	public bool OneShot;
	public bool Done;
	Vector2 pos;
	public bool Enemy;
	public bool Heal;

	GameObject GO;

	float Timer;
	public int dmgb=60;
	public int dmgr=40;
	public int TimeForDamage=120;
	public float Dist=8;
	public int Type1=4;
	public int Type2=4;
	public int def=11;
	public string ItemProtected=string.Empty;

	Actor xpact;


	void Start () 
	{
	}

	void Update () 
	{
		if (Done) return;
		Timer+=time.AppSpeed;
		if (Timer>=TimeForDamage)
		{
			Execute();
			Timer=0;
		}
	}

	public void Execute()
	{
		// Done is set before the protection check, so a one-shot is used up even when the item
		// prevents its effect.
		if (OneShot) Done=true;
		if (ItemProtected!=string.Empty)
		if (party.InventoryHasItem(ItemProtected))
		return;
		if (!Heal){
		Damage D= new Damage(Enemy,dmgb+mt.rnd(0,dmgr),mt.V3toV2(transform.position), 
		Dist,Type1,Type2,xpact);
		D.Execute();
		}
		else
		foreach (Actor a in CD.ActorsList)
		if (!a.Dead && a.Enemy==Enemy 
		&& mt.Distance(a.pos,mt.V3toV2(transform.position))<Dist)
		a.AddEffect("FastHeal",5000,mt.rnd(dmgb,dmgb+dmgr));
	}
}
}
