/*
 * Draws one clickable menu icon as a small state machine that advances on each Draw call made from
 * an OnGUI handler. An enabled icon shows its normal texture. A click switches it to the selected
 * texture, and after CLICK_DELAY seconds of repaint time it goes back to idle and calls fnCb. A
 * disabled icon shows its disabled texture. A click on it plays the error sound and shows the lock
 * texture for the same delay, then calls fnCbDisabled, while callers change availability through
 * Enabled.
 */
using UnityEngine;

public class LevelIcon
{

    private const int BACK_BUTTON_WIDTH = 32;
    private const int BACK_BUTTON_HEIGHT = 32;
    /// <summary>
    /// Seconds that the pressed or lock feedback stays up before the callback runs; at 60 frames
    /// per second that is about 18 repaints.
    /// </summary>
    private const float CLICK_DELAY = 0.3f;

    /// <summary>
    /// A click on a disabled icon plays the error sound and enters CLICKED_DIS, which draws the lock
    /// and then calls fnCbDisabled.
    /// </summary>
    enum eSTATUS { IDLE, CLICKED, DISABLED, CLICKED_DIS };

    private Texture texNormal;
    private Texture texSelected;
    private Texture texDisabled;
    private Rect rct;

    private eSTATUS status;
    private float accumTime;
    private OnMenuItemClick fnCb;
    private OnMenuItemClick fnCbDisabled;

    private Rect lockRct;
    private Texture texLock;
    private Rect rctButton;

    private GUIStyle butStyle;
    private GUISkin gs;

    public LevelIcon(Rect rct, Texture normal, Texture sel, Texture dis, GUISkin gs, Rect lockRct, Texture locker, Rect rctButton, OnMenuItemClick fn, OnMenuItemClick fnDis, bool enabled)
    {
        this.rct = rct;
        this.texNormal = normal;
        this.texSelected = sel;
        this.texDisabled = dis;
        this.gs = gs;
        
        this.lockRct = lockRct;
        this.texLock = locker;
        this.rctButton = rctButton;

        if (enabled)
            this.status = eSTATUS.IDLE;
        else
            this.status = eSTATUS.DISABLED;

        this.fnCb = fn;
        this.fnCbDisabled = fnDis;
    }

    /// <summary>
    /// CLICKED still counts as enabled and CLICKED_DIS as disabled. Setting a value while a click
    /// is pending replaces that state with IDLE or DISABLED, so the pending callback is never
    /// called.
    /// </summary>
    public bool Enabled
    {
        get { return this.status == eSTATUS.IDLE || this.status == eSTATUS.CLICKED; }
        set
        {
            if (value)
                status = eSTATUS.IDLE;
            else
                status = eSTATUS.DISABLED;
        }
    }


    /// <summary>
    /// Must be called for every GUI event so button clicks are seen. A canClick of false only
    /// blocks new clicks, so a click already in progress still finishes and fires its callback.
    /// </summary>
    public void Draw(bool canClick)
    {
        if (this.butStyle == null)
        {
            butStyle = this.gs.GetStyle("InvisibleButton");
        }

        switch (this.status)
        {
            case eSTATUS.DISABLED:

                // A null disabled texture leaves the icon area blank, but the button over it stays
                // clickable.
                if (this.texDisabled != null)
                    GUI.DrawTexture(rct, this.texDisabled);

                if (canClick)
                {
                    if (GUI.Button(rctButton, string.Empty, butStyle))
                    {
                        // Both click states share accumTime, so it is zeroed at every click.
                        this.status = eSTATUS.CLICKED_DIS;
                        this.accumTime = 0f;
                        SoundManager.PlaySound((int)sndType.SND_MENU_ERROR);
                    }
                }

                break;

            case eSTATUS.IDLE:

                GUI.DrawTexture(rct, this.texNormal);

                if (canClick)
                {
                    if (GUI.Button(rctButton, string.Empty, butStyle))
                    {
                        this.status = eSTATUS.CLICKED;
                        this.accumTime = 0f;
                        SoundManager.PlaySound((int)sndType.SND_MENU_CLICK);
                    }
                }

                break;

            case eSTATUS.CLICKED:

                if (this.texSelected != null)
                    GUI.DrawTexture(rct, this.texSelected);

                // OnGUI runs for several events per frame, so the frame's time is added in the
                // Repaint pass only.
                if (Event.current.type == EventType.Repaint)
                    this.accumTime += Time.deltaTime;

                // Status goes back to IDLE before fnCb runs, so a callback that sets Enabled has
                // the last word.
                if (this.accumTime >= CLICK_DELAY)
                {
                    this.status = eSTATUS.IDLE;
                    if (this.fnCb != null)
                        this.fnCb();
                }

                break;

            case eSTATUS.CLICKED_DIS:

                if (this.texDisabled != null)
                    GUI.DrawTexture(rct, this.texDisabled);

                GUI.DrawTexture(this.lockRct, this.texLock);

                if (Event.current.type == EventType.Repaint)
                    this.accumTime += Time.deltaTime;

                if (this.accumTime >= CLICK_DELAY)
                {
                    this.status = eSTATUS.DISABLED;
                    if (this.fnCbDisabled != null)
                        this.fnCbDisabled();
                }

                break;
        }
    }
}
