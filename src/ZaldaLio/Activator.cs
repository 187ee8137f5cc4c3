/*
 * Switches two optional GameObjects between states: Activate enables On and disables Off,
 * Deactivate does the reverse, and Reversed swaps both mappings.
 */
using UnityEngine;
using mt=ZaldaLio.mt;
using col=ZaldaLio.col;
using UnityEngine.AI;

namespace ZaldaLio
{
public class Activator : MonoBehaviour 
{
	public GameObject On;
	public GameObject Off;
	public bool TurnedOn;
	public bool Reversed;
	public string UnitID;

	public void CheckActivated()
	{
		// This only ever turns the object on, and only when UnitID appears in the party's list;
		// otherwise nothing changes.
		if (party.TunredOnList.Contains(UnitID))
		Activate();
	}

	public void Activate()
	{
		if (!Reversed){
		if (On!=null)
		On.SetActive(true);
		
		if (Off!=null)
		Off.SetActive(false);
		}

		if (Reversed){
		if (On!=null)
		On.SetActive(false);
		
		if (Off!=null)
		Off.SetActive(true);
		}

		TurnedOn=true;
	}
	
	public void Deactivate()
	{
		if (!Reversed){
		if (On!=null)
		On.SetActive(false);
		
		if (Off!=null)
		Off.SetActive(true);
		}

		if (Reversed){
		if (On!=null)
		On.SetActive(true);
		
		if (Off!=null)
		Off.SetActive(false);
		}

		TurnedOn=false;
	}
}
}
