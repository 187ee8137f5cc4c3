using System.Collections.Generic;

namespace ZaldaLio
{
	/// <summary>
	/// An area aura carried by an actor, ticked by the combat loop through CD.AurasList.
	/// Every Interval seconds the actors within Dist of the carrier get EffectName, on the side
	/// chosen as in Effect.AuraGive (allies for a helpful effect, foes for a negative one). Those
	/// who leave the area lose it again; when the carrier dies the aura ends (Done).
	/// </summary>
	public class Aura
	{
		public Actor carrier;
		public string EffectName;
		public float Dist;
		public float Power;
		public float Interval = 1f;
		public bool Done;

		float timer;
		List<Actor> receivers = new List<Actor>();

		public void Update()
		{
			if (Done)
				return;
			if (carrier == null || carrier.Dead)
			{
				End();
				return;
			}
			// Timers in scaled milliseconds, as the effect aura timers in Classes.cs.
			timer -= time.AppSpeed1000;
			if (timer >= 0)
				return;
			timer = Interval * 1000f;

			EffectType et = EffectType.GetEffectType(EffectName);
			if (et == null)
			{
				End();
				return;
			}
			List<Actor> inRange = Actor.ActorsInArea(carrier.pos, Dist, carrier.Enemy != et.Negative);
			inRange.Remove(carrier);

			foreach (Actor r in receivers.ToArray())
			{
				if (!inRange.Contains(r))
				{
					r.RemoveEffect(EffectName, true);
					receivers.Remove(r);
				}
			}
			foreach (Actor a in inRange)
			{
				// No stacking; 40 is the constant timer, so the effect lasts while in the area.
				if (a.CheckEffect(EffectName) == null)
				{
					a.AddEffect(EffectName, 40f, Power);
					if (!receivers.Contains(a))
						receivers.Add(a);
				}
			}
		}

		/// <summary>
		/// Takes the effect back from everyone who got it and stops the aura.
		/// </summary>
		public void End()
		{
			foreach (Actor r in receivers)
				r.RemoveEffect(EffectName, true);
			receivers.Clear();
			Done = true;
		}
	}
}
