/*
 * Text widgets built on NGUI labels. GuiText places a label inside a GuiWindow, or at screen
 * coordinates when it has no window; it registers itself in gui.TextsList and copies its state to
 * its Label on each Update, with hover tinting when it is marked as a button. Label owns one label
 * GameObject from gui.MakeGO and turns position, size, line count and opacity into UILabel
 * settings. GuiFloatingText follows an actor on screen and GuiTitleText shows a centred message;
 * both take a label from gui.FindUnusedLabel, count a timer down, fade once it passes zero, and
 * queue themselves for removal when done.
 */
using UnityEngine;

namespace ZaldaLio
{
	public class GuiText
	{
		public GuiWindow win;

		public string ID;
		
		public bool Visible = true;		 

		public Label label;

		public string text;

		public Vector3 pos;
		
		public Vector3 ScreenPos;

		public Size size;

		public Color color;

		public int LineSize = 1;
		
		public bool ForceVisible;
		public bool ForceInvisible;
		
		public bool button = false;
		public bool clickable = true;

		/// <summary>
		/// Places the text at an explicit position relative to the window. linesize is capped at
		/// szy, and maxlines uses integer division: szy 46 with linesize 23 gives 2 lines, and the
		/// defaults give 1.
		/// </summary>
		public GuiText (GuiWindow Window, string Text, Vector3 P, Color Color, int sz = 150, int szy = 23, int linesize = 23)
		{ 
			ID = GD.GenerateID("TEXT");
			
			win = Window;
			
			text = Text;
			
			pos = P;
			
			if(linesize > szy)
			{
				linesize = szy;
			}
			LineSize = linesize;
			
			size = new Size(sz, szy);
			
			color = Color;	
			
			gui.TextsList.Add(this);				
			
			label = new Label(text);
			label.maxlines = szy/linesize;
			label.Opacity = 1f;

			Update();
		}
		
		/// <summary>
		/// Places the text at the shared layout cursor and then advances the cursor. Vertically it
		/// moves down by the text's height plus gui.spcy and returns x to gui.startx when that is
		/// above 0. Sideways it moves right by the width plus gui.spcx and returns y to gui.starty.
		/// </summary>
		public GuiText (GuiWindow Window, string Text, Color Color, bool vertical = true, int sz = 150, int szy = 23, int linesize = 23)
		{  
			ID = GD.GenerateID("TEXT");
			
			win = Window;
			
			text = Text;
			
			pos = new Vector3(gui.curx, gui.cury, gui.curz);
			
			if(linesize > szy)
			{
				linesize = szy;
			}
			LineSize = linesize;
			
			size = new Size(sz, szy);
			
			color = Color;	
			
			gui.TextsList.Add(this);					
			
			label = new Label(text);
			label.maxlines = szy/linesize;
			label.Opacity = 1f;
						
			if(vertical)
			{
				gui.cury += size.y + gui.spcy;
				if(gui.startx > 0)
				{
					gui.curx = gui.startx;
				}
			}
			else
			{
				gui.curx += size.x + gui.spcx;	
				if(gui.starty > 0)
				{
					gui.cury = gui.starty;
				}
			}
			
			Update();
		}
		
		public void Update()
		{
			
			// A text that is already hidden inside a hidden window is left untouched. Otherwise
			// visibility follows the window, and ForceInvisible overrides both.
			if(win != null)
			{
				if(!win.visible)
				{
					if(Visible == false) //if it is not already visible, else same visibility as Window
					{
						return;
					}
				}
			}

			Visible = true;
			
			if(win != null)
			{
				Visible = win.visible;
				// Window-relative positions get a small x/y offset and 8 added to z, which Label
				// turns into draw depth.
				ScreenPos = win.pos + pos + new Vector3(0.05f, 0.05f, 8f);
				
			}
			else
			{
				ScreenPos = pos;
			}
			
			if(ForceInvisible)
			{
				Visible = false;
			}

			label.Visible = Visible;
			label.pos = ScreenPos;
			label.size = size;		
			label.Text = text;
			label.TextColor = color;
			label.maxlines = size.y/LineSize;
			label.Update();
						
			// Hover and press tinting only apply to texts marked as buttons; the tint is pushed
			// with a second label.Update, so it lasts until the next refresh.
			if(clickable && gui.TextOver == ID && button)
			{
				label.TextColor = color + col.lighten;
				
			
				
				if(input.mc1)
				{
					snd.Play("Button", 1f);
				}
				
				if(input.mb1)
				{
					label.TextColor = color - col.lighten;
				}
				label.Update();
				
			}
		}
		
		/// <summary>
		/// Fits a number over an item icon. For a 64 by 64 sprite, the text sits 10 right and 36
		/// down and is 22 high. A count of 0 shows TotalLevel, in orange when CarList has entries
		/// and yellow otherwise. A null item clears the text. No Update is called here, so the
		/// change shows on the next refresh.
		/// </summary>
		public void IconText(GuiSprite spr, equip eqp)
		{
			pos = spr.pos + new Vector3((int)(0.16f*spr.size.x), (int)(0.57f*spr.size.y), 20f);
			int sy = (int)(spr.size.x*0.35f);
			size = new Size(30, sy);
			LineSize = sy;
			if(eqp != null)
			{
				if(eqp.Number == 0)
				{
					text = eqp.TotalLevel.ToString();
					if(eqp.CarList.Count > 0)
					{
						color = col.orange;
					}
					else
					{
						color = col.yellow;
					}
				}
				else
				{
					text = eqp.Number.ToString();
					color = col.lightgrey;
				}
			}
			else
			{
				text = string.Empty;
			}
		}

		/// <summary>
		/// These methods set the UILabel directly, and Label.Update never resets alignment, so the
		/// setting lasts across refreshes.
		/// </summary>
		public void AlignRight()
		{
			label.GO.GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
		}

		public void AlignCenter()
		{
			label.GO.GetComponent<UILabel>().alignment = NGUIText.Alignment.Center;
		}

		public void Multiline()
		{
			label.GO.GetComponent<UILabel>().multiLine = true;
		}

	}

	public class Label
	{
		public GameObject GO;

		public Vector3 pos;
		
		public Size size;

		public string Text;

		public Color TextColor;

		public float Opacity;

		public int FontSize;

		public UILabel lab;

		public bool Centered;

		public int maxlines = 1;
		
		public bool Visible = true;

		public Label(string text, bool priority = false)
		{
			Text = text;

			GO = gui.MakeGO("BasicLabel");
			
			lab = GO.GetComponent<UILabel>();

			lab.text = text;
			
			TextColor = col.yellow;
			
			lab.color = TextColor;
		}

		/// <summary>
		/// Converts to NGUI local space by negating y and z and pushing z 10 further back. Depth is
		/// the integer part of pos.z. Font size is height divided by maxlines, so 40/2 gives 20,
		/// unless a FontSize above 0 overrides it. Opacity replaces the colour's alpha.
		/// </summary>
		public void Update()
		{
			GO.transform.localPosition = new Vector3(pos.x, -pos.y, -pos.z - 10f);

			lab.fontSize = size.y/maxlines;

			lab.SetDimensions(size.x, size.y);

			if(Centered)
			{
				lab.pivot = UIWidget.Pivot.Center;
			}

			if(maxlines > 1)
			{
				lab.multiLine = true;
				lab.maxLineCount = maxlines;
				lab.width = size.x;
			}

			NGUITools.SetActive(GO, Visible);

			lab.text = Text;

			lab.color = new Color(TextColor.r, TextColor.g, TextColor.b, Opacity);

			lab.depth = (int)pos.z;
			
			if(FontSize > 0)
			{
				lab.fontSize = FontSize;
			}

		}
	}

	public class GuiFloatingText
	{
		public Actor actor;
		
		public string text;

		public float timer;
		
		public Color color;

		public int x;
		public int y;

		public Font font;

		public Size size;

		public float rise;

		public Label label;

		public GuiFloatingText(string txt, Actor a, float tim, Color clr, int xx, int yy, Font fnt, Size sz, float ris= 0)
		{
			text = txt;
			actor = a;
			timer = tim;
			color = clr;
			x = xx;
			y = yy;
			font = fnt;
			size = sz;
			rise = ris;

			label = gui.FindUnusedLabel(text);

			gui.FloatingtextsList.Add(this);

			Update();
		}

		/// <summary>
		/// Anchors the label 1.9 units above the actor's object and scales it with camera distance
		/// through dif = dist/20: at a distance of 40, dif is 2 and the font size is 12 + 6 = 18.
		/// Opacity drops by 0.04 per unit below zero and reaches 0 at -25. Removal is queued at
		/// -100, or at once when the actor or its object is gone.
		/// </summary>
		public void Update()
		{
			float dif = GD.cam.dist/20f;
			
			if(actor == null)
			{
				gui.FloatingRemove.Add(this);
				label.Update();
				return;
			}
			
			if(actor.mainGO == null)
			{
				gui.FloatingRemove.Add(this);
				label.Update();
				return;
			}

			float dis = 1f;

			Vector3 pp = actor.mainGO.transform.position;

			Vector2 sp = (Vector2)Camera.main.WorldToScreenPoint(new Vector3(pp.x, pp.y + 1.9f*dis, pp.z));

			label.pos = gui.ToScreenPos(sp.x + x, Screen.height - sp.y + y + timer*rise*0.7f/dif, 50f);


			label.size = size;
			label.Text = text;
			label.Centered = true;
			label.TextColor = color;
			
			label.size = new Size(size.x, size.y*2);
			label.maxlines = 2;

			timer -= time.AppSpeed;
			if(timer < 0f)
			{
				label.Opacity = 1f + timer*0.04f;
			}
			else
			{
				label.Opacity = 1f;
			}

			if(timer < -100f)
			{
				gui.FloatingRemove.Add(this);
			}

			label.FontSize = 12 + (int)(12f/dif);
			label.Update();
		}
	}
	
	public class GuiTitleText
	{

		public Label label;

		public string text;

		public Vector3 pos;
		
		public float timer;

		public Color color;

		public Size size;
		
		public string Sound;

		// A message with no place or colour of its own shows as an error does.
		public GuiTitleText(string txt) : this(txt, 400, 80f, col.red)
		{
		}

		/// <summary>
		/// x 960 is half the 1920-wide reference that gui.mul scales from. A sound name, when
		/// given, plays once at half volume.
		/// </summary>
		public GuiTitleText(string txt, int y, float tim, Color clr, string sound = null)
		{
			pos = new Vector3(960f, y, 700f);
			text = txt;
			timer = tim;
			color = clr;
			if(sound != null)
			{
				snd.Play(sound, 0.5f);
			}
			
			label = gui.FindUnusedLabel(text);
			label.pos = pos;
			label.TextColor = color;
			label.Centered = true;
			label.size = new Size(900, 50);
			label.Update();
			// FontSize is set after the first label.Update, so it applies from the next Update on.
			label.FontSize = 40;
			
			gui.TitleTextsList.Add(this);
		}

		/// <summary>
		/// Opacity falls by 0.02 per unit once the timer is below zero and reaches 0 at -50.
		/// Removal is queued when the timer drops below -200.
		/// </summary>
		public void Update()
		{
			timer -= time.AppSpeed2;
			if(timer < 0f)
			{
				label.Opacity = 1f + timer*0.02f;
			}
			else
			{
				label.Opacity = 1f;
			}

			if(timer < -200f)
			{
				gui.TitleTextsRemove.Add(this);
			}
			label.Update();
		}

	}
}
