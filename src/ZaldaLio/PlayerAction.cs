using UnityEngine;

namespace ZaldaLio
{
	/// <summary>
	/// An order that waits for the player's target click (party.playeraction).
	/// Globals.PlayerGameActions carries it out on the click and sets party.playeraction to null
	/// when it is done or cancelled with a right click.
	/// ActionType 1 casts spell from actor; 2 hands the item ItemName to the clicked ally.
	/// AskedTargetType: 1 ally, 2 enemy, 3 area, 4 second ground spot.
	/// </summary>
	public class PlayerAction
	{
		public int ActionType;
		public int AskedTargetType;
		public Actor actor;
		public Spell spell;
		public string ItemName;

		// Filled by the click.
		public Actor target;
		public Vector2 vec1;
		public Vector2 vec2;

		// Size of the magic circle shown for area targeting (mode 3).
		public float CircleScale = 1f;

		public static PlayerAction ForSpell(Actor actor, Spell spell)
		{
			PlayerAction pa = new PlayerAction();
			pa.ActionType = 1;
			pa.actor = actor;
			pa.spell = spell;
			pa.AskedTargetType = spell.TargetType;
			if (spell.Area > 0)
			{
				// The circle spans the spell's diameter, widened like DamageArea by the caster's
				// SpellsAreaMod percent.
				float areaMod = actor != null ? 1f + actor.SpellsAreaMod / 100f : 1f;
				pa.CircleScale = spell.Area * 2f * areaMod;
			}
			return pa;
		}

		public static PlayerAction ForHelpfulItem(string itemName)
		{
			PlayerAction pa = new PlayerAction();
			pa.ActionType = 2;
			pa.ItemName = itemName;
			pa.AskedTargetType = 1;
			return pa;
		}
	}
}
