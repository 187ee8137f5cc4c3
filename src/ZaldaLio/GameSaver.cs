/*
 * In game mode 1 and outside scenes, saves the party once count1 passes 1200 units of game time,
 * e.g. after 1201 updates at AppSpeed 1, and keeps waiting while combat or the stats window blocks
 * it.
 */
using UnityEngine;
using System.Collections.Generic; //Dictionaries and Lists
using AdvancedInspector;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using mt=ZaldaLio.mt;
using col=ZaldaLio.col;
using scn=ZaldaLio.scn;
using UnityEngine.AI;

namespace ZaldaLio
{
public class GameSaver : MonoBehaviour 
{
	public float count1;
	public float count2;
	
	void Update () 
	{
	if (GD.GameMode!=1) return;
	if (scn.Playing) return;
	if (party.SaveName==string.Empty){
	party.SaveName=party.OldSaveName;
	}
	count1+=time.AppSpeed;
	count2+=time.AppSpeed;
	if (count1>1200 && !party.InCombat() && !StatsWin.Visible()){
	party.Save();
	count1=0;
	}
	}

}
}
