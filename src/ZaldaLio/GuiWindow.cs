/*
 * Wraps NGUI widgets as windows backed by a sprite panel, plain and render textures, sprites,
 * slide bars, buttons and text inputs, all placed in screen coordinates where y grows downward.
 * Each element either takes an explicit position or, in its layout constructor, reads the shared
 * cursor gui.curx/cury/curz and then advances it by its own size plus gui.spcx or gui.spcy. Child
 * positions are local to their window's pos, usually with a fixed z offset. Every placement
 * negates y and z for the GameObject's localPosition and reuses the truncated z as NGUI depth.
 * Child Update methods derive Visible from the window's flag and their force and removed flags,
 * calling SetActive only when it differs from exvisible.
 */
using System.Text;
using UnityEngine;

namespace ZaldaLio
{
    /// <summary>
    /// Top-level container whose pos is the origin that child elements add their local pos to; its
    /// visible flag is copied by each child in its own Update, and its background sprite is drawn
    /// by the owned GuiPanel.
    /// </summary>
    public class GuiWindow
    {
        public string ID;

        public Vector3 pos;
        public Size size;
        public string spritename;

        public GUI Wgui;
        public GuiPanel panel;

        /// <summary>
        /// Read by every child's Update, so clearing it hides the window's contents as well as its
        /// panel once their Update methods run.
        /// </summary>
        public bool visible = true;
        public bool clickable = true;

        /// <summary>
        /// Explicit-position constructor; right and bottom measure P from the right and bottom
        /// edges of a 1920 by 1080 area. For example P.x = 300 with right set gives px = 1620, and
        /// P.y = 200 with bottom set gives py = 880. Fractions are truncated by the int casts and z
        /// is kept as given.
        /// </summary>
        public GuiWindow(string sprnm, Vector3 P, Size sz, bool right = false, bool bottom = false)
        {
            ID = GD.GenerateID("WINDOW");
            int px = 0;
            int py = 0;

            if (right == false)
                px = (int)P.x;
            else
                px = 1920 - (int)P.x;
            if (bottom == false)
                py = (int)P.y;
            else
                py = (int)(1080f - P.y);

            pos = new Vector3(px, py, P.z);
            size = sz;
            spritename = sprnm;
            // Registration and panel creation come last, so init sees the final pos, size and
            // spritename.
            gui.WindowsList.Add(this);
            init();
        }
        /// <summary>
        /// Layout constructor: the window is placed at the shared cursor, then the cursor moves
        /// past it, so the next layout-placed element lands below it (vertical) or to its right.
        /// With cury = 100, size.y = 40 and spcy = 10, the next element starts at cury = 150. The
        /// other axis snaps back to startx or starty only when that value is positive.
        /// </summary>
        public GuiWindow(string sprnm, Size sz, bool vertical = true)
        {
            ID = GD.GenerateID("WINDOW");
            pos = new Vector3(gui.curx, gui.cury, gui.curz);
            size = sz;

            if (vertical == true)
            {
                gui.cury += size.y + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += size.x + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }

            size = sz;
            spritename = sprnm;
            gui.WindowsList.Add(this);
            init();   
        }
        //
        // set Position //

        public void SetPos(Vector3 v3)
        {
            // Pushes the new position to the panel and its GameObject at once instead of waiting
            // for Update; y and z are negated for local space and z is reused as depth. Requires
            // init to have created the panel.
            pos = v3;
            panel.pos = pos;
            panel.GO.transform.localPosition = new Vector3(pos.x, -pos.y, -pos.z);
            panel.GO.GetComponent<UISprite>().depth = (int)pos.z;
        }
        // Begin //

        public void init()
        {
            // GuiPanel builds its GameObject from spritename, so both constructors call this only
            // after spritename is assigned.
            panel = new GuiPanel(spritename);

            panel.pos = pos;
            panel.size = size;
        }

        // Update //

        public void Update(bool create = false)
        {
            // Copies the window's current state into the panel, so changes to pos, size or visible
            // reach the screen only here or through SetPos.
            panel.pos = pos;
            panel.size = size;
            panel.Visible = visible;

            panel.Update();
        }

        public void SetAlpha(float a)
        {
            // The alpha is kept only on the panel's sprite colour, so Update does not overwrite
            // it.
            panel.SetAlpha(a);
        }

    }

    /// <summary>
    /// Owns one sprite GameObject made by gui.MakeGO; Visible is the wanted state and exvisible the
    /// last state applied, so Update toggles the GameObject's active flag only on a change.
    /// </summary>
    public class GuiPanel
    {
        public GameObject GO;
        public string SpriteName;
        public Vector3 pos;
        public Size size;
        public UISprite uisprite;
        public bool Visible = true;
        public bool exvisible = true;

        public GuiPanel(string spritename)
        {
            SpriteName = spritename;
            GO = gui.MakeGO(spritename);
            uisprite = GO.GetComponent<UISprite>();
            // Visible and exvisible both start true, so the GameObject starts active and the first
            // Update does not toggle it.
            NGUITools.SetActive(GO, Visible);
        }

        public void SetAlpha(float a)
        {
            // The alpha passes through mt.Clamp1 and the RGB channels are kept as they are.
            a = mt.Clamp1(a);
            uisprite.color = new Color(uisprite.color.r, uisprite.color.g, uisprite.color.b, a);
        }
        public void AddAlpha(float a)
        {
            // Adds a delta to the current alpha rather than setting it, e.g. 0.8 plus 0.3 gives
            // 1.1 and 0.2 minus 0.5 gives -0.3 before mt.Clamp1; repeated calls build a fade.
            float ae = uisprite.color.a;
            ae += a;
            ae = mt.Clamp1(ae);
            uisprite.color = new Color(uisprite.color.r, uisprite.color.g, uisprite.color.b, ae);
        }
        public float GetAlpha()
        {
            return uisprite.color.a;
        }
        public void Update()
        {
            // Screen y grows downward, so y and z are negated for the local transform, and the
            // truncated z becomes the draw depth.
            GO.transform.localPosition = new Vector3(pos.x, -pos.y, -pos.z);
            GO.GetComponent<UISprite>().SetDimensions(size.x, size.y);
            GO.GetComponent<UISprite>().depth = (int)pos.z;

            // SetActive runs only when Visible changed since the last Update, avoiding activation
            // calls every frame.
            if (exvisible != Visible)
                NGUITools.SetActive(GO, Visible);
            exvisible = Visible;
        }
    }

    /// <summary>
    /// Draws a Texture2D with a tint through a UITexture; ScreenPos is computed once in init from
    /// the window position, so moving the window later does not move the image, while texture and
    /// colour are reapplied on every visible Update.
    /// </summary>
    public class GuiImage
    {
        public GuiWindow win;
        public GameObject GO;
        public string ID;

        public Vector3 pos; // local position
        public Vector3 ScreenPos;
        public Size size;
        public Texture2D texture;
        public Color color;
        public bool Visible = true;
        public bool exvisible = true;
        /// <summary>
        /// Both force flags override the window's flag in Update; when both are set ForceInvisible
        /// wins because it is checked last.
        /// </summary>
        public bool ForceVisible;
        public bool ForceInvisible;

        public GuiImage(GuiWindow Window, Vector3 P, Size sz)
        {
            win = Window;
            pos = P;
            size = sz;
            init();
        }

        /// <summary>
        /// Layout constructor; the cursor position already gets 10 added to z here and init adds
        /// another 10 on top of the window, so with window z 0 and curz 0 the image ends at z 20.
        /// </summary>
        public GuiImage(GuiWindow Window, Size sz, bool vertical)
        {
            win = Window;
            pos = new Vector3(gui.curx, gui.cury, gui.curz) + new Vector3(0, 0, 10);
            size = sz;

            if (vertical == true)
            {
                gui.cury += size.y + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += size.x + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }
            init();
        }

        public void init()
        {
            ID = GD.GenerateID("IMAGE");
            color = new Color(1f, 1f, 1f, 1f);
            // With a window the local pos is offset by the window's pos plus 10 in z; without one,
            // pos is used directly as the screen position.
            if (win != null)
                ScreenPos = win.pos + pos + new Vector3(0, 0, 10);
            else
                ScreenPos = pos;

          
            GO = gui.MakeGO("ImageTexture");
    
            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GO.GetComponent<UITexture>().SetDimensions(size.x, size.y);
            // Depth starts at -20 here; the first Update replaces it with the truncated
            // ScreenPos.z.
            GO.GetComponent<UITexture>().depth = -20;
            NGUITools.SetActive(GO, Visible);
            gui.ImagesList.Add(this);
        }

        public void Update()
        {
            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GO.GetComponent<UITexture>().SetDimensions(size.x, size.y);
            GO.GetComponent<UITexture>().depth = (int)ScreenPos.z;

            // Visibility precedence: the window's flag, then ForceVisible, then ForceInvisible,
            // each overriding the one before.
            if (win != null)
                Visible = win.visible;
            if (ForceVisible == true)
                Visible = true;
            if (ForceInvisible == true)
                Visible = false;

            // Only SetActive belongs to the if; the exvisible assignment after it runs on every
            // call, which still leaves exvisible equal to Visible.
            if (exvisible != Visible)
                NGUITools.SetActive(GO, Visible); exvisible = Visible;

            // Texture and colour are pushed only while visible; changes made while hidden show on
            // the next visible Update.
            if (Visible == false)
                return;

            GO.GetComponent<UITexture>().mainTexture = texture;
            GO.GetComponent<UITexture>().color = color;
            // The tint is also written to the draw call's dynamic material when the widget has a
            // draw call; while drawCall is null only the widget colour is set.
            if (GO.GetComponent<UITexture>().drawCall != null)
                GO.GetComponent<UITexture>().drawCall.dynamicMaterial.color = color;
        }
    }

    /// <summary>
    /// Like GuiImage but built from a caller-named prefab, keeps its UITexture, always draws at
    /// depth -20, and recomputes ScreenPos from the window on every visible Update so it follows
    /// window moves; its texture is assigned only when a window is attached.
    /// </summary>
    public class GuiRenderImage
    {
        public GuiWindow win;
        public GameObject GO;
        public string ID;

        public Vector3 pos; // local position
        public Vector3 ScreenPos;
        public Size size;
        public Texture2D texture;
        public UITexture uisprite;

        public bool Visible = true;
        public bool exvisible = true;
        public bool ForceVisible;
        public bool ForceInvisible;
        public bool Fade;
        public bool Fading;

        /// <summary>
        /// The +10 z offset computed here is replaced by init, which recomputes ScreenPos as
        /// win.pos + pos when a window is present, so only the windowless value survives.
        /// </summary>
        public GuiRenderImage(GuiWindow Window, Vector3 P, Size sz, string GOname, bool priority = false)
        {
            ID = GD.GenerateID("RENIMG");

            win = Window;
            pos = P;
            size = sz;

            if (win != null)
                ScreenPos = win.pos + pos + new Vector3(0,0,10);
            else
                ScreenPos = pos;

            GO = gui.MakeGO(GOname);
            uisprite = GO.GetComponent<UITexture>();
            
            gui.RenderImagesList.Add(this);

            init();
        }

        /// <summary>
        /// Layout constructor: pos comes from the cursor before it advances by size plus spacing;
        /// registration and init follow, so init sees the final pos.
        /// </summary>
        public GuiRenderImage(GuiWindow Window, Size sz, string GOname, bool vertical = true, bool priority = false)
        {
            ID = GD.GenerateID("RENIMG");

            win = Window;
            pos = new Vector3(gui.curx, gui.cury, gui.curz);
            size = sz;

            if (win != null)
                ScreenPos = win.pos + pos + new Vector3(0, 0, 10);
            else
                ScreenPos = pos;

            GO = gui.MakeGO(GOname);

            if (vertical == true)
            {
                gui.cury += size.y + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += size.x + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }

            uisprite = GO.GetComponent<UITexture>();

            gui.RenderImagesList.Add(this);

            init();
        }

        public void init()
        {
            if (win != null)
                ScreenPos = win.pos + pos;

            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GO.GetComponent<UITexture>().SetDimensions(size.x, size.y);
            GO.GetComponent<UITexture>().depth = -20;

            // Without a window mainTexture is never assigned, here or in Update, so the GameObject
            // keeps whatever texture it already has.
            if (win != null)
                GO.GetComponent<UITexture>().mainTexture = texture;

            NGUITools.SetActive(GO, Visible);
        }

        public void Update()
        {
            // Visibility precedence matches GuiImage: window flag, then ForceVisible, then
            // ForceInvisible.
            if (win != null)
                Visible = win.visible;
            if (ForceVisible == true)
                Visible = true;
            if (ForceInvisible == true)
                Visible = false;

            if (exvisible != Visible)
                NGUITools.SetActive(GO, Visible); exvisible = Visible;

            if (Visible == false)
                return;

            // ScreenPos is rebuilt on each visible Update, so moving the window moves the image on
            // its next Update; depth stays at -20 regardless of z.
            if (win != null)
                ScreenPos = win.pos + pos;

            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GO.GetComponent<UITexture>().SetDimensions(size.x, size.y);
            GO.GetComponent<UITexture>().depth = -20;

            if (win != null)
                GO.GetComponent<UITexture>().mainTexture = texture;
        }
    }

    /// <summary>
    /// Atlas sprite element made from the "SpriteCentered" or "SpriteCorner" prefab; Update derives
    /// ScreenPos from the window with a +15 z offset, disables the sprite component for the name
    /// "Empty", and tints on hover and press when gui.SpriteOver matches this sprite's ID.
    /// </summary>
    public class GuiSprite
    {
        public GuiWindow win;
        public string ID;

        public Vector3 pos; // local position
        public string SpriteName;
        public Size size;
        public GameObject GO;
        public bool clickable;
        public bool button;

        public Vector3 ScreenPos;
        public bool exvisible = true;
        public bool Visible = true;
        public bool ForceVisible;
        public bool ForceInvisible;
        /// <summary>
        /// While set, Update forces Visible false, overriding the window's flag.
        /// </summary>
        public bool removed;
        /// <summary>
        /// The "Button" sound plays on the hovered sprite only when this is true.
        /// </summary>
        public bool sound;
        public Color color;

        public GuiSprite(GuiWindow Window, string spritename, Vector3 P, int sx = 50, int sy = 50, bool centered = false, bool Clickable = true)
        {
            ID = GD.GenerateID("SPRITE");
            pos = P;
            size = new Size(sx, sy);
            clickable = Clickable;
            win = Window;
            SpriteName = spritename;
            color = col.white;

            if (centered == true)
                GO = gui.MakeGO("SpriteCentered");
            else
                GO = gui.MakeGO("SpriteCorner");

            // ScreenPos has not been computed yet, so the GameObject starts at its zero value with
            // depth 0; the first Update moves it to win.pos + pos.
            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GO.GetComponent<UIWidget>().SetDimensions(size.x, size.y);
            UISprite sprite = GO.GetComponent<UISprite>();
            GO.GetComponent<UISprite>().depth = (int)ScreenPos.z;
            sprite.spriteName = SpriteName;
            sprite.color = color;
            NGUITools.SetActive(GO, Visible);
            exvisible = Visible;
            // button mirrors clickable at construction; hover tinting in Update needs both to be
            // true.
            button = clickable;
            gui.SpritesList.Add(this);
        }

        /// <summary>
        /// Layout constructor; the cursor is read for pos and advanced by sx or sy plus spacing
        /// before the GameObject is made.
        /// </summary>
        public GuiSprite(GuiWindow Window, string spritename, bool vertical = true, int sx = 50, int sy = 50, bool centered = false, bool Clickable = true)
        {
            ID = GD.GenerateID("SPRITE");

            pos = new Vector3(gui.curx, gui.cury, gui.curz);
            size = new Size(sx, sy);
            clickable = Clickable;
            win = Window;
            SpriteName = spritename;
            color = col.white;

            if (vertical == true)
            {
                gui.cury += size.y + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += size.x + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }

            if (centered == true)
                GO = gui.MakeGO("SpriteCentered");
            else
                GO = gui.MakeGO("SpriteCorner");

            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GO.GetComponent<UIWidget>().SetDimensions(size.x, size.y);
            UISprite sprite = GO.GetComponent<UISprite>();
            GO.GetComponent<UISprite>().depth = (int)ScreenPos.z;
            sprite.spriteName = SpriteName;
            sprite.color = color;
            NGUITools.SetActive(GO, Visible);
            exvisible = Visible;
            button = clickable;
            gui.SpritesList.Add(this);
        }

        public void Update()
        {
            if (win != null)
            {
                // A window adds its pos and 15 in z and supplies Visible; without one pos is a
                // screen position and the sprite is shown unless removed or ForceInvisible hides
                // it.
                ScreenPos = win.pos + pos + new Vector3(0, 0, 15);
                Visible = win.visible;
            }
            else
            {
                ScreenPos = pos;
                Visible = true;
            }

            if (removed == true)
                Visible = false;

            // "Empty" disables only the UISprite component, so the GameObject can stay active
            // while drawing nothing; any other name re-enables it.
            if (SpriteName == "Empty")
                GO.GetComponent<UISprite>().enabled = false;
            else
                GO.GetComponent<UISprite>().enabled = true;

            if (ForceInvisible == true)
                Visible = false;

            if (exvisible != Visible)
                NGUITools.SetActive(GO, Visible); exvisible = Visible;

            if (Visible == false)
                return;

            // The local z gets an extra 10 on top of the negated screen z while depth still uses
            // ScreenPos.z; with window z 0 and pos.z 0, depth is 15 and local z is -5.
            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z + 10);
            GO.GetComponent<UIWidget>().SetDimensions(size.x, size.y);
            UISprite sprite = GO.GetComponent<UISprite>();
            GO.GetComponent<UISprite>().depth = (int)ScreenPos.z;
            sprite.spriteName = SpriteName;
            sprite.color = color;

            // Hover tinting needs gui.SpriteOver to equal this ID and both button and clickable.
            // The base colour is reapplied just above on every visible Update, so the col.lighten
            // shift never accumulates. While input.mb1 is set the lighter tint is replaced by a
            // darker one, and the sound plays while input.mc1 and sound are both true.
            if (gui.SpriteOver == ID && (button == true && clickable == true))
            {

                sprite.color = color + (col.lighten);

                if (input.mc1 == true && sound == true)
                    snd.Play("Button", 1);
                if (input.mb1 == true)
                    sprite.color = color - (col.lighten);
            }
        }
        public void Remove()
        {

        }
        public void ChangeSprite(string spritename)
        {
            // Writes the name to the component at once, so the change shows before the next
            // Update, which keeps reapplying SpriteName while visible.
            SpriteName = spritename;
            GO.GetComponent<UISprite>().spriteName = SpriteName;
        }
    }

    /// <summary>
    /// Horizontal bar with a 4 by 20 tick whose x offset is value mapped linearly from min..max
    /// onto the bar width; both pieces use the "BasicButton" prefab. The bar is placed once in init
    /// and Update only moves the tick, so ScreenPos is fixed after creation.
    /// </summary>
    public class GuiSlidebar
    {
        public GuiWindow win;
        public string ID;

        public Vector3 pos;
        public string Spritebar;
        public string SpriteTick;
        public Size size;

        public float min;
        public float max;
        public float value;
        /// <summary>
        /// Tick offset in pixels from the bar's left edge; GetValueFromClick also reuses it for the
        /// click offset.
        /// </summary>
        public float px;

        public bool integer;

        public GameObject GObar;
        public GameObject GOtick;

        public Vector3 ScreenPos;
        public bool exvisible = true;
        public bool Visible = true;
        public bool ForceVisible;
        public bool ForceInvisible;

        public GuiSlidebar(GuiWindow Window, Vector3 p, Size sz, float val, float mn, float mx, bool integ = false)
        {
            win = Window;
            pos = p;
            size = sz;
            integer = integ;
            value = val;
            min = mn;
            max = mx;
            init();
        }

        public GuiSlidebar(GuiWindow Window, Size sz, float val, float mn, float mx, bool integ = false, bool vertical = true)
        {
            win = Window;
            pos = new Vector3(gui.curx, gui.cury, gui.curz);
            size = sz;
            integer = integ;
            value = val;
            min = mn;
            max = mx;

            if (vertical == true)
            {
                gui.cury += size.y + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += size.x + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }
            init();
        }

        public void init()
        {
            ID = GD.GenerateID("SLID");
            GObar = gui.MakeGO("BasicButton");
            GOtick = gui.MakeGO("BasicButton");

            // The bar sits 20 above its window in z; the tick goes 5 further along negative local
            // z but shares the bar's depth.
            if (win != null)
                ScreenPos = win.pos + pos + new Vector3(0, 0, 20);
            else
                ScreenPos = pos;

            GObar.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GObar.GetComponent<UIWidget>().SetDimensions(size.x, size.y);
            GObar.GetComponent<UISprite>().depth = (int)ScreenPos.z;

            GOtick.GetComponent<UIWidget>().SetDimensions(4, 20);

            // Linear map from value to pixels, e.g. min 0, max 10, value 2.5 and width 200 give px
            // = 50. Values outside min..max put the tick beyond the bar, and max equal to min
            // divides a float by zero, giving a non-finite offset rather than an exception.
            px = (value - min) / (max - min) * size.x;
            GOtick.transform.localPosition = new Vector3(ScreenPos.x + px, -ScreenPos.y, -ScreenPos.z - 5);
            GOtick.GetComponent<UISprite>().depth = (int)ScreenPos.z;
 
            // Truncation toward zero comes after the tick is placed, so the first tick reflects
            // the untruncated value; 3.7 becomes 3 and -1.5 becomes -1.
            if (integer == true)
                value = (int)value;
      
            gui.SlidebarsList.Add(this);

            NGUITools.SetActive(GObar, Visible);
            NGUITools.SetActive(GOtick, Visible);
        }

        public void Update()
        {
            // A windowless slide bar is reset to visible on each call before the force flags
            // apply.
            if (win != null)
                Visible = win.visible;
            else
                Visible = true;

            if (ForceVisible == true)
                Visible = true;
            if (ForceInvisible == true)
                Visible = false;

            if (exvisible != Visible)
            {
                NGUITools.SetActive(GObar, Visible);
                NGUITools.SetActive(GOtick, Visible); exvisible = Visible;
            }

            if (Visible == false)
                return;

            px = (value - min) / (max - min) * size.x;
            GOtick.transform.localPosition = new Vector3(ScreenPos.x + px, -ScreenPos.y, -ScreenPos.z-5);
            GOtick.GetComponent<UISprite>().depth = (int)ScreenPos.z;

            // Integer bars truncate again here, so a value set directly from outside is snapped on
            // the next visible Update.
            if (integer == true)
                value = (int)value;
        }
        public float GetValueFromClick()
        {
            // The mouse x from input.mx is multiplied by gui.mul and measured from the bar's left
            // edge, then turned into a fraction of the width. With ScreenPos.x 100, scaled x 150,
            // width 200, min 0 and max 10, num is 0.25 and value 2.5. The result is not clamped,
            // so clicks left or right of the bar give values below min or above max.
            px =  (input.mx * gui.mul) - ScreenPos.x;
            float num = px / size.x;
            value = min + ((max - min) * num);

            if (integer == true)
                value = (int)value;

            // Update moves the tick to the new value but returns early while hidden; the value
            // itself still changes.
            Update();
            return value;
        }
    }

    /// <summary>
    /// Shared description of a button style: the prefab to instantiate, its size, and whether a
    /// label prefab named LabelName is made alongside it.
    /// </summary>
    public class GuiButtonModel
    {
        public string PrefabName;
        public Size size;
        public bool text;
        public string LabelName;
        public int Mode;

        public GuiButtonModel(string prefabname, Size sz, bool txt = false, string labelname = "", int mode = 0)
        {
            PrefabName = prefabname;
            size = sz;
            text = txt;
            LabelName = labelname;
            Mode = mode;
        }
    }

    /// <summary>
    /// Button made of a sprite GameObject and, when the model has text, a label GameObject centred
    /// on it; size always comes from the model. Update repositions it from the window, reapplies
    /// colours and text, and tints on hover or press when gui.ButtonOver matches its ID. The Spell*
    /// methods switch it to a fixed-font, two-line style that Update leaves alone.
    /// </summary>
    public class GuiButton
    {
        public GuiWindow win;
        public string ID;

        public string text;
        public string Tag;

        public Vector3 pos;
        public Vector3 ScreenPos;
        public Size size;
        public GuiButtonModel model;

        public GameObject GObutton;
        public GameObject GOlabel;
        public Color color;
        public Color TextColor;

        public UISprite sprite;
        public UILabel label;
        public bool removed;
        public bool Visible = true;
        public bool exvisible = true;
        public bool clickable = true;
        public bool ForceVisible;
        public bool ForceInvisible;
        /// <summary>
        /// When true, init and Update stop resizing the label and deriving its font size from the
        /// button height, so the sizes set by the Spell* methods persist.
        /// </summary>
        public bool spell;

        public GuiButton(GuiWindow Window, GuiButtonModel mdl, Vector3 P, string Text = "", bool Clickable = true)
        {
            model = mdl;
            pos = P;
            text = Text;
            win = Window;
            clickable = Clickable;
            init();
        }

        /// <summary>
        /// Layout constructor: init runs before the cursor advances because size is assigned from
        /// model.size only inside init.
        /// </summary>
        public GuiButton(GuiWindow Window, GuiButtonModel mdl, string Text = "", bool vertical = true, bool Clickable = true)
        {
            model = mdl;
            pos = new Vector3(gui.curx, gui.cury, gui.curz);
            text = Text;
            win = Window;
            clickable = Clickable;
            init();

            if (vertical == true)
            {
                gui.cury += size.y + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += size.x + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }
        }

        public void init()
        {
            ID = GD.GenerateID("BUTTON");
            // Both branches add the button to gui.ButtonsList; a window adds its pos and 12 in z.
            if (win != null)
            {
                ScreenPos = win.pos + pos + new Vector3(0, 0, 12);
                gui.ButtonsList.Add(this);
            }
            else
            {
                ScreenPos = pos;
                gui.ButtonsList.Add(this);
            }

            size = model.size;
            GObutton = gui.MakeGO(model.PrefabName);
            if (GObutton == null)
                Debug.LogError("GObutton is null");

            if (model.text == true)
                GOlabel = gui.MakeGO(model.LabelName);

            if (sprite == null && GObutton != null)
                sprite = GObutton.GetComponent<UISprite>();

            if (label == null && GOlabel != null)
                label = GOlabel.GetComponent<UILabel>();

            GObutton.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GObutton.GetComponent<UIWidget>().SetDimensions(size.x, size.y);
            GObutton.transform.localScale = new Vector3(1, 1, 1);
            GObutton.GetComponent<UISprite>().depth = (int)ScreenPos.z;

            // If color differs from col.Null it is applied to the sprite; otherwise the prefab
            // sprite's colour becomes the base colour that Update reapplies and tints.
            if (color != col.Null)
                GObutton.GetComponent<UISprite>().color = color;
            else
                color = GObutton.GetComponent<UISprite>().color;

            if (model.text == true)
            {
                // The label sits at the button's centre: ScreenPos (100, 50) with size 120 by 40
                // puts it at local (160, -70). A non-spell label is sized 10 narrower and 8
                // shorter than the button, here 110 by 32, with font size 32.
                GOlabel.transform.localPosition = new Vector3(ScreenPos.x + size.x / 2, -ScreenPos.y - size.y / 2, -ScreenPos.z);
                label.depth = (int)ScreenPos.z;
                if (spell == false)
                {
                    label.SetDimensions(size.x - 10, size.y - 8);
                    GOlabel.transform.localScale = new Vector3(1, 1, 1); // Field Size
                }
                label.text = text;
                label.color = TextColor;

                if (spell == false)
                    label.fontSize = size.y - 8;
            }
            // TextColor is set after the label was first coloured, so the label takes yellow on
            // the first Update unless TextColor is changed before then.
            TextColor = col.yellow;
            NGUITools.SetActive(GObutton, Visible);
            NGUITools.SetActive(GOlabel, Visible);
            exvisible = Visible;
        }

        /// <summary>
        /// Shared setup for spell buttons: marks the button as spell, clears ForceInvisible and
        /// allows two label lines. Needs a model with text, since label and GOlabel are used
        /// directly. A null spell shows "Select" on black with light grey text; a spell without
        /// colorspell shows its ShownName in those same colours.
        /// </summary>
        public void SpellButtonBasics(Spell spl, bool clic = true)
        {
            spell = true;
            ForceInvisible = false;
            clickable = clic;

            label.multiLine = true;
            label.maxLineCount = 2;
            GOlabel.GetComponent<UIWidget>().SetDimensions(size.x, size.y);

            if (spl != null)
            {
                text = spl.ShownName;
                color = spl.colorspell != null ? spl.colorspell.BackColor : col.black;
                TextColor = spl.colorspell != null ? spl.colorspell.TextColor : col.lightgrey;
            }
            if (spl == null)
            {
                text = "Select";
                color = col.black;
                TextColor = col.lightgrey;
            }
        }

        /// <summary>
        /// Each size variant runs the shared setup and then only fixes the label's font size and
        /// width; this one uses 13 and 40.
        /// </summary>
        public void SpellButtonVerySmall(Spell spl, bool clic = true)
        {
            SpellButtonBasics(spl, clic);
            label.fontSize = 13;
            label.width = 40;

        }

        public void SpellButtonSmall(Spell spl, bool clic = true)
        {
            SpellButtonBasics(spl, clic);
            label.fontSize = 14;
            label.width = 49;
        }

        public void SpellButton(Spell spl, bool clic=true)
        {
            SpellButtonBasics(spl, clic);
            label.fontSize = 15;
            label.width = 58;
        }

        /// <summary>
        /// Builds a spell-style button without a Spell: it starts from the "Select" defaults and
        /// then overrides text, background and text colour. SetColor changes the sprite at once;
        /// text and TextColor show on the next Update.
        /// </summary>
        public void SpellButtonSim(string text, Color bg, Color txt)
        {
            SpellButtonBasics(null, true);
            label.fontSize = 15;
            label.width = 58;

            this.text = text;
            SetColor(bg);
            TextColor = txt;
        }

        public void SpellButtonBig(Spell spl, bool clic = true)
        {
            SpellButtonBasics(spl, clic);
            label.fontSize = 28;
            label.width = 96;
        }

        /// <summary>
        /// Hides the button through ForceInvisible; a later Spell* call clears the flag and shows
        /// it again.
        /// </summary>
        public void EmptySpell()
        {
            ForceInvisible = true;
        }

        public void SetColor(Color c)
        {

            // Sets both the live sprite colour and the stored base, so Update keeps this colour
            // instead of reverting it.
            sprite.color = c;
            color = c;
        }

        public void Update()
        {
            // The position is recomputed from the window on every call, so buttons follow window
            // moves; a windowless button is shown unless a flag hides it.
            if (win != null)
            {
                ScreenPos = win.pos + pos + new Vector3(0, 0, 12);
                Visible = win.visible;
            }
            else
            {
                ScreenPos = pos;
                Visible = true;
            }

            // Later checks win: ForceVisible overrides the window, ForceInvisible overrides
            // ForceVisible, and removed overrides both.
            if (ForceVisible == true)
                Visible = true;
            if (ForceInvisible == true)
                Visible = false;
            if (removed == true)
                Visible = false;

            if (exvisible != Visible)
            {
                NGUITools.SetActive(GObutton, Visible);
                NGUITools.SetActive(GOlabel, Visible); exvisible = Visible;
            }

            if (Visible == false)
                return;

            GObutton.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);
            GObutton.GetComponent<UIWidget>().SetDimensions(size.x, size.y);
            GObutton.transform.localScale = new Vector3(1, 1, 1);
            sprite.depth = (int)ScreenPos.z;

            if (model.text == true)
            {
                GOlabel.transform.localPosition = new Vector3(ScreenPos.x + size.x / 2, -ScreenPos.y - size.y / 2, -ScreenPos.z);
                label.depth = (int)ScreenPos.z;
                if (spell == false)
                {
                    label.SetDimensions(size.x - 10, size.y - 8);
                    GOlabel.transform.localScale = new Vector3(1, 1, 1); // Field Size
                }
                label.text = text;

                if (spell == false)
                    label.fontSize = size.y - 8;
            }

            // Base colours are written every frame before any hover tint, so the col.lighten
            // shifts below never accumulate.
            if (label != null)
                label.color = TextColor;
            
            if (sprite != null)
                sprite.color = color;

            // Hovering brightens sprite and label; while input.mb1 is set both are darkened
            // instead, and input.mc1 plays the "Button" sound.
            if (gui.ButtonOver == ID && clickable == true)
            {
                if (sprite != null)
                {
                    sprite.color = color + (col.lighten);
                    if (label != null)
                        label.color = TextColor + (col.lighten);
                }

                if (input.mc1 == true)
                    snd.Play("Button", 1);
                if (input.mb1 == true)
                {
                    sprite.color = color - (col.lighten);
                    if (label != null)
                        label.color = TextColor - (col.lighten);
                }
            }
        }

        /// <summary>
        /// Shows "X" when checked and nothing otherwise; the text reaches the label on the next
        /// visible Update, and only for models with text.
        /// </summary>
        public void CheckBox(bool chk)
        {
            if (chk == true)
                text = "X";
            else
                text = string.Empty;
        }

        public void BringToFront()
        {
        }

        public void Remove()
        {
        }
    }

    /// <summary>
    /// Text field built from the "Input" prefab, with collider, label and background sized to the
    /// requested width and height. Both constructors need a non-null window because the label and
    /// background depths read win.pos.z directly. Text is read from the label and written to both
    /// the label and the UIInput value.
    /// </summary>
    public class GuiInput
    {
        public GuiWindow win;

        public Vector3 pos;
        public Vector3 ScreenPos;

        public int sizeX;

        public Color color;

        public GameObject GO;

        public UILabel label;
        public UISprite sprite;
        public UIInput input;
        /// <summary>
        /// Starts false while Visible starts true, so the Update at the end of each constructor
        /// always calls SetActive once.
        /// </summary>
        public bool exvisible;
        public bool Visible = true;
        public bool ForceVisible;
        public bool ForceInvisible;

        public GuiInput(GuiWindow Window, Vector3 P, Color Color, int sz = 250, int fontsz = 23, bool multiline = false, int szy = 26)
        {
            win = Window;
            sizeX = sz;
            pos = P;

            GO = gui.MakeGO("Input");


            if (win != null)
                ScreenPos = win.pos + pos + new Vector3(0, 0, 5);        // Corrected position
            else
                ScreenPos = pos;

            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);

            BoxCollider box = GO.GetComponent<BoxCollider>();
            box.size = new Vector3(sz, szy);
            // The collider is centred half a width right of and half a height below the field's
            // origin; integer division gives (125, -13) for 250 by 26.
            box.center = new Vector3(sz / 2, -(szy / 2), -0.5f);

            input = GO.transform.GetComponent<UIInput>();
            input.selectAllTextOnFocus = false;
            label = GO.transform.Find("Label").GetComponent<UILabel>();
            label.fontSize = fontsz;
            // Label depth is window z plus pos z; the background below gets the same plus 2.
            label.depth = (int)win.pos.z + (int)pos.z;
            label.SetDimensions(sz, szy);
            // Allowed lines are the whole number of font heights that fit in szy: 26 / 23 gives 1,
            // and a field 80 high with font 23 gives 3.
            label.maxLineCount = szy / fontsz;

            sprite = GO.transform.Find("Background").GetComponent<UISprite>();
            sprite.depth = (int)win.pos.z + (int)pos.z + 2;
            sprite.SetDimensions(sz, szy);

            gui.InputsList.Add(this);

            if (multiline == true)
            {
                // Return inserts a new line only for multiline fields; otherwise the UIInput's
                // existing return behaviour is kept.
                input.onReturnKey = UIInput.OnReturnKey.NewLine;
            }

            Update();
        }

        public GuiInput(GuiWindow Window, Color Color, int sz = 250, int fontsz = 23, bool vertical = true, bool multiline = false, int szy = 26)
        {
            win = Window;
            sizeX = sz;

            pos = new Vector3(gui.curx, gui.cury, gui.curz);

            GO = gui.MakeGO("Input");

            if (win != null)
                ScreenPos = win.pos + pos + new Vector3(0, 0, 5);        // Corrected position
            else
                ScreenPos = pos;

            GO.transform.localPosition = new Vector3(ScreenPos.x, -ScreenPos.y, -ScreenPos.z);

            BoxCollider box = GO.GetComponent<BoxCollider>();
            box.size = new Vector3(sz, szy);
            box.center = new Vector3(sz/2 , -(szy / 2), -0.5f);

            input = GO.transform.GetComponent<UIInput>();
            label = GO.transform.Find("Label").GetComponent<UILabel>();
            label.fontSize = fontsz;
            label.depth = (int)win.pos.z + (int)pos.z;

            label.SetDimensions(sz, szy);
            label.maxLineCount = szy / fontsz;

            sprite = GO.transform.Find("Background").GetComponent<UISprite>();
            sprite.depth = (int)win.pos.z + (int)pos.z + 2;
            sprite.SetDimensions(sz, szy);

            gui.InputsList.Add(this);

            if (multiline == true)
            {
                input.onReturnKey = UIInput.OnReturnKey.NewLine;
            }

            

            input.selectAllTextOnFocus = false;

            if (vertical == true)
            {
                // The advance uses szy and sizeX, not a Size, and runs after the field is fully
                // built.
                gui.cury += szy + gui.spcy;
                if (gui.startx > 0)
                    gui.curx = gui.startx;
            }
            else
            {
                gui.curx += sizeX + gui.spcx;
                if (gui.starty > 0)
                    gui.cury = gui.starty;
            }
            Update();
        }

        /// <summary>
        /// Visibility is the only state kept here; the field's position is fixed when it is
        /// constructed.
        /// </summary>
        public void Update()
        {
            if (win != null)
                Visible = win.visible;

            if (ForceVisible == true)
                Visible = true;
            if (ForceInvisible == true)
                Visible = false;

            if (exvisible != Visible)
                NGUITools.SetActive(GO, Visible); exvisible = Visible;

        }

        public string GetText()
        {
            // Reads the label rather than input.value, returning an empty string when its text is
            // null.
            if (label.text != null)
                return label.text;
            return string.Empty;
        }
        public int GetInt()
        {
            // Parsing is left to mt.GetInt and mt.GetNum; a null label text gives 0.
            if (label.text != null)
                return mt.GetInt(label.text);
            return 0;
        }
        public float GetNum()
        {
            if (label.text != null)
                return mt.GetNum(label.text);
            return 0;
        }

        /// <summary>
        /// Writes both the label and the input value so the two stay in step; null becomes an empty
        /// string.
        /// </summary>
        public void SetText(string txt)
        {
            if (txt != null)
            {
                label.text = txt;
                input.value = txt;
            }
            else
            {
                label.text = string.Empty;
                input.value = string.Empty;
            }
        }
        /// <summary>
        /// The number goes through mt.GetString separately for the label and for the input value.
        /// </summary>
        public void SetInt(int i)
        {
            label.text = mt.GetString(i);
            input.value = mt.GetString(i);
        }
        public void SetNum(float i)
        {
            label.text = mt.GetString(i);
            input.value = mt.GetString(i);
        }
    }
}
