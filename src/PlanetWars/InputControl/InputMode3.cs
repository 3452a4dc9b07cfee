/*
 * Keyboard and mouse input scheme: W/S and A/D drive movement, the left and right mouse buttons
 * fire, Q and E change weapons, and the cursor's screen position drives rotation. Every axis is
 * sent on every Update, including zero when nothing is held.
 */
using UnityEngine;

namespace PlanetWars.InputControl
{
    public class InputMode3 : InputModeBase 
    {
	
	    public void Update () {
		    // When both keys of a pair are held, W and A win.
		    if(Input.GetKey(KeyCode.W))
            {
                OnPositionChangeY(1f);
            }
            else if(Input.GetKey(KeyCode.S))
            {
                OnPositionChangeY(-1f);
            }
            else
            {
                OnPositionChangeY(0f);
            }

            if(Input.GetKey(KeyCode.A))
            {
                OnPositionChangeX(-1f);
            }
            else if(Input.GetKey(KeyCode.D))
            {
                OnPositionChangeX(1f);
            }
            else
            {
                OnPositionChangeX(0f);
            }

            // Firing starts on the frame of the press and stops on the frame of the release.
            if(Input.GetMouseButtonDown((int)MouseButtons.left))
            {
                OnFireMain();
            }
            else if(Input.GetMouseButtonUp((int)MouseButtons.left))
            {
                OnStopFireMain();
            }

            if(Input.GetMouseButtonDown((int)MouseButtons.right))
            {
                OnFireSecondary();
            }
            else if(Input.GetMouseButtonUp((int)MouseButtons.right))
            {
                OnStopFireSecondary();
            }

            // One change per press of Q or E.
            if(Input.GetKeyDown (KeyCode.Q))
            {
                OnMainWeaponChange();
            }
            if(Input.GetKeyDown (KeyCode.E))
            {
                OnSecondaryWeaponChange();
            }

            UpdateMouse();
	    }

        private void UpdateMouse()
        {
            Vector2 posOnScreen = Vector2.zero;
            // Maps the cursor to -1..1 across the screen: three quarters of the width gives
            // 0.75*2-1 = 0.5. Positions outside the window clamp to the edges.
            posOnScreen.x = (((Mathf.Clamp01(Input.mousePosition.x / Screen.width) * 2) - 1));
            posOnScreen.y = (((Mathf.Clamp01(Input.mousePosition.y / Screen.height) * 2) - 1));
            
            if(
                Mathf.Abs(posOnScreen.x) < 0.1f && 
                Mathf.Abs(posOnScreen.x) > 0.005f
                )
            {
                posOnScreen.x = Mathf.Clamp(posOnScreen.x * 10, -0.1f, 0.1f);
            }
            
            // Rotation follows the cursor's absolute position, not its motion, so the centre of
            // the screen means no turning.
            OnRotateChangeX(posOnScreen.x);
            OnRotateChangeY(posOnScreen.y);
        }
    }
}
