/*
 * Shows one-time tutorial popups in a static window that pauses the game. Callers queue a tutorial
 * with TutoDelay, and Update counts the delay down and calls Tuto. Tuto shows every matching
 * Tutorial not yet in the user's TutoList and records it, and CheckMouseClick unpauses, hides and
 * saves the user. init must run before any other member.
 */
namespace ZaldaLio
{
public static class TutoWin 
{
	public static GuiWindow Win;
	public static GuiText Title;
	public static GuiText Text;
	public static float Delay;

	public static GuiButton butOk;
	public static GuiButton butClose;
	public static string NextTuto;
	public static string ExTitle;
	public static string ExText;
	public static bool dis;
	public static bool tutoActivated=true;//Controled By Options
	public static void init()
	{
		Win=new GuiWindow("Window4",new UnityEngine.Vector3(1020,10,1000),new Size(520,290));
		gui.SetCurrentPos(15,10,10,5,5);
		gui.SpaceX(5);
		Title=new GuiText(Win,string.Empty,col.red,true,450	,29,29);
		Text=new GuiText(Win,string.Empty,col.lightgrey,true,490	,170,23);
		new GuiText(Win,"Press J to check tutorials again",col.orange,true,350	,23,23);
		butOk=new GuiButton(Win,gui.BasicButton,"OK!",false,true);
		butClose=new GuiButton(Win,gui.CloseButton,new UnityEngine.Vector3(485,5,5),string.Empty,true);
	}
	public static void MakeVisible(bool vis)
	{Win.visible=vis;}
	public static bool Visible(){return  Win.visible;}

	public static void Update()
	{
		if(NextTuto!=null)
		{
			// The delay falls by time.AppSpeed per call; for example, 3 at speed 1 fires on the
			// fourth call.
			Delay-=time.AppSpeed;
			if(Delay<0)
			{
				Tuto(NextTuto);
			}
		}

	}

	public static void CheckMouseClick()
	{
		if(Win.visible)
		{
			string button=gui.ButtonOver;
			if(input.mc1&&gui.WindowOver==Win.ID)
			{
				if(!dis)
				{
					if(button==butClose.ID || button==butOk.ID)
					{
						time.Unpause();
						MakeVisible(false);
						dis=false;
						GD.user.Save();
					}
				}else{
					// In the deactivation prompt, OK restores the stashed tutorial text and leaves
					// the game paused; only close unpauses.
					if(button==butClose.ID){time.Unpause();MakeVisible(false);dis=false;GD.user.Save();}
					if(button==butOk.ID)
					{
						Title.text=ExTitle;
						Text.text=ExText;
						dis=false;GD.user.Save();
					}
				}
			}
		}
	}

	public static void TutoDelay(string name,float t)
	{
		if(!tutoActivated){return;}
		// Only one tutorial is queued at a time, and only when none is showing and this one is
		// unseen.
		if(NextTuto==null&&Delay<=0&&!Visible()&&!GD.user.TutoList.Contains(name))
		{Delay=t;NextTuto=name;}
	}
	public static void Tuto(string name)
	{
		// Returning here keeps NextTuto set, so Update retries on later calls.
		if(time.gamepaused||!tutoActivated||Script.ActiveScript!=null){return;}
		foreach(Tutorial tut in Tutorial.Tutorials)
		{
			if(CanShow(tut.Name,name))
			{
				Show(tut.Title,tut.Text,tut.Time);
			}
		}
		NextTuto=null;
	}
	public static void ReallyDeactivate()
	{
		// The current text is stashed so that OK in CheckMouseClick can restore it.
		dis=true;
		ExTitle=Title.text;
		ExText=Text.text;
		Title.text="Really Deactivate???";
		Text.text="Deactivating Tutorials is a REALLY BAD IDEA unless you know how to play this game or already have gone through the tutorials. This game plays differently from games of the genre, and you will be confused if you skip them without knowing how to play. Press Deactivate Tutorials again to deactivate them, press OK! to go back.   You can always check the tutorials in the journal with J or Activate them again in Options.";
	}

	public static bool CanShow(string n,string n2)
	{
		if(tutoActivated && !time.gamepaused && n == n2 && !GD.user.TutoList.Contains(n) && !MapWin.Visible() && party.TutorialsActivated)
		{
			// Marking the tutorial seen before it shows keeps it from being queued or shown again.
			GD.user.TutoList.Add(n);
			return true;
		}
		return false;
	}
	public static void Show(string title,string text,float tim)
	{
	    if(party.TutorialsActivated)
		{
			Title.text=title;
			Text.text=text;
			Title.Update();
			Text.Update();
			time.Pause();
			MakeVisible(true);
		}
	}
}
}
