/*
 * Drives a single tutorial popup. TutoDelay queues one tutorial name with a countdown, Update
 * counts it down and calls Tuto, which shows each matching entry of Tutorial.FastTutorials through
 * CanShow and Show. Show pauses the game, and CheckMouseClick unpauses it when the window closes.
 * Done remembers shown names so each appears once until Reset. init must run before any other
 * member, since they all use the controls it creates.
 */
using UnityEngine;
using System.Collections.Generic; //Dictionaries and Lists
using System.Linq;
using System.IO; //reading and writint to a file
using col = ZaldaLio.col;

namespace ZaldaLio
{
public static class FTutoWin
{
	public static float Delay=0;
	public static GuiWindow Win;
	public static GuiText Title;
	public static GuiText Text;
	public static GuiButton butOk;
	public static GuiButton butClose;
	public static GuiButton butDeactivate;
	public static bool tutoActivated=true;
	public static string NextTuto;
	/// <summary>
	/// dis is true while the window shows the deactivation confirmation instead of a tutorial.
	/// </summary>
	public static bool dis=false;
	public static string ExTitle;
	public static string ExText;

	public static bool Active=false;
	public static int Num=0;
	public static List<string> Done=new List<string>();

	public static void init()
	{
		Win=new GuiWindow("Window4",new Vector3(1020,10,1000),new Size(520,290),false,false);
		gui.SetCurrentPos(15,10,10,5,5,false);
		gui.SpaceX(5);
		Title=new GuiText(Win,string.Empty,col.red,true,450,29,29);
		Text=new GuiText(Win,string.Empty,col.lightgrey,true,490,170,23);
		new GuiText(Win,"Press J to check tutorials again",col.orange,true,350,23,23);
		butOk=new GuiButton(Win,gui.BasicButton,"OK!",false,true);
		gui.SpaceX(130);
		butDeactivate=new GuiButton(Win,gui.LongButton,"Deactivate tutorials",false,true);
		butClose=new GuiButton(Win,gui.CloseButton,new Vector3(485,5,5),string.Empty,true);
	}
	
	public static void MakeVisible(bool vis)
	{
		Win.visible=vis;
	}
	
	public static bool Visible()
	{
		return Win.visible;
	}
	
	public static void Update()
	{
		if (NextTuto!=null){
		Delay-=time.AppSpeed;
		if (Delay<0)
		Tuto(NextTuto);
		}
	}

	public static void CheckMouseClick()
	{
		if (Win.visible){
		string ovr=gui.ButtonOver;
		if (input.mc1)
		{
		if (gui.WindowOver==Win.ID)
		{
			// In normal mode, OK or close hides the window, and the deactivate button switches to
			// the confirmation text.
			if (!dis){
                if (ovr==FTutoWin.butClose.ID || ovr==FTutoWin.butOk.ID){
                    time.Unpause();
                    FTutoWin.MakeVisible(false);
					FTutoWin.dis=false;
                }
			if (ovr==FTutoWin.butDeactivate.ID)
			{
			ReallyDeactivate();
			}
			}
			else
			{
			// In confirmation mode, close hides and saves, OK restores the saved tutorial text,
			// and deactivate sets Active to false.
			if (ovr==FTutoWin.butClose.ID){
				time.Unpause();
				FTutoWin.MakeVisible(false);
				FTutoWin.dis=false;
				GD.user.Save();
            }
			if (ovr==FTutoWin.butOk.ID){
				FTutoWin.Title.text=ExTitle;
				FTutoWin.Text.text=ExText;
				FTutoWin.dis=false;
				GD.user.Save();
			}
			if (ovr==FTutoWin.butDeactivate.ID)
			{
			FTutoWin.Active=false;
			time.Unpause();
			FTutoWin.MakeVisible(false);
			FTutoWin.dis=false;
			}
			}
			
        }
		}
		}
	}

	public static void TutoDelay(string name, float t)
	{	
		if (!Active) return;
		// The request is ignored while another tutorial is queued or counting down, the window is
		// open, or the name was already shown.
		if (NextTuto==null && Delay<=0 && !Visible() && !Done.Contains(name))
		{
		Delay=t;
		NextTuto=name;
		}
	}

	public static void Tuto(string name)
	{
	// Returning here leaves NextTuto set, so Update retries each frame until the game is unpaused
	// and no script runs.
	if (time.gamepaused || !Active || Script.ActiveScript!=null) return;
	foreach (Tutorial tuto in Tutorial.FastTutorials)
	{
	if (CanShow(tuto.Name,name))
	Show(tuto.Title,tuto.Text,tuto.Time);
	}
	NextTuto=null;
	}

	public static void ReallyDeactivate()
	{
	dis=true;
	// The current tutorial text is kept so OK can bring it back.
	ExTitle=Title.text;
	ExText=Text.text;
	Title.text="Really Deactivate???";
	Text.text="Deactivating Tutorials is a REALLY BAD IDEA unless you know how to play this game or already have gone through the tutorials. This game plays differently from games of the genre, and you will be confused if you skip them without knowing how to play. Press Deactivate Tutorials again to deactivate them, press OK! to go back.   You can always Activate them again in Options.";
	Update();
	}
	
	public static bool CanShow(string n, string n2)
	{
		if (Active && !time.gamepaused && n==n2 && 
		!Done.Contains(n) && !MapWin.Visible() && party.TutorialsActivated)
		{
		// Marking the name done here means a later call with the same name returns false.
		Done.Add(n);
		return true;
		}
		return false;
	}
	
	public static void Show(string title, string text, float tim)
	{
		if (party.TutorialsActivated)
		{
		Title.text=title;
		Text.text=text;
		Title.Update();
		Text.Update();

		time.Pause();
		MakeVisible(true);
		}
	}
	
	public static void Reset()
	{
		Active=true;
		Num=0;
		Done=new List<string>();
	}
}
}
