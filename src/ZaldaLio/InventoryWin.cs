/*
 * Shows the party's 70-slot inventory and handles item drag-and-drop, selling and reward
 * transfers. init builds the window, the silver label and a parked drag icon with overlay and
 * level text. It then makes two passes of 70 sprites, icons then slot backgrounds, each laid out
 * from the same origin by gui.SetCurrentPos. Update copies party.inventory into the icons while
 * the window is open. CheckMouseClick handles clicks on the window. A left click picks an entry up
 * into party.dragequip, or drops, stacks or swaps the one held. A right click sells to an open
 * merchant or moves the entry to an open reward. Hovering shows item help, and the drag icon
 * follows the cursor. ReorganizeInventory rebuilds the array with merged stacks first, then the
 * rest by value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace ZaldaLio {

public static class InventoryWin
{		
	public static GuiWindow Win;	
	public static GuiText Silver;
	public static GuiSprite dragequipicon;
	public static GuiSprite dragEquipOverlay;
	public static GuiText dragequipLevelTxt;
	
	public static GuiButton butClose;
	public static GuiButton butReorganizeInventory;
	
	public static equip[] OrganizedInventory=new equip[200];
	
	/// <summary>
	/// Sized 101, but init builds and the loops use only the first size (70) entries.
	/// </summary>
	public static GuiSprite[] EquipSlot=new GuiSprite[101];
	public static GuiText[] EquipLevelTxt=new GuiText[101];	
	public static GuiSprite[] EquipIcon=new GuiSprite[101];	
	/// <summary>
	/// Sets how many slots are built, drawn and scanned in party.inventory by every loop here.
	/// </summary>
	public static int size=70;
	
	public static void init()
	{
		Win = new GuiWindow("Window4",new Vector3(640,60,120), new Size (385,590), false, false);
	
		new GuiText(Win,"Party's Inventory",new Vector3(18,13,10), col.red, 300,23,23);
		
		Silver = new GuiText(Win,string.Empty,new Vector3(190,13,10), col.lightgrey, 300,23,23);
		
		butClose = new GuiButton(Win, gui.CloseButton, new Vector3(350,5,25), string.Empty,true);
		butReorganizeInventory = new GuiButton(Win, gui.BasicButton, new Vector3(15,551,25), "Reorganize",true);
	
		// Drag sprites start parked at (-1000,-1000); CheckMouseClick puts them back there
		// whenever nothing is held.
		dragequipicon = new GuiSprite(null, "Empty", new Vector3(-1000,-1000,200),50,50,true,true);
		dragequipLevelTxt = new GuiText(null, mt.rnd(0,20).ToString(), new Vector3(-200,-200,0),col.yellow,30,16,16);
		dragEquipOverlay = new GuiSprite(null, "Empty", new Vector3(-1000,-1000,200),50,50,true,true);
		
		gui.SetCurrentPos(17,47,30,0,0,false);
		for (int i=0;i<size;i++)
		{
			// The third argument is true for i = 6, 13, 20 ..., every seventh slot, so the 70
			// slots form ten groups of seven.
			EquipIcon[i]= new GuiSprite(Win, "Empty",i%7==6,50,50,false,true);		
		}
		
		// The second pass restarts from the same x,y origin with only the third value changed, so
		// EquipSlot[i] lines up with EquipIcon[i].
		gui.SetCurrentPos(17,47,50,0,0,false);
		for (int i=0;i<size;i++)
		{
			EquipSlot[i]= new GuiSprite(Win, "ButtonRectBack3",i%7==6,50,50,false,true);
			EquipLevelTxt[i]= new GuiText(Win, string.Empty,new Vector3(), col.yellow, 30,16,16);
		}
	
		MakeVisible(false);
	}
	
	public static void Update()
	{
		if (Visible())
		{
			Silver.text = "Silver : "+party.Silver;
			Silver.Update();
			
			for (var i=0;i<size;i++)
			{
				if (party.inventory[i]!=null)
				{
					EquipIcon[i].ChangeSprite(party.inventory[i].model.GetIconName());
				}
				else { EquipIcon[i].ChangeSprite("Empty"); }
				
				// Also called for empty slots, passing a null entry.
				EquipLevelTxt[i].IconText(EquipIcon[i],party.inventory[i]);			
			}
			
			DragEquipIconUpdate();
		}
	}
	
	public static void DragEquipIconUpdate()
	{
		if (party.dragequip!=null)
		{
			dragequipicon.ChangeSprite(party.dragequip.model.GetIconName());
			dragEquipOverlay.ChangeSprite("ContourEquipIcon");
		}
		else 
		{
			dragequipicon.ChangeSprite("Empty");
			dragEquipOverlay.ChangeSprite("Empty");
		}
	}
	
	public static bool Visible()
	{
		return Win.visible;
	}
	
	public static void MakeVisible(bool vis) 
	{		
		if (Visible()==vis) return;
		if (vis) Help();
		Win.visible = vis;	
		
		dragequipicon.Visible = vis;
		
		Update();
	}

	public static void CheckMouseClick()
	{	
		// Runs before the visibility check, so the drag label is repositioned on every call even
		// while the window is closed.
		dragequipLevelTxt.IconText(dragequipicon,party.dragequip);
		dragequipLevelTxt.pos-=new Vector3(25,25,0);
		
		if (!Win.visible) return;
		
		var b = gui.ButtonOver;
		var s = gui.SpriteOver;
		
		// MOUSE CLICK LEFT
		if (input.mc1 && gui.WindowOver==Win.ID)
		{		
			// When an entry is held: an empty target slot takes it; an occupied slot stacks it if
			// it is an item, and swaps with it otherwise.
			if (party.dragequip!=null) // Put in inventory
			{
				for (var i=0;i<size;i++)
				{					
					if (s==EquipSlot[i].ID && party.inventory[i]==null)
					{
						dragequipicon.pos=new Vector2(-1000,-1000);
						dragEquipOverlay.pos=new Vector3(-1000,-1000,200);
						party.AddToInventory(party.dragequip,i);
						party.dragequip=null;					
						Update();
						ItemsBarWin.Update();
					}
					else if (s==EquipSlot[i].ID && party.inventory[i]!=null)
					{
						if (party.dragequip.IsItem())
						{
							// If stacking uses up the held count, the drag is cleared and the
							// method returns; any remainder stays held.
							party.StackItem(party.dragequip,i);
							if (party.dragequip.Number==0) 
							{ 
								party.dragequip=null; Update();					
								ItemsBarWin.Update();								
								return;
							}
						}
						
						else
						{	var temp=party.dragequip;
							// Swap: the slot's entry becomes the held one, and the previously held
							// entry is placed into that slot.
							party.dragequip=party.inventory[i];
							party.inventory[i]=null;
							party.AddToInventory(temp,i);
							ItemsBarWin.Update();
							Update();
						}
					}
				}
			}
			else // Drag from inventory
			{
				for (var i=0;i<size;i++)
				{				
					if (s==EquipSlot[i].ID && party.inventory[i]!=null)
					{
						party.dragequip=party.inventory[i];
						party.inventory[i]=null;
						ItemsBarWin.Update();
						Update();
					} 
				}
			}
			
			if (b==butReorganizeInventory.ID)
			{
				// Replaces the whole array with the 200-entry rebuilt one.
				party.inventory = ReorganizeInventory(party.inventory);				
				Update();
			}
			
			if (b==butClose.ID)
			{
				if (GD.CurrentMerchant!=null) { GD.CurrentMerchant.CloseStore(); gui.CloseAllWindows(); }
				else gui.CloseAllWindows();	
				
				// Clearing mc1 consumes the click, so the later checks in this method see no left
				// click.
				input.mc1=false;
			}			
		}				
		
		// MOUSE CLICK RIGHT
		
		if (GD.CurrentMerchant!=null && input.mc2 && gui.WindowOver==Win.ID) // Only if store window opened
		{
			for (var i=0;i<size;i++)
			{				
				if (s==EquipSlot[i].ID && party.inventory[i]!=null) 
				{
					// Equipment is sold whole; items go through SellSingleItem. The return stops
					// after the first sale.
					if (!party.inventory[i].IsItem())
					{
						GD.CurrentMerchant.SellInventoryEquip(i); 
					}
					else
					{
						GD.CurrentMerchant.SellSingleItem(i);
					}
					
					MerchantWin.Update();
					Update();
					
					return;


				}
			}
		}
		
		if (GD.CurrentReward!=null && input.mc2 && gui.WindowOver==Win.ID) // Only if reward window opened
		{
			for (var i=0;i<size;i++)
			{				
				// Only entries with a value above 0 move into the reward; the loop continues after
				// a match.
				if (s==EquipSlot[i].ID && party.inventory[i]!=null && party.inventory[i].GetValue()>0) 	 
				{
					GD.CurrentReward.AddEquipment(party.inventory[i],-1);					
					party.inventory[i]=null;					
					TreasureWin.Update();	
					Update();
				}
			}	
		}			
		
		// Hover help is shown only when no left click is being handled.
		if (!input.mc1 && s!=null) // Hover
		{			
			for (var i=0;i<size;i++)
			{				
				if (s==EquipSlot[i].ID && party.inventory[i]!=null) 
				{									
					gui.Help(party.inventory[i].EquipString(),20,false);
					HelpWin1.Display(party.inventory[i],EquipSlot[i].ID,15);
					
				}
			}
		}
		
		if (party.dragequip!=null) 
		{
			// The overlay uses 300 as its third value and the icon 200.
			dragequipicon.pos=gui.ToScreenPos(input.mx,input.my,200);
			dragEquipOverlay.pos=gui.ToScreenPos(input.mx,input.my,300);
		}
		else 
		{
			dragequipicon.pos=new Vector3(-1000,-1000,200);
			dragEquipOverlay.pos=new Vector3(-1000,-1000,300);
		}
		
		dragequipicon.Update();			
		dragEquipOverlay.Update();			
	}
	
	public static void Help()
	{	
		HelpWin.DisplayWin (false, "These are the inventory windows. The small windows on the left show the characters equiped weapons and armors. The big window show the full inventory.||Click on an equipment to take it, then click where you send it to. Each character can have 3 weapons ready, and exchange between them during combat by clicking on the weapon icon next to their portraits.||When you send the cursor on an equipment, you can see it's stats and a description in the small window under to main inventory. If you find it too complex for the moment, the description and level are enough to make a choice. All weapons/armors types are equal in power but different, and level is what makes them more powerful. Each Level = 1 more point to one random weapon stat or 1 to min or max armor protection.|Press Spacebar to close.");
	}
	
	/// <summary>
	/// Pass one merges every type-5 model across the inventory into stacks of at most MaxStack. For
	/// example, 7 and 8 of one item with MaxStack 10 give a count of 15, which becomes stacks of 10
	/// and 5. Pass two sweeps VAL from 0 to 50000 in steps of 5 and moves each remaining entry when
	/// its value first fits under VAL. This sorts entries by ascending value, keeping array order
	/// within each band of 5. Entries valued above 50000 are not copied.
	/// </summary>
	public static equip[] ReorganizeInventory(equip[] inv)
	{
		equip[] NewInv = new equip[200];
		int index=0;
		
		//// Stack items by type		
		foreach (EquipModel model in AllEquipments.EquipModels)
		{		
			if (model.type==5)
			{
				// Count for type
				int count=0;
				for (int i=0;i<inv.Count(); i++)
				{	
					if (inv[i]!=null && inv[i].model.Name==model.Name)
					{	
						count+=inv[i].Number;	
						// Counted entries are nulled in the caller's array itself, so the input is
						// altered.
						inv[i]=null;
					}
				}
												
				while (count>0)
				{
					int num=0;
					int max = model.item.MaxStack;
					if (count>max) num = max;
					else num = count;
					
					// Stacks are rebuilt from the model name and a count, so the original item
					// objects are not kept.
					NewInv[index] = new equip(model.Name, num); index++;
						
					count-=num; 
				}				
			}
		}
		
		//// Sort all equips			
		
		
		for (var VAL=0;VAL<=50000;VAL+=5)
		{
			for (int j=0;j<inv.Count(); j++)
			{
				if (inv[j]!=null && inv[j].GetValue() <= VAL)
				{
					NewInv[index] = inv[j]; inv[j] = null; index++;
				}
			}			
		}
		
		
		return NewInv;
	}
}
}
