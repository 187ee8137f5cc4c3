/*
 * Applies area damage, or healing, around this object's position every TimeForDamage units of game
 * time, once only when OneShot is set. Damage goes through the caster's MagicDmgArea when Apply
 * has set one, otherwise through a plain magical Damage, and a named effect is then added to
 * actors in the area. Healing instead targets living actors on the caster's side within Dist.
 */
using UnityEngine;
using System.Collections.Generic;
using mt=ZaldaLio.mt;
using col=ZaldaLio.col;
using UnityEngine.AI;

namespace ZaldaLio
{
public class DamageArea : MonoBehaviour 
{
	public bool OneShot;
	public bool Done;
	Vector2 pos;
	public bool Enemy;
	public bool Heal;

	GameObject GO;

	float Timer;
	public float Min=2;
	public float Max=4;
	public float TimeForDamage=120;
	public float power=40;
	public float Dist=8;
	public float poweradj=-15;

	public int Type1=4;

	Actor act;

	public string EffectName=string.Empty;
	public float EffectPowerAdj;
	public float EffectTime;
	public int EffectVar1;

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

	public void Apply(float pow, Actor a)
	{
		// Example: Apply(50, a) with the default poweradj of -15 gives power 35.
		power=pow+poweradj;
		act=a;

	}

	public void Execute()
	{
		if (OneShot) Done=true;
		pos=mt.V3toV2(this.transform.position);
		float areaMod=1;
		if (act!=null)
		areaMod=mt.PercAdd(act.SpellsAreaMod);

		if (!Heal){
		bool enemy=Enemy;
		if (act!=null)
		{
		act.MagicDmgArea(Min,Max,power,pos,Dist,Type1).Execute();
		enemy=!act.Enemy;
		}
		else
		new Damage(!Enemy,mt.rndf(Min,Max),pos,Dist,Type1,Type1,act){Power=power,Magical=true}.Execute();

		// Spaces are stripped first, so a name made only of spaces adds no effect.
		if (EffectName.Replace(" ",string.Empty)!=string.Empty)
		{

		// Dist*areaMod is used only for this effect radius; the damage calls above receive Dist
		// itself.
		List<Actor> A=Actor.ActorsInArea(pos,Dist*areaMod,enemy);
		EffectType et=EffectType.GetEffectType(EffectName);
		if (et!=null)
		{
		foreach (Actor a in A)
		{
			Effect ff=null;
			if (EffectTime>0)
			ff = a.AddEffect(EffectName,EffectTime, power+EffectPowerAdj, EffectVar1);

			if (et.completecombat)
			ff = a.AddEffect(EffectName,1000, power+EffectPowerAdj, EffectVar1);

			// The fallback duration is power+EffectPowerAdj minus the target's Mfoc, e.g. 40+10-15
			// = 35, with an effect power of 1.
			if (EffectTime==0 && !et.completecombat)
			{
				float time=power+EffectPowerAdj-a.Mfoc;
				ff=a.AddEffect(EffectName,time,1,EffectVar1);
			}
		}
		}
		}

		} else
		foreach (Actor a in CD.ActorsList)
		if (!a.Dead && a.Enemy==(act!=null?act.Enemy:Enemy) 
		&& mt.Distance(a.pos,mt.V3toV2(this.transform.position))<Dist)
		a.AddHealEffect(mt.rndf(Min,Max));
	}
}
}
