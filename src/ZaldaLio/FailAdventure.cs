/*
 * In game mode 1, once the party is all dead or leaving, runs Fail once: it charges the
 * resurrection cost, fades out for 3 seconds, then moves the party to its resurrection point, or
 * to the "Start" point when none is set, and restores it.
 */
using UnityEngine;
using System.Collections;
using col = ZaldaLio.col;

namespace ZaldaLio
{
public class FailAdventure: MonoBehaviour {
	public bool launched;
	void Update()
	{
	if (GD.GameMode==1)
	{
	if (party.AllDead() || party.LeaveAdventure)
	if (!launched)
	StartCoroutine("Fail");
	}
	}

	IEnumerator Fail()
	{
		launched=true;
		CD.KilledBandsForReward.Clear();
		CD.KilledBandsForXP.Clear();
		new GuiTitleText("Returning to Resurrection Point...",400,200,col.orange);
		int cost=party.GetResurrectionCost();
		if (cost>0)
		{
		new GuiTitleText("Resurrection cost : "+cost,700,200,col.orange);
		}
		party.Silver-=cost;
		ItemsBarWin.Update();
		GD.FadeToBlack=true;
		GD.Fading=true;
		
		yield return new WaitForSeconds(3);
		
		TravelPoint pt=null;
		if (party.ResurrectPoint!=string.Empty)
		pt=GD.GetTravelPoint(party.ResurrectPoint);
		else
		pt=GD.GetTravelPointByName("Start");
		// No yield separates clearing launched from RestoreAll, so Update cannot relaunch Fail
		// mid-recovery.
		launched=false;
		party.TravelTo(pt.pos,pt.GetMap());
		party.RestoreAll(true);
		party.Died=false;
	}
}
}
