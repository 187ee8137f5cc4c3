/*
 * Static hub for the game's interface. It keeps global registries of every widget kind, a set of
 * shared button size models, and a layout cursor that other code advances while placing widgets.
 * At startup it builds the models, windows, HUD texts, action buttons and the floating HP panel.
 * Each frame it refreshes registered widgets, fades the help texts and HP panel, sends clicks to
 * every window and finds the topmost widget under the mouse by comparing z. Positions are in
 * design units and become screen units through ToScreenPos, using mul and addy.
 */
using UnityEngine;

namespace ZaldaLio
{
    public static class gui
    {
    /// <summary>
    /// Scale from design units to screen units, used by ToScreenPos and MouseInside; FindAddY
    /// divides by it, so it must be non-zero before that runs.
    /// </summary>
    public static float mul;   
    /// <summary>
    /// Vertical offset in design units, added to y before scaling; set by FindAddY to centre a
    /// 1080-high layout on screens of other proportions.
    /// </summary>
    public static float addy = 0;
    /// <summary>
    /// Layout cursor that other code advances while placing widgets; SpaceX and Space move it,
    /// ToStart rewinds one axis.
    /// </summary>
    public static int curx = 20;
    public static int cury = 20;
    public static int curz = 10;
    /// <summary>
    /// Spacing values stored by SetCurrentPos; the default arguments there are 5, not these initial
    /// 10s.
    /// </summary>
    public static int spcx =10;
    public static int spcy =10;
    /// <summary>
    /// Only one of startx and starty is live at a time: SetStartX and SetStartY set the other to
    /// -100, and ToStart picks the axis by comparing the two.
    /// </summary>
    public static int startx =20;
    public static int starty =20;
     
    public static bool initiated=false;

    public static BetterList<Label> FinishedFT = new BetterList<Label>(); //list of texts unused in screen
    public static BetterList<GuiWindow> WindowsList = new BetterList<GuiWindow>();
    public static BetterList<GuiButton> ButtonsList = new BetterList<GuiButton>();
    public static BetterList<GuiSprite> SpritesList = new BetterList<GuiSprite>();
    public static BetterList<GuiImage> ImagesList = new BetterList<GuiImage>();
    public static BetterList<GuiSlidebar> SlidebarsList = new BetterList<GuiSlidebar>();
    public static BetterList<GuiRenderImage> RenderImagesList = new BetterList<GuiRenderImage>();
    public static BetterList<GuiText> TextsList = new BetterList<GuiText>();
    public static BetterList<GuiInput> InputsList = new BetterList<GuiInput>();
    public static BetterList<GuiFloatingText> FloatingtextsList = new BetterList<GuiFloatingText>();
    /// <summary>
    /// Floating texts queued here are removed at the start of the next UpdateFloatingTexts call,
    /// not at once.
    /// </summary>
    public static BetterList<GuiFloatingText> FloatingRemove = new BetterList<GuiFloatingText>();
    public static BetterList<GuiTitleText> TitleTextsList = new BetterList<GuiTitleText>();
    /// <summary>
    /// Removal queue for title texts, drained by UpdateTitleTexts in the same way as
    /// FloatingRemove.
    /// </summary>
    public static BetterList<GuiTitleText> TitleTextsRemove = new BetterList<GuiTitleText>();


    static public GuiButtonModel CloseButton;
    static public GuiButtonModel PlusButton;
    static public GuiButtonModel PlusBigButton;
    static public GuiButtonModel MinusButton;
    static public GuiButtonModel MinusBigButton;
    static public GuiButtonModel Button;
    static public GuiButtonModel LongButton;

    static public GuiButtonModel VerySmallButton;
    static public GuiButtonModel LongSmallButton;
    static public GuiButtonModel SmallButton;

    static public GuiButtonModel LittleSquareButton;
    static public GuiButtonModel LittleSquareButtonColor;
    static public GuiButtonModel ButtonSquareColor;
    static public GuiButtonModel ButtonSmallSquareColor;

    static public GuiButtonModel SquareButton;
    static public GuiButtonModel BasicButton;
    static public GuiButtonModel BasicButtonSmall;
    static public GuiButtonModel LargeButton;
    static public GuiButtonModel LargeButtonShort;
    static public GuiButtonModel VeryLongButton;
    static public GuiButtonModel VeryLargeButton;
    
    static public GuiButtonModel ButtonSmallSquare;
    static public GuiButtonModel ButtonSquare;

    static public GuiButtonModel SpellButton;
    static public GuiButtonModel SpellButtonVerySmall;
    static public GuiButtonModel SpellButtonSmall;
    static public GuiButtonModel SpellButtonBig;
    static public GuiButtonModel ButtonRectBack2;
    static public GuiButtonModel MapMarker;
    static public GuiButtonModel GoldBorder;

    static public GuiButtonModel ShortSmallButton;


    static public GuiText HelpText;
    static public GuiText ActionHelpText;
    static public GuiText ActionHelpTextCenter;
    /// <summary>
    /// Countdown timers that drive the fade of the help texts in UpdateHelpTexts; the text is shown
    /// fully while above zero and fades below it.
    /// </summary>
    static public float HelpTimer=0;
    static public float ActionHelpTimer=0;
    static public float ActionHelpTimerCenter=0;

    static public GuiButton TravelButton;
    static public GuiButton TreasureButton;
    static public GuiButton ScriptButton;

    static public GuiText txtEarlyAlpha;
    static public GuiText TextDemo;
    static public GuiText TextFeedback;

    static public GuiText txtPaused;


    /// <summary>
    /// Selection rectangle created hidden in init2; FadePanel is a 2000 by 2000 black panel that
    /// covers the whole screen.
    /// </summary>
    static public GuiPanel selRect;
    static public GuiPanel FadePanel;

    /// <summary>
    /// One shared HP panel, moved to whichever actor ShowHP was last called for.
    /// </summary>
    static public GuiWindow HPpanel;
    static public GuiSprite HPbar;
    static public GuiText NameText, PowerText, HPtext, injurytext;
    /// <summary>
    /// IDs of the widgets under the mouse, reset to null and refilled by each GetWidgetOver call.
    /// </summary>
    public static string ButtonOver, SpriteOver, WindowOver, TextOver, ImageOver, SlidebarOver, WidgetOver;


    public static bool ShowMenu;

    /// <summary>
    /// Hides the per-actor panels held on each actor, skipping actors with none; it does not touch
    /// the shared HPpanel.
    /// </summary>
    public static void HideAllHpPanels()
        {
        foreach(Actor actor in CD.ActorsList)
            {
            if(actor.HPpanel != null)
                actor.HPpanel.visible = false;
            }
        }

    /// <summary>
    /// Set by a primary Help call; while it is set and HelpTimer is still positive, non-primary
    /// Help calls are ignored.
    /// </summary>
    public static bool HelpPrimary = false;
    /// <summary>
    /// Size of one HP panel row, 140 by 20; hpb is the 4-unit inner border around all rows.
    /// </summary>
    public static Size hpsz = new Size(140,20);
    public static int hpb = 4;
    /// <summary>
    /// Builds the shared HP panel off screen, at -500,-500. Rows are stacked at y = hpb + row * 20,
    /// so name is at 4, power at 24, bar and HP text at 44, and injuries at 64.
    /// </summary>
    public static void MakeHPpanel()
        {
        HPpanel = new GuiWindow("BlackPanel64",new Vector3(-500,-500,1500),new Size(),false,false);

        int current= 0;
      
        NameText = new GuiText(HPpanel,string.Empty,new Vector3(hpb,hpb + current * hpsz.y,20),col.yellow,hpsz.x,hpsz.y,hpsz.y);
        NameText.AlignCenter();
        current +=1;
        PowerText = new GuiText(HPpanel,string.Empty,new Vector3(hpb,hpb + current * hpsz.y,20),col.cyan,hpsz.x,hpsz.y,hpsz.y);
        PowerText.AlignCenter();
        current +=1;
        // The bar and the HP text share row 2; the bar is at z 5 and the text at z 20, so the text
        // draws over the bar.
        HPbar = new GuiSprite(HPpanel,"Bar",new Vector3(hpb,hpb + current * hpsz.y,5),hpsz.x,hpsz.y,false,false);
        HPbar.color = col.darkred;
        HPtext = new GuiText(HPpanel,string.Empty,new Vector3(hpb,hpb + current * hpsz.y,20),col.pink,hpsz.x,hpsz.y,hpsz.y);
        HPtext.AlignCenter();
        current +=1;
        injurytext = new GuiText(HPpanel,string.Empty,new Vector3(hpb,hpb + current * hpsz.y,20),col.lightgrey,hpsz.x,hpsz.y,hpsz.y);
        injurytext.AlignCenter();
        current +=1;
        }

    public static float panelTimer = 0;

    /// <summary>
    /// Fills the shared HP panel for one actor and places it above the actor on screen. It sets
    /// panelTimer to 20, so UpdateHPpanel shows it fully and then fades it out.
    /// </summary>
    public static void ShowHP(Actor actor)
        {
        // Three rows by default (name, power, bar with HP text); a fourth is added when the actor
        // has injuries.
        int lines = 3;
        int ypos = 0;
        panelTimer = 20f;
        // Bar width is HP over HPMax scaled to hpsz.x - hpb, that is 136 units at full health.
        float currentWidth = actor.HP / actor.HPMax * (hpsz.x-hpb);
        float height = 1;
     
        Vector3 pos = actor.mainGO.transform.position;
        // Projects a point 2.3 units above the actor's position into screen pixels; Unity's screen
        // y grows upward.
        Vector2 pp = (Vector2)Camera.main.WorldToScreenPoint(new Vector3(pos.x,(pos.y+2.3f*height),pos.z));
        // Screen.height minus y flips to a top-down y and lifts the panel 40 pixels; x is shifted
        // by half the row width to centre it on the actor.
        HPpanel.pos = ToScreenPos(
            pp.x - hpsz.x / 2,
            Screen.height-(pp.y + 40f),220
            );

        HPbar.size = new Size((int)currentWidth,hpsz.y);
        NameText.text = actor.Name;
        if(actor.cre != null)
            PowerText.text = "Power " + actor.cre.GetPower().ToString();
        // When HP is at or above BaseHPMax the denominator is BaseHPMax, otherwise HPMax; for HP
        // 120, BaseHPMax 100 and HPMax 130 this shows "120/100".
        if(actor.BaseHPMax <= actor.HP)
            HPtext.text = ((int)actor.HP).ToString() + "/" + actor.BaseHPMax.ToString();
        else HPtext.text = ((int)actor.HP).ToString() + "/" + actor.HPMax.ToString();;

        if(actor.statinjuries > 0)
            {
            injurytext.text = "-" + actor.statinjuries.ToString() + " all stats";
            lines += 1;
            }
        else
            {
            injurytext.text = string.Empty;
            HPpanel.size = new Size(hpsz.x + hpb * 2,hpsz.y * 2 + hpb*2);
            }
        
        // Final height is 20 per row plus 8 for the border: 68 with three rows or 88 with
        // injuries; width is 148.
        HPpanel.size = new Size(hpsz.x + hpb * 2,hpsz.y * lines + hpb*2);
        }


    /// <summary>
    /// Opacity is panelTimer / 20, so it falls from 1 at a fresh ShowHP toward 0. Once the timer
    /// drops below zero the panel is hidden, and any new ShowHP call shows it again.
    /// </summary>
    public static void UpdateHPpanel()
        {
        panelTimer -= time.AppSpeed2;
        float op = panelTimer / 20;    

        HPpanel.SetAlpha(op * 0.8f);
        HPbar.color.a=op;
        NameText.label.Opacity= op;
        PowerText.label.Opacity= op;
        HPtext.label.Opacity= op;
        injurytext.label.Opacity = op;
        if(panelTimer < 0)
            HPpanel.visible = false;
        else
            HPpanel.visible = true;
        }

     /// <summary>
     /// Lighter setup that builds only the button models and the dialog window, leaving the dialog
     /// hidden.
     /// </summary>
     public static void initForScenes1()
        {
        MakeButtonModels();
        DialogWin.init();
        DialogWin.MakeVisible(false);
        }

    /// <summary>
    /// True when any of the windows listed here is open.
    /// </summary>
    public static bool TimeStopWindowVisible()
        {
        return MenuWin.Visible()
            || OptionsWin.Visible()
        || FeedbackWin.Visible()
            || MerchantWin.Visible()
            || SpellTeacherWin.Visible()
            || FeedbackWin.Visible()
            ;
        }



    /// <summary>
    /// Full setup. Button models come first because init2 builds its action buttons from
    /// LargeButton, and the HP panel is built last.
    /// </summary>
    public static void init()
        {
        MakeButtonModels();

        CreateWindows();
        init2();
        MakeHPpanel();
        }

    /// <summary>
    /// Creates the HUD texts and the three action buttons on a column anchored at x 830, then sets
    /// initiated.
    /// </summary>
    public static void init2()
        {
        int right = 830;

        txtEarlyAlpha = new GuiText(null,"Early access version",new Vector2(right + 30,15),col.orange,150,23,23);

        CreateHelpTexts();

        txtPaused = new GuiText(null,"Game Paused",new Vector2(right + 30,85),col.golden,300,35,35);
        txtPaused.ForceInvisible = true;

        // The script, travel and treasure buttons share the position (830, 860) and differ only in
        // z (-20, -30, -10), so they overlap. All three start deactivated below.
        ScriptButton = new GuiButton(null,LargeButton,new Vector3(right,860,-20),string.Empty,true);
        ScriptButton.SetColor(col.darkred);
        ScriptButton.TextColor = col.lightgrey;

        TravelButton = new GuiButton(null,LargeButton,new Vector3(right,860 ,-30),string.Empty,true);
        TravelButton.SetColor(col.darkred);
        TravelButton.TextColor = col.lightgrey;

        TreasureButton = new GuiButton(null,LargeButton,new Vector3(right,860 ,-10),string.Empty,true);
        TreasureButton.SetColor(col.darkred);
        TreasureButton.TextColor = col.lightgrey;


        deactivateTreasureButton();
        deactivateTravelButton();
        deactivateScriptButton();
      

        selRect = new GuiPanel("Selection");
        selRect.Visible = false;
        selRect.Update();

        FadePanel = new GuiPanel("BlackFader");
        FadePanel.pos = new Vector3(-20,-20,500);
        FadePanel.size = new Size(2000,2000);
        FadePanel.Update();

        initiated=true;
        }   

    /// <summary>
    /// Calls init on every window class once; the minimap and both tutorial windows are hidden
    /// right after their init.
    /// </summary>
    public static void CreateWindows()
        {
        MainWin.init();
        PartyShowWin.init();

        MinimapWin.init();

        MinimapWin.MakeVisible(false);

        MapWin.init();
        DialogWin.init();
        HelpWin1.init();
        BestiaryWin.init();
        TutoWin.init();
        FTutoWin.init();
        TutoWin.MakeVisible(false);
        FTutoWin.MakeVisible(false);

        MenuWin.init();
    SpellChooseWin.init();
        StatsWin.init();

        CharCustomWin.init();
        Portraits.init();

        InventoryWin.init();



        HelpWin.init();
        ListFilesWin.init();

        SkillsWin.init();
        JournalWin.init();
        ItemsBarWin.init();

        TreasureWin.init();
        EquipmentWin.init();
        MerchantWin.init();

        SpellsWin.init();
        SpellTeacherWin.init();

        OptionsWin.init();

        ActionModeWin.init();
        FeedbackWin.init();

        AdventuresWin.init();

        CampaignsWin.init();

        PartyCreateInterface.init();
        OrdersWin.init();
        EffectsWin.init();
        }


    /// <summary>
    /// Hides every main window. HelpWin is hidden through both of its visibility methods, and
    /// AdventuresWin through Hide. The portraits, items bar, orders and minimap are left alone
    /// here; BackWinsVisible controls those.
    /// </summary>
    public static void CloseAllWindows()
        {
        PartyShowWin.MakeVisible(false);
        MainWin.MakeVisible(false);
        MapWin.MakeVisible(false);
    
        HelpWin1.CloseAll();

        DialogWin.MakeVisible(false);
        MerchantWin.MakeVisible(false);
        BestiaryWin.MakeVisible(false);
        HelpWin.MakeVisible(false);
        SpellChooseWin.MakeVisible(false);
        MenuWin.MakeVisible(false);

        CharCustomWin.MakeVisible(false);

        TreasureWin.MakeVisible(false);
        SpellTeacherWin.MakeVisible(false);
        StatsWin.MakeVisible(false);
        HelpWin.MakeVisible2(false);
        InventoryWin.MakeVisible(false);
        EquipmentWin.MakeVisible(false);

        SpellsWin.MakeVisible(false);

        JournalWin.MakeVisible(false);
        OptionsWin.MakeVisible(false);

        ActionModeWin.MakeVisible(false);

        FeedbackWin.MakeVisible(false);
    
        AdventuresWin.Hide();

        CampaignsWin.MakeVisible(false);

        PartyCreateInterface.MakeVisible(false);


        EffectsWin.MakeVisible(false);
        }



    /// <summary>
    /// Runs every window's click handler each call, in this fixed order and with no early exit, so
    /// each window sees the same frame's input. ListFilesWin gets its pending file request
    /// processed here instead.
    /// </summary>
    public static void CheckMouseClickAll()
        {
        PartyShowWin.CheckMouseClick();
        MainWin.CheckMouseClick();
        ListFilesWin.ProcessFileRequest();

        ActionModeWin.CheckMouseClick();

        BestiaryWin.CheckMouseClick();

        DialogWin.CheckMouseClick();

        EquipmentWin.CheckMouseClick();

        HelpWin.CheckMouseClick();

        InventoryWin.CheckMouseClick();

        ItemsBarWin.CheckMouseClick();

        JournalWin.CheckMouseClick();

        MapWin.CheckMouseClick();

        MerchantWin.CheckMouseClick();

        MinimapWin.CheckMouseClick();

        FeedbackWin.CheckMouseClick();

        OptionsWin.CheckMouseClick();

        Portraits.CheckMouseClick();

        SpellChooseWin.CheckMouseClick();

        SpellsWin.CheckMouseClick();

        StatsWin.CheckMouseClick();

        SpellTeacherWin.CheckMouseClick();

        TreasureWin.CheckMouseClick();

        TutoWin.CheckMouseClick();

        FTutoWin.CheckMouseClick();

        CharCustomWin.CheckMouseClick();

        AdventuresWin.CheckMouseClick();

        MenuWin.CheckMouseClick();

        CampaignsWin.CheckMouseClick();

        PartyCreateInterface.CheckMouseClick();

        OrdersWin.CheckMouseClick();

        EffectsWin.CheckMouseClick();
        }

    /// <summary>
    /// True if any of the listed windows is open. The back windows (portraits, items bar, minimap,
    /// orders, effects) and the dialog are not checked.
    /// </summary>
    public static bool AnyWindowVisible()
        {
        if((PartyShowWin.Visible() ||
            MerchantWin.Visible() ||
            BestiaryWin.Visible() ||
            HelpWin.Visible() ||
            PartyCreateInterface.Visible() ||
            SpellChooseWin.Visible() ||
            CharCustomWin.Visible()))
            return true;

        if((TreasureWin.Visible() ||
            SpellTeacherWin.Visible() ||
            StatsWin.Visible() ||
            InventoryWin.Visible() ||
            EquipmentWin.Visible() ||
            SpellsWin.Visible() ||
            JournalWin.Visible() ||
            MapWin.Visible() ||
            MenuWin.Visible()))
            return true;

        if(AdventuresWin.Visible()  || CampaignsWin.Visible())
            return true;


        return false;
        }


    /// <summary>
    /// Moves the layout cursor and records the start of the chosen axis: vertical marks y as the
    /// axis ToStart rewinds, otherwise x.
    /// </summary>
    public static void SetCurrentPos(int x, int y, int z,int spx = 5,int spy = 5,bool vertical = false)
        {
        curx = x;
        cury = y;
        curz = z;
        spcx = spx;
        spcy = spy;
        if(vertical)
            SetStartY(cury);
        else SetStartX(curx);
        }


    public static void SetStartX(int x)
        {
        startx = x;
        starty = -100;
        }

    public static void SetStartY(int y)
        {
        starty = y;
        startx = -100;
        }


    public static void SpaceX(int s)
        {
        curx += s;
        }


    /// <summary>
    /// Rewinds whichever axis was marked. After SetStartX(20), starty is -100, so curx becomes 20.
    /// A start value at or below -100 makes the comparison choose the other axis.
    /// </summary>
    public static void ToStart()
        {
        if(startx > starty)
            curx = startx;
        else cury = starty;
        }


    /// <summary>
    /// Loads a prefab by name from Resources and adds an instance under the scene object named
    /// "GUIPanel" via NGUITools; returns null when no prefab has that name.
    /// </summary>
    public static GameObject MakeGO(string name)
        {
        var pref = (GameObject)Resources.Load(name);

        if(pref != null)
            return NGUITools.AddChild(GameObject.Find("GUIPanel"),pref);

        return null;
        }


    public static void Space(int n)
        {
        cury += n;
        }

    /// <summary>
    /// Treats the layout as 1920 wide and computes the screen's height in those units. Half the gap
    /// to 1080 becomes addy. On a 1280x1024 screen, scrHeight is 1.5 * 1024 = 1536, so addy = (1080
    /// - 1536) / 2 / mul = -228 / mul. On 1920x1080 it is 0.
    /// </summary>
    public static void FindAddY()
        {
        float scrHeight = 1920f / Screen.width;
        scrHeight = scrHeight * Screen.height;
        addy = (1080f - scrHeight) / 2f / mul;
        }      


    /// <summary>
    /// Shows or hides the windows kept behind the main ones. The portraits and minimap always
    /// follow vis, and the items bar is only shown when GD.ActiveWindows is set. Orders and effects
    /// are shown only when GD.ActiveSpells is set, but they are always hidden when vis is false.
    /// </summary>
    static public void BackWinsVisible(bool vis)
        {
        Portraits.MakeVisible(vis);
        if(GD.ActiveWindows)
            ItemsBarWin.MakeVisible(vis);
        if(GD.ActiveSpells || !vis)
            {
            OrdersWin.MakeVisible(vis);
            EffectsWin.MakeVisible(vis);
            }
        MinimapWin.MakeVisible(vis);
        }


    /// <summary>
    /// Creates the shared size presets that buttons are built from. The text buttons use
    /// "BasicButton" or "BasicButtonColor" with true and "ButtonLabel". The icon buttons (close,
    /// plus, minus) pass false and no label name.
    /// </summary>
    static public void MakeButtonModels()
        {
        LittleSquareButton = new GuiButtonModel("BasicButton",new Size(24,24),true,"ButtonLabel",0);
        LittleSquareButtonColor = new GuiButtonModel("BasicButtonColor",new Size(24,24),true,"ButtonLabel",0);

        VerySmallButton = new GuiButtonModel("BasicButton",new Size(66,26),true,"ButtonLabel",0);

        LongSmallButton = new GuiButtonModel("BasicButton",new Size(150,25),true,"ButtonLabel",0);
        ShortSmallButton = new GuiButtonModel("BasicButton",new Size(80,25),true,"ButtonLabel",0);
        SmallButton = new GuiButtonModel("BasicButton",new Size(80,30),true,"ButtonLabel",0);

        BasicButton = new GuiButtonModel("BasicButton",new Size(150,30),true,"ButtonLabel",0);
        BasicButtonSmall = new GuiButtonModel("BasicButton",new Size(120,30),true,"ButtonLabel",0);
        Button = new GuiButtonModel("BasicButton",new Size(200,35),true,"ButtonLabel",0);
        LargeButton = new GuiButtonModel("BasicButton",new Size(250,45),true,"ButtonLabel",0);
        LargeButtonShort = new GuiButtonModel("BasicButton",new Size(130,45),true,"ButtonLabel",0);
        LongButton = new GuiButtonModel("BasicButton",new Size(210,30),true,"ButtonLabel",0);
        VeryLongButton = new GuiButtonModel("BasicButton",new Size(400,30),true,"ButtonLabel",0);
        VeryLargeButton = new GuiButtonModel("BasicButton",new Size(400,45),true,"ButtonLabel",0);
        

        CloseButton = new GuiButtonModel("CloseButton",new Size(30,30),false,string.Empty,0);
        PlusButton = new GuiButtonModel("PlusButton",new Size(25,25),false,string.Empty,0);
        MinusButton = new GuiButtonModel("MinusButton",new Size(25,25),false,string.Empty,0);
        PlusBigButton = new GuiButtonModel("PlusButton",new Size(32,32),false,string.Empty,0);
        MinusBigButton = new GuiButtonModel("MinusButton",new Size(32,32),false,string.Empty,0);

        ButtonSmallSquare = new GuiButtonModel("BasicButton",new Size(30,30),true,"ButtonLabel",0);
        ButtonSmallSquareColor= new GuiButtonModel("BasicButtonColor",new Size(30,30),true,"ButtonLabel",0);

        ButtonSquare = new GuiButtonModel("BasicButton",new Size(40,40),true,"ButtonLabel",0);
        ButtonSquareColor = new GuiButtonModel("BasicButtonColor",new Size(40,40),true,"ButtonLabel",0);

        SpellButtonVerySmall = new GuiButtonModel("BasicButton",new Size(55,30),true,"ButtonLabel",0);
        SpellButtonSmall =     new GuiButtonModel("BasicButton",new Size(59,32),true,"ButtonLabel",0);
        SpellButton =          new GuiButtonModel("BasicButton",new Size(65,35),true,"ButtonLabel",0);
        SpellButtonBig =       new GuiButtonModel("BasicButton",new Size(125,60),true,"ButtonLabel",0);
        }

    /// <summary>
    /// HelpText starts off screen at -100,-100, is left-aligned and holds two lines. The two action
    /// texts are centred at x 960, at y 800 and y 650.
    /// </summary>
    public static void CreateHelpTexts()
        {
        HelpText = new GuiText(null,string.Empty,new Vector3(-100,  -100,  600),col.lightgrey,330,48,23);
        HelpText.label.maxlines = 2;
        HelpText.label.Centered = false;

        ActionHelpText = new GuiText(null,string.Empty,new Vector3(960,800,300),col.yellow,530,82,36);
        ActionHelpText.label.Centered = true;
        ActionHelpText.label.maxlines = 2;

        ActionHelpTextCenter = new GuiText(null,string.Empty,new Vector3(960,650,300),col.yellow,530,82,36);
        ActionHelpTextCenter.label.Centered = true;
        ActionHelpTextCenter.label.maxlines = 2;
        }

    /// <summary>
    /// Shows help at a given position. A non-primary call is dropped while a primary help is still
    /// counting down, and the timer is reset to 20.
    /// </summary>
    public static void Help(string Txt,Vector2 pos,bool primary = false)
        {
        if(!primary && HelpPrimary && HelpTimer > 0)
            return;
        HelpPrimary = primary;
        HelpText.text = Txt;
        HelpText.pos = pos;
        HelpTimer = 20f;
        HelpText.ScreenPos.z = 600;
        HelpText.Update();
        }



    /// <summary>
    /// Shows help near the mouse, with each "|" turned into a line break. x is clamped so the label
    /// stays on screen: at width 1920 with a 330-wide label and mx 1800, px becomes 1590. The text
    /// is placed 40 above the cursor and its colour is reset to white.
    /// </summary>
    public static void Help(string Txt,float time = 20,bool primary = false)
        {
        if(!primary && HelpPrimary && HelpTimer > 0)
            return;
        HelpPrimary = primary;
        HelpText.text = Txt.Replace("|","\r\n ");
        int px = input.mx;
        if(px <= 1)
            px = 1;
        if(px  + HelpText.label.size.x > Screen.width)
            px = Screen.width - HelpText.label.size.x;
        HelpText.pos =  ToScreenPos(px,input.my-40,600);

        HelpTimer = time;
        HelpText.color = col.white;
        HelpText.Update();
        }

    /// <summary>
    /// Delegates to the overload above, then replaces its white colour with c.
    /// </summary>
    public static void Help(string Txt,Color c,float time = 20,bool primary = false)
        {
        Help(Txt,time,primary);
        HelpText.color = c;
        HelpText.Update();
        }

    /// <summary>
    /// Action help has no primary rule: every call overwrites the text and restarts its timer. This
    /// overload uses the given colour and the next one defaults to red.
    /// </summary>
    public static void ActionHelp(string Txt,Color c,float time = 20)
        {
        ActionHelpText.text = Txt;
        ActionHelpTimer = time;
        ActionHelpText.color = c;
        ActionHelpText.Update();
        }

    public static void ActionHelp(string Txt,float time = 20)
        {
        ActionHelpText.text = Txt;
        ActionHelpTimer = time;

        ActionHelpText.color = col.red;
        ActionHelpText.Update();
        }


    public static void ActionHelpCenter(string Txt,Color c,float time = 20)
        {
        ActionHelpTextCenter.text = Txt;
        ActionHelpTimerCenter = time;
        ActionHelpTextCenter.color = c;
        ActionHelpTextCenter.Update();
        }

    public static void ActionHelpCenter(string Txt,float time = 20)
        {
        ActionHelpTextCenter.text = Txt;
        ActionHelpTimerCenter = time;
        ActionHelpTextCenter.color = col.red;
        ActionHelpTextCenter.Update();
        }



    /// <summary>
    /// Counts the three help timers down each frame and fades the texts, then advances the HP panel
    /// fade too. Below zero the opacity is 1 + timer * 0.04, so it is 0.6 at -10 and 0 at -25. At
    /// -30 the text is cleared.
    /// </summary>
    public static void UpdateHelpTexts()
        {
        HelpText.pos.z = 600;
        // The label is repositioned every frame from HelpText.pos, so a new pos set by Help takes
        // effect here.
        HelpText.label.pos = ToScreenPos(HelpText.pos.x,HelpText.pos.y,600);

        HelpTimer -= time.AppSpeed2;
        if(HelpTimer > 0)
            HelpText.label.Opacity = 1;
        if(HelpTimer < 0)
            HelpText.label.Opacity = 1 + HelpTimer * 0.04f;
        if(HelpTimer < -30)
            {
            HelpText.text = string.Empty;
            // Parks the help text off screen and clears the primary flag once the fade is over.
            HelpText.pos = new Vector3(-100,-100,600);
            HelpPrimary = false;
            }
        HelpText.label.Update();


        ActionHelpTimer -= time.AppSpeed2;
        if(ActionHelpTimer > 0)
            ActionHelpText.label.Opacity = 1;
        if(ActionHelpTimer < 0)
            ActionHelpText.label.Opacity = 1 + ActionHelpTimer * 0.04f;
        if(ActionHelpTimer < -30)
            {
            ActionHelpText.text = string.Empty;
            }
        ActionHelpText.label.Update();

        // The centre text counts down twice as fast, so its default 20 lasts half as long as the
        // others.
        ActionHelpTimerCenter -= time.AppSpeed2*2;
        if(ActionHelpTimerCenter > 0)
            ActionHelpTextCenter.label.Opacity = 1;
        if(ActionHelpTimerCenter < 0)
            ActionHelpTextCenter.label.Opacity = 1 + ActionHelpTimerCenter * 0.04f;
        if(ActionHelpTimerCenter < -30)
            {
            ActionHelpTextCenter.text = string.Empty;
            }
        ActionHelpTextCenter.label.Update();

        UpdateHPpanel();
        }




    /// <summary>
    /// Applies queued removals first, sending each removed text's label to the FinishedFT pool, and
    /// only then updates the rest. The list being walked is therefore not changed during that walk.
    /// </summary>
    public static void UpdateFloatingTexts()
        {
        foreach(var ft in FloatingRemove)
            {
            FinishedFT.Add(ft.label);
            FloatingtextsList.Remove(ft);
            }
        FloatingRemove.Clear();
        foreach(var ft in FloatingtextsList)
            {
            ft.Update();
            }
        }

    public static void UpdateTitleTexts()
        {
        foreach(var ft in TitleTextsRemove)
            {
            FinishedFT.Add(ft.label);
            TitleTextsList.Remove(ft);
            }
        TitleTextsRemove.Clear();
        foreach(var ft in TitleTextsList)
            {
            ft.Update();
            }
        }


    /// <summary>
    /// Reuses the oldest pooled label, setting its text, when the pool is not empty; otherwise it
    /// creates a new Label.
    /// </summary>
    public static Label FindUnusedLabel(string text)
        {
        Label label;
        if(FinishedFT.size > 0)
            {
            label = FinishedFT[0];
            label.Text = text;
            FinishedFT.RemoveAt(0);
            }
        else label = new Label(text, false);
        return label;
        }





    /// <summary>
    /// ForceVisible and ForceInvisible are always set as a pair of opposites so that only one is in
    /// effect; the deactivate methods reverse both.
    /// </summary>
    public static void ActivateTravelButton(string dir)
        {
        TravelButton.text = dir;
        TravelButton.ForceVisible = true;
        TravelButton.ForceInvisible = false;
        TravelButton.Update();
        }


    public static void deactivateTravelButton()
        {
        TravelButton.ForceInvisible = true;
        TravelButton.ForceVisible = false;
        TravelButton.Update();
        }

    public static void ActivateTreasureButton(string txt)
        {
        TreasureButton.text = txt;
        TreasureButton.ForceVisible = true;
        TreasureButton.ForceInvisible = false;
        TreasureButton.Update();
        }

    public static void deactivateTreasureButton()
        {
        TreasureButton.ForceInvisible = true;
        TreasureButton.ForceVisible = false;
        TreasureButton.Update();
        }

    

    /// <summary>
    /// Stores s as the current script before showing its button text, so s must not be null.
    /// </summary>
    public static void ActivateScriptButton(Script s)
        {
        Script.CurrentScript = s;
        ScriptButton.text = s.ButtonText;
        ScriptButton.ForceVisible = true;
        ScriptButton.ForceInvisible = false;
        ScriptButton.Update();
        }


    public static void deactivateScriptButton()
        {
        ScriptButton.ForceInvisible = true;
        ScriptButton.ForceVisible = false;
        ScriptButton.Update();
        }



    /// <summary>
    /// Refreshes every registered widget once, in this order: windows, texts, buttons, sprites,
    /// images, render images, inputs, then slidebars. Floating and title texts are not included
    /// here; they have their own update methods.
    /// </summary>
    public static void Update()
        {
        foreach(GuiWindow win in WindowsList)
            {
            win.Update(false);
            }

        foreach(GuiText txt in TextsList)
            {
            txt.Update();
            }

        foreach(GuiButton btn in ButtonsList)
            {
            btn.Update();
            }

        foreach(GuiSprite spr in SpritesList)
            {
            spr.Update();
            }

        foreach(GuiImage img in ImagesList)
            {
            img.Update();
            }

        foreach(GuiRenderImage img in RenderImagesList)
            {
            img.Update();
            }

        foreach(GuiInput inp in InputsList)
            {
            inp.Update();
            }

        foreach(GuiSlidebar slide in SlidebarsList)
            {
            slide.Update();
            }
        }



    /// <summary>
    /// Destroys a window's panel object and every button, text, image and sprite whose win is this
    /// window. Each list is scanned into a temporary list first and removed from afterwards, so it
    /// is not modified while foreach walks it.
    /// </summary>
    public static void RemoveWindow(GuiWindow win)
        {
        WindowsList.Remove(win);

        GameObject.Destroy(win.panel.GO);

        BetterList<GuiButton> btmp = new BetterList<GuiButton>();
        foreach(GuiButton button in ButtonsList)
            {
            if(button.win == win)
                btmp.Add(button);
            }
        foreach(GuiButton button in btmp)
            {
            ButtonsList.Remove(button);
            GameObject.Destroy(button.GObutton);
            GameObject.Destroy(button.GOlabel);
            }


        BetterList<GuiText> ttmp = new BetterList<GuiText>();
        foreach(GuiText txt in TextsList)
            {
            if(txt.win == win)
                ttmp.Add(txt);
            }
        foreach(GuiText txt in ttmp)
            {
            TextsList.Remove(txt);
            GameObject.Destroy(txt.label.GO);
            }

        BetterList<GuiImage> itmp = new BetterList<GuiImage>();
        foreach(GuiImage im in ImagesList)
            {
            if(im.win == win)
                itmp.Add(im);
            }
        foreach(GuiImage im in itmp)
            {
            ImagesList.Remove(im);
            GameObject.Destroy(im.GO);
            }

        BetterList<GuiSprite> sptmp = new BetterList<GuiSprite>();
        foreach(GuiSprite sp in SpritesList)
            {
            if(sp.win == win)
                sptmp.Add(sp);
            }
        foreach(GuiSprite sp in sptmp)
            {
            SpritesList.Remove(sp);
            GameObject.Destroy(sp.GO);
            }
        }





    /// <summary>
    /// Finds the topmost widget under the mouse. Each list is scanned in turn, and a hit replaces
    /// the current best when its z is greater than or equal to the highest z so far. With equal z,
    /// a later entry wins, including one in a later list: windows, then images, buttons, sprites
    /// and slidebars.
    /// </summary>
    public static void GetWidgetOver()
        {
        // The "x" key closes the trees window here, before the hover test.
        if(input.k == "x")
            TreesWin.MakeVisible(false);

        float zx = -1000;
        string widgetOver = null;

        ButtonOver = null;
        SpriteOver = null;
        WindowOver = null;
        TextOver = null;
        SlidebarOver = null;
        ImageOver = null;
        WidgetOver = null;

        foreach(GuiWindow win in WindowsList)
            {
            if(win.visible &&
                win.clickable &&
                MouseInside(win.pos,win.size) &&
                win.pos.z >= zx)
                {
                widgetOver = win.ID;
                zx = win.pos.z;
                WindowOver = widgetOver;
                }
            }

        foreach(GuiImage im in ImagesList)
            {
            if(im.Visible &&
                MouseInside(im.ScreenPos,im.size) &&
                im.ScreenPos.z >= zx)
                {
                widgetOver = im.ID;
                zx = im.ScreenPos.z;
                }
            }


        foreach(GuiButton button in ButtonsList)
            {
            if(button.Visible &&
                button.clickable &&
                MouseInside(button.ScreenPos,button.size) &&
                button.ScreenPos.z >= zx)
                {
                widgetOver = button.ID;
                zx = button.ScreenPos.z;
                }
            }


        foreach(GuiSprite sp in SpritesList)
            {
            if(sp.Visible &&
                sp.clickable &&
                MouseInside(sp.ScreenPos,sp.size) &&
                sp.ScreenPos.z >= zx)
                {
                widgetOver = sp.ID;
                zx = sp.ScreenPos.z;
                }
            }

        foreach(GuiSlidebar sl in SlidebarsList)
            {
            if(sl.Visible &&
                MouseInside(sl.ScreenPos,sl.size) &&
                sl.ScreenPos.z >= zx)
                {
                widgetOver = sl.ID;
                zx = sl.ScreenPos.z;
                }
            }

        // Texts never become widgetOver and do not raise zx; they only set TextOver, and only when
        // at or above the highest z found.
        foreach(GuiText tx in TextsList)
            {
            if(tx.Visible &&
                MouseInside(tx.ScreenPos,tx.size) &&
                tx.ScreenPos.z >= zx)
                {
                TextOver = tx.ID;
                }
            }


        // The kind is read from the winning ID by substring. An ID that contains more than one of
        // these markers fills more than one field.
        if(widgetOver != null)
            {
            if(widgetOver.Contains("BUTTON"))
                ButtonOver = widgetOver;
            if(widgetOver.Contains("SPRITE"))
                SpriteOver = widgetOver;
            if(widgetOver.Contains("WINDOW"))
                WindowOver = widgetOver;
            if(widgetOver.Contains("TEXT"))
                TextOver = widgetOver;
            if(widgetOver.Contains("SLID"))
                SlidebarOver = widgetOver;
            if(widgetOver.Contains("IMAGE"))
                ImageOver = widgetOver;

            WidgetOver = widgetOver;
            }
        }


    public static Vector2 ToScreenPos(Vector2 p)
        {
        return new Vector2(p.x,p.y+addy)*mul;
        }

    public static Vector2 ToScreenPos(float x,float y)
        {
        return new Vector2(x,y+addy)*mul;
        }

    /// <summary>
    /// Unlike the 2D overloads, z passes through unscaled. With mul 0.5 and addy 60, (100, 40, 600)
    /// becomes (50, 50, 600).
    /// </summary>
    public static Vector3 ToScreenPos(float x,float y,float z)
        {
        return new Vector3(x*mul,(y+addy)*mul,z);
        }


    


    /// <summary>
    /// Converts the mouse with the same offset and scale as ToScreenPos, so obj and sz must be in
    /// that space. The edges are excluded: with mul 1 and addy 0, a box at 100,100 sized 50 by 30
    /// contains (120, 110) but not (100, 110).
    /// </summary>
    public static bool MouseInside(Vector2 obj,Size sz)
        {
        Vector2 tmin = new Vector2();

        tmin = new Vector2(input.mx,input.my+addy) * mul;


        if(tmin.x > obj.x && tmin.x < obj.x + sz.x
            && tmin.y > obj.y && tmin.y < obj.y + sz.y)
            return true;

        return false;
        }


    }


    }
