/*
 * Builds the loot of one chest or defeated foe as a slotted Equip array plus a Silver total. The
 * AddTreasureFromActor and AddToReward overloads roll items and silver, and every item lands
 * through AddEquipment. OpenReward then publishes the object as GD.CurrentReward and pays Silver
 * to the party. The take and drop methods move items between Equip and the party inventory, and
 * CloseReward clears the global.
 */
using System;
using System.Linq;
using UnityEngine;
namespace ZaldaLio
{
public class Reward
{
	public int Silver;
	public equip[] Equip=new equip[101];

	public Reward()
	{
	}


	public void AddTreasureFromActor(Actor a,float bandmulti = 1)
	{
		if(GD.ActiveTreasures)
		{

			float Power=a.cre.GetPower();
			// Base silver is 5–7% of the actor's power, and each gear piece that does not drop
			// adds another 2.5%. Example: power 100, SilverRate 1, neither weapon nor armour
			// drops: 5–7 plus 2.5 plus 2.5 gives 10–12 before bandmulti.
			float s=Power*mt.rndf(.05f,.07f)*GD.campaign.SilverRate;
			float BasePower=5;
			// Drop chance in percent is 5, or 50 for a unique creature; the random treasure roll
			// below uses 1.5 times it, so 7.5 or 75.
			if(a.cre!=null&& a.cre.Unique){BasePower=50;}
			if(mt.rndf(0,100)<BasePower && a.EquipedW[(int)slot.Weapon]!=null&&a.EquipedW[(int)slot.Weapon].model.Lootable)
			{
				AddEquipment(a.EquipedW[(int)slot.Weapon],-1);}else{s+=Power*.025f*GD.campaign.SilverRate;}

			if(mt.rndf(0,100)<BasePower && a.EquipedArmor!=null && a.EquipedArmor.model.Lootable)
			{
				AddEquipment(a.EquipedArmor,-1);
			}else{s+=Power*.025f*GD.campaign.SilverRate;}

			if(mt.rnd(0,100)<BasePower*1.5f)
			{
				AddToReward(GD.RandomTreasure,mt.GetEquipLevel(a.cre.GetPower()));
			}
			if(a.cre!=null && a.cre.Drop!=null&&a.cre.Drop!=string.Empty&&a.cre.Drop!=" "){
				AddEquipment(new equip(a.cre.Drop),-1);}
			Silver+=(int)((s)*bandmulti);
		}
	}
	public void AddToReward(Treasure tr)
	{
		if(GD.ActiveTreasures)
		{
		if(!tr.OnlyScript)
		{
			// Silver is about 30–50 plus one 15–30 roll per level, scaled by size and SilverRate.
			float s=mt.rnd(30,50);
			for(int l=0;l<tr.level;l++){
				s+=mt.rnd(15,30);}
			Silver+=(int)(s*tr.size*GD.campaign.SilverRate);
			// The item count comes from a fractional start decremented while above zero: size 1
			// gives 1.25–1.65, so two items; size 2 gives 2.5–3.3, so three or four.
			for(float n=mt.rndf(1.25f,1.65f)*tr.size;n>0;n--)
				{
				int li=mt.rnd(50)+50+tr.level*25;
				AddToReward(GD.GetEquipList(tr.eqlist),mt.GetEquipLevel(li));
				}
		}
		if(tr.script!=string.Empty&&tr.OnlyScript)
		{AddToReward(tr.script);}
		}

	}
	/// <summary>
	/// Adds the named model as an item of the given value and returns its value. An unknown or
	/// non-lootable model becomes value/100 silver instead (5000 gives 50 at rate 1), and the
	/// method returns 0.
	/// </summary>
	public int AddToReward(string model,float value)
	{
		if(GD.ActiveTreasures)
		{
		EquipModel em = AllEquipments.GetEquipmentModel(model);
		if(em!=null && em.Lootable)
		{
			equip e=new equip(em,(float)value,true);
			AddEquipment(e,-1);
			return e.GetValue();
		}else{
		Silver+=(int)((value*.01f)*GD.campaign.SilverRate);
		}
		}
		return 0;
	}
	public void AddToReward(EquipList equiplist, float value)//Add a random item from a equiplist of ael value
	{
		if(GD.ActiveTreasures)
		{
		EquipModel em = AllEquipments.RandomEquipmentModel(equiplist);
		equip eq=new equip(em,(float)value,true);
		AddEquipment(eq,-1);
		}
	}
	public void AddToReward(EquipList equiplist , int lvl)//ADD a random item from a equiplist of a lvl value
	{
		if(GD.ActiveTreasures)
		{

		EquipModel em = AllEquipments.RandomEquipmentModel(equiplist);
		equip eq=null;
		if(em.type==(int)slot.Consumable)
		{
			eq=new equip(em,(float)(lvl*mt.rnd(60,120)),true);
		}else{
			eq=new equip(em,lvl);
		}	AddEquipment(eq,-1);
		}
	}
	public void AddToReward(string Script)
	{
		if(GD.ActiveTreasures)
		{
		string[] line=Script.Split(new char[] {'\n'});
		for(int y=0;y<line.Count();y++)
		{
			if(sr.FirstWord(line[y])=="Silver")
			{Silver+=(int)mt.GetNum(sr.Word(line[y],2));

			}else
			{
				string item=sr.Word(line[y],1).Replace("#",string.Empty);
				int number=1;
				if(sr.CountW(line[y])>1){number=mt.GetInt(sr.Word(line[y],2));}
				AddEquipment(new equip(item,number));
			}
		}
		}
	}
	///GUI
	public void OpenReward()
	{
		if(GD.ActiveTreasures)
		{
		GD.CurrentReward=this;//set global current reward
		GD.CurrentReward.Equip=InventoryWin.ReorganizeInventory(GD.CurrentReward.Equip);
		gui.CloseAllWindows();
		TreasureWin.MakeVisible(true);
		InventoryWin.MakeVisible(true);
		EquipmentWin.MakeVisible(true);
		TreasureWin.Help();
		TreasureWin.Update();
		party.Silver+=Silver;
		ItemsBarWin.Update();
		}
	}
	public void CloseReward()
	{

	// Only consumables whose model has no silver value move to the party automatically; other
	// untaken items stay in Equip.
	foreach(equip  eqp in Equip){
		if(eqp!=null && eqp.model.SilverValue==0 && eqp.model.type==(int)slot.Consumable){party.AddToInventory(eqp);}}
		GD.CurrentReward=null;
		TreasureWin.MakeVisible(false);
		InventoryWin.MakeVisible(false);
		EquipmentWin.MakeVisible(false);
		party.MakeTravelPointsList();
	}
	public void DropDragEquipment(int pos )
	{
		AddEquipment(party.dragequip,pos);
		party.dragequip=null;
		InventoryWin.Update();
		TreasureWin.Update();
	}
	public void DropEquipment(int pos )
	{
		equip e = party.inventory[pos];
		party.inventory[pos]=null;
		if(e!=null){AddEquipment(e,-1);}
		InventoryWin.Update();
		TreasureWin.Update();
	}
	//For TreasureWin
	public void TakeAll()
	{
		for(int i=0;i<100;i++)
		{
			TakeEquip(i);
		}
	}
	public void TakeEquip(int pos)
	{
			if(Equip[pos]!=null)
			{
				party.AddToInventory(Equip[pos]);
				Equip[pos]=null;
				TreasureWin.Update();
			}
	}
	public void TakeEquipTodDrag(int pos)//For TreasureWin
	{

	}

	public void AddEquipmentFromList(EquipList list)
	{

	}
	/// <summary>
	/// An item named Silver only raises Silver. An occupied or negative pos falls back to the first
	/// empty slot from 0 to 99; if all of those are full, the item is not stored.
	/// </summary>
	public void AddEquipment(equip eqp,int pos = -1)
	{
		//Just Silver if silver!!!
		if(eqp.name == "Silver"){Silver+=eqp.Silver;return;}
		//Move to the next empty if pos is not possible
		if(pos>=0&&Equip[pos]!=null){pos=-1;}
		//If pos positive save it there
		if(pos>-1)
		{
			Equip[pos]=eqp;TreasureWin.Update();return;
		}else{
			for(int i=0;i<100;i++)
			{
				if(Equip[i]==null){
					Equip[i]=eqp;TreasureWin.Update();return;
				}
			}
		}
	}
}
}
