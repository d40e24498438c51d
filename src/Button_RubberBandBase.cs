/*
 * Base for buttons placed in a rubber-band scroller. A press stops the scroller. When a drag
 * starts, the button drops its pressed look, and later finger movement is forwarded to the
 * scroller as a delta. Enabling redraws through UpdateUI and registers for touches on
 * usesTouchLayerName; disabling unregisters.
 */
using UnityEngine;

public class Button_RubberBandBase : Button
{
    
    public Vector2 lastFingerPos;

    public Rubberband_Scroller scroller;

    public int customButtonSize = -1;

    /// <summary>
    /// With no scroller assigned, the grandparent's Rubberband_Scroller is used. The press and drag
    /// handlers dereference scroller, so it must be assigned or found here.
    /// </summary>
    public override void Start()
    {
        if(scroller == null
            && transform.parent != null
            && transform.parent.parent != null)
        {
            scroller = transform.parent.parent.GetComponent<Rubberband_Scroller>();
        }
    }

    public override bool TouchPress()
    {
        scroller.StopMovement();
        base.TouchPress();
        return true;
    }

    public override void UpdateUI(){}

    public override void OnEnable()
    {
        UpdateUI();
        TouchRegister( usesTouchLayerName );
    }

    public override void OnDisable()
    {
        TouchUnregister();
    }

    public override void TouchDragStart()
    {
        lastFingerPos = GetTouchPos();

        if(Zone.instance != null)
        {
            Zone.instance.SelectTouchable( null );
        }
        pressed = false;
        UpdateDisplay();
    }
    public override void TouchDrag()
    {
        Vector2 curPos;
        curPos = GetTouchPos();

        // Horizontal drags send current minus last x. Vertical drags send last minus current y,
        // e.g. a finger moving from y 100 to 90 sends 10.
        if(!scroller.isVertical)
        {
            scroller.Drag( curPos.x - lastFingerPos.x );
        }
        else
        {
            scroller.Drag( lastFingerPos.y - GetTouchPos().y );
        }

        // Storing the position makes each Drag call a per-frame delta, not a total since drag
        // start.
        lastFingerPos = curPos;
    }
    public override void TouchDragRelease( Vector2 inPos )
    {
        scroller.DragRelease();
    }
}
