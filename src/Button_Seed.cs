/*
 * Registers for touches on the WorldUI layer and sets the object's layer, guarded to happen only
 * once. On release, it plays a sound and opens the ModeBar_Seed popup.
 */
using UnityEngine;

public class Button_Seed : Touchable
{
    public Button_Seed() {}

    private bool inited = false;

    public void Start()
    {
        if(inited == false)
        {
            TouchRegister( "WorldUI" );
            this.gameObject.layer = 14;

            inited = true;
        }
        
    }

    public override bool TouchRelease()
    {
        AudioManager.PlaySound( "bv_select" );
        HUDManager.instance.ShowPopup( "ModeBar_Seed" );
        return true;
    }
}
