/*
 * Holds one merchant's stock in the Equip slots and trades with the party. An instance comes from
 * an equipment list, from a definition line, or from a saved *Equip section that Write produces.
 * OpenStore makes it GD.CurrentMerchant and shows the trading windows. The buy and sell methods
 * then move items between Equip, party.inventory and party.dragequip, changing party.Silver by
 * item value times Buy or Sell. Most stock loops use only slots 0 to 99.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System.Collections.Generic; //Dictionaries and Lists
using System.IO;
using System.Linq;
using System;

using col = ZaldaLio.col;
using scr = ZaldaLio.Script;
using sr = ZaldaLio.sr;
using mt = ZaldaLio.mt;
using scn = ZaldaLio.scn;

namespace ZaldaLio
{
public class Merchant
{
	public float Sell;
	public float Buy;
	public float RestockTimer;

    public string Title;
    public string Name;
    public string UnitID;

    public EquipList eqlist;

	public float MultiLevel=1f;
	public float TimerMax=6000; 

	public int InvMin=50;
	public int InvMax=60;
	public int LevMin;
	public int LevMax;

	public equip[] Equip=new equip[201];
	public bool AutoMerchant=true;
	public bool Initiated;

	public Merchant(EquipList eql)
	{
		this.eqlist=eql;
	}

	public Merchant(string line)
	{
		AutoMerchant=false;
		int words=sr.CountW(line);
		// Word 1 is not read; words 2 to 4 are always read, and each later word overrides a
		// default.
		this.Name=sr.Word(line,2);
    	this.eqlist=GD.GetEquipList(sr.Word(line,3));
		this.LevMin=(int)mt.GetNum(sr.Word(line,4));

		// With only four words and LevMin 5, the defaults give LevMax 8, InvMin 50, InvMax 60, Buy
		// 1, and Sell 0.2 times the campaign silver rate.
		if (words>4)
		this.LevMax=(int)mt.GetNum(sr.Word(line,5));
		else
		this.LevMax=(int)LevMin+3;

		if (words>5)
		InvMin=(int)mt.GetNum(sr.Word(line,6));
		else
		InvMin=50;

		if (words>6)
		InvMax=(int)mt.GetNum(sr.Word(line,7));
		else
		InvMax=(int)InvMin+10;

		if (words>7)
		this.Buy=mt.GetNum(sr.Word(line,8));
		else
		this.Buy=1f;

		if (words>8)
		this.Sell=mt.GetNum(sr.Word(line,9));
		else
		this.Sell=0.2f*GD.campaign.SilverRate;
	}

	public Merchant(StreamReader file)
    {
	string line;
	string currline=string.Empty;
	int pos=0;

	bool exit=false;

	while (!exit){
	line=file.ReadLine();
	if (line==null){exit=true;break;}
	// A line starting with '*' names the section, with every asterisk removed, and restarts the
	// slot index.
	if (line.Count()>0 && line[0]=='*'){
	currline=line.Replace("*",string.Empty);
	pos=0;
	}
	else if (currline=="Equip"){
	Equip[pos]=new equip(file);
	pos++;
	}
	// This check runs after the section update, so the *EndMerchant line itself ends the read;
	// fields other than Equip keep their defaults.
	if (currline=="EndMerchant"){exit=true;}
	}
	}

    public void Write(StreamWriter file)
    {
        file.WriteLine();
        file.WriteLine("*Equip");
        // Null slots are skipped, so reading back packs the items into consecutive slots from 0.
        foreach (equip eqp in Equip){
			if (eqp !=null)
				eqp.WriteEquip(file);
		}
        file.WriteLine("*EndMerchant");
    }

	public bool EmptyStock()
	{
		for (int i=0;i<100;i++)
		{if (Equip[i]!=null) return false;}
		return true;
	}

	public void Restock()
	{
		Debug.Log("Restocking");
		int invamount=mt.rnd(InvMin,InvMax);
		this.ClearStock();

		for (int i=0;i<invamount;i++)
		this.AddEquipmentFromList(eqlist);
	}

	public void ClearStock(){
		for (int i=0;i<100;i++)
		Equip[i]=null;
	}

	public int CountInventory()
	{
		int count=0;
		for (int i=0;i<100;i++)
		if (Equip[i]!=null) count++;
		return count;
	}

	public void OpenStore()
	{
		gui.CloseAllWindows();
		if (AutoMerchant){
			// Raises the level band to track the party: BestLevel 7 with MultiLevel 1 gives LevMax
			// 9 and LevMin 7, then a full restock. Nothing changes while LevMax is already at or
			// above the target.
			if (LevMax<((int)(party.BestLevel()*MultiLevel))+2){
				LevMax=((int)(party.BestLevel()*MultiLevel))+2;
				LevMin=(int)mt.Clamp(LevMax-2,0f,100f);
				this.Restock();
			}
		}
	
		Equip=InventoryWin.ReorganizeInventory(Equip);
		// The buy methods below write through GD.CurrentMerchant, so they must run only while this
		// merchant's store is open.
		GD.CurrentMerchant=this;
	
		MerchantWin.MakeVisible(true);
		InventoryWin.MakeVisible(true);
		EquipmentWin.MakeVisible(true);

		MerchantWin.Help();
		MerchantWin.Update();
	}

	public void CloseStore()
	{
		GD.CurrentMerchant=null;
		MerchantWin.MakeVisible(false);
		InventoryWin.MakeVisible(false);
		EquipmentWin.MakeVisible(false);

		// When a script is paused, closing the store sets NextLine so the script can continue.
		if (Script.Paused)
		Script.NextLine=true;

		party.Save(party.SaveName);
	}

	public void BuyEquip(int pos)
	{
		// Example: a value of 120 with Buy 1.5 costs 180; with too little silver nothing changes.
		int price=mt.Round(Equip[pos].GetValue()*Buy);

		if (party.Silver<price)
		return;

		party.Silver-=price;

		party.AddToInventory(Equip[pos]);
		GD.CurrentMerchant.Equip[pos]=null;
		
		InventoryWin.Update();
		MerchantWin.Update();
	}

	public void BuySingleItem(int pos)
	{
		// The price is for one unit of the model; the stack shrinks by one, and its slot empties
		// at zero.
		int price=mt.Round(Equip[pos].model.GetValue(0,1));

		if (party.Silver<price)
		return;

		party.Silver-=price;

		party.AddToInventory(new equip(Equip[pos].model.Name,1));
		GD.CurrentMerchant.Equip[pos].Number--;
		if (GD.CurrentMerchant.Equip[pos].Number<=0)
		GD.CurrentMerchant.Equip[pos]=null;
		
		InventoryWin.Update();
		MerchantWin.Update();
	}

	public void BuyEquipToDrag(int pos)
	{
		int price=mt.Round(Equip[pos].GetValue()*Buy);
		// A type-5 stack larger than MaxStack is split: 30 with MaxStack 20 buys and drags 20,
		// leaving 10 in stock.
		if (GD.CurrentMerchant.Equip[pos].model.type==5 && GD.CurrentMerchant.Equip[pos].model.item.MaxStack<Equip[pos].Number)
		{
            equip eqp=new equip(GD.CurrentMerchant.Equip[pos].model);
			eqp.Number=eqp.model.item.MaxStack;
			price=mt.Round(eqp.GetValue()*Buy);

			if (party.Silver>=price)
			{
				party.Silver-=price;
				party.dragequip=eqp;
				party.dragequip.Number=eqp.model.item.MaxStack;
                GD.CurrentMerchant.Equip[pos].Number-=eqp.model.item.MaxStack;
				if (GD.CurrentMerchant.Equip[pos].Number<=0)
				GD.CurrentMerchant.Equip[pos]=null;

				InventoryWin.Update();
				MerchantWin.Update();
			}
		} else
		if (party.Silver>=price){
		party.Silver-=price;
		party.dragequip=Equip[pos];
		GD.CurrentMerchant.Equip[pos]=null;
		InventoryWin.Update();
		MerchantWin.Update();
		}


		
	}

	public void SellDragEquip(int pos)
	{
        // Items worth 0 cannot be sold and stay where they are.
        if (party.dragequip.GetValue()==0)
		return;

		this.SellEquip(party.dragequip,pos);
		party.dragequip=null;

		InventoryWin.Update();
		MerchantWin.Update();
	}

	public void SellInventoryEquip(int pos)
	{
        equip eqp=party.inventory[pos];
        if (eqp.GetValue()==0)
		return;

		// The sold item goes to the first free stock slot.
		this.SellEquip(eqp);
		party.inventory[pos]=null;

		InventoryWin.Update();
		MerchantWin.Update();
	}

	public void SellSingleItem(int pos)
	{
		if (party.inventory[pos].GetValue()==0)
		return;


		float value=party.inventory[pos].model.GetValue(0,1);
		// The amount is truncated, e.g. value 12 with Sell 0.2 gives 2; the unit sold is not added
		// to the merchant's stock.
		int val2=(int)(value*Sell);
        party.inventory[pos].Number--;

		if (party.inventory[pos].Number<=0)
		party.inventory[pos]=null;

		party.Silver+=val2;

		InventoryWin.Update();
		MerchantWin.Update();
	}

	 public void SellEquip(equip eqp, int pos=-1)
	 {
        if (eqp.GetValue()==0) return;

		 // Truncated toward zero, e.g. 49 at Sell 0.2 gives 9.
		 int price=(int)(eqp.GetValue()*Sell);
         party.Silver+=price;
		if (pos>-1)
        this.AddEquipment(eqp,pos);
		else
		 this.AddEquipment(eqp);

		 InventoryWin.Update();
		 MerchantWin.Update();
	 }

	 public void AddEquipment(equip eqp, int pos=-1)
	 {
        // A requested slot is used only when empty; otherwise the first free slot among 0 to 99 is
        // taken, and if none is free the item is not stored.
        if (pos>=0)
		if (Equip[pos]!=null) pos=-1;

		if (pos>-1)
		{
		Equip[pos]=eqp;
		MerchantWin.Update();
		return;
		}
		
        for (int i=0;i<100;++i)
		{
		    if (Equip[i] == null)
		    {
			Equip[i]=eqp;
			MerchantWin.Update();	
			return;
			}
		}
	 }

	 public void AddEquipmentFromList(EquipList list)
	 {
		EquipModel equip_model;

		//To make sure no silver is included //
		do {
			equip_model = AllEquipments.RandomEquipmentModel(list);
		} while (equip_model.Name=="Silver");

		equip eqp=new equip(equip_model,mt.rnd(LevMin,LevMax));
		this.AddEquipment(eqp);
	 }

	 public void RemoveRandomEquipment(){
	 bool gotone=false;
	 // Keeps drawing slots from mt.rnd(0,100) until it finds a filled one to clear.
	 while (!gotone)
	 {
		 int pos=mt.rnd(0,100);
		 if (Equip[pos]!=null){
			 Equip[pos]=null;
			 gotone=true;
		 }
	 }
	 }

	 public static void Open(string name)
	 {
     // Find returns the first merchant with that name, or null when none matches.
     Merchant mer=Merchant.Find(name);
	 mer.OpenStore();
	 }

	 public static Merchant Find(string name)
	 {
	 foreach (Merchant mer in GD.MerchantsList){
	 if (mer.Name==name) return mer;
	 }
	 return null;
	 }
}
}
