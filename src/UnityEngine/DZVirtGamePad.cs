/*
 * Finds the touch pad and joystick among its children and turns button presses into delegate
 * calls. UI buttons call the On methods directly, and Update maps the Fire1 to Fire3 buttons onto
 * the same calls. On Windows and macOS the left mouse button also raises the A events, and any
 * scroll wheel movement raises X. In VR mode every child image is made fully transparent, so the
 * controls are not drawn.
 */
using UnityEngine;

namespace UnityEngine
{
    public class DZVirtGamePad : MonoBehaviour
    {
        public delegate void BtnEvent();
        /// <summary>
        /// Set in Awake, so the last gamepad to wake is the one kept.
        /// </summary>
        public static DZVirtGamePad inst;
        private UITouchPad touchpad;
        private UIJoistick joystick;

        public BtnEvent aBtnDown;
        public BtnEvent aBtnUp;
        public BtnEvent bBtnClick;
        public BtnEvent xBtnClick;

        void Awake()
        {
            inst = this;
            touchpad = GetComponentInChildren<UITouchPad>();
            joystick = GetComponentInChildren<UIJoistick>();
            if (ServerSetting.vr_mode)
            {
                foreach (var v in GetComponentsInChildren<UnityEngine.UI.Image>())
                {
                    v.color = new Color(0, 0, 0,0);
                }
            }
        }

        public static bool IsWinPlatform()
        {
            // True for Windows and macOS editors and players, their web players and the dashboard
            // player; any other platform returns false.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer ||
                        Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return true;
            }
            return false;
        }

        public UIJoistick GetJStick()
        {
            return joystick;
        }

        public UITouchPad GetTPad()
        {
            return touchpad;
        }

        /// <summary>
        /// Each On method calls its delegate only when something is subscribed, so unbound buttons
        /// do nothing.
        /// </summary>
        public void OnABtnDown()
        {
            if (aBtnDown != null)
            {
                aBtnDown();
            }
        }
        public void OnABtnUp()
        {
            if (aBtnUp != null)
            {
                aBtnUp();
            }
        }
        public void OnBBtnClick()
        {
            if (bBtnClick != null)
            {
                bBtnClick();
            }
        }

        public void OnXBtnClick()
        {
            if (xBtnClick != null)
            {
                xBtnClick();
            }
        }

        void Update()
        {
            // Fire1 and the left mouse button can both fire; a press seen as Fire1 is not raised
            // again for the mouse.
            if (Input.GetButtonDown("Fire1"))
            {
                OnABtnDown();
            }
            if (Input.GetButtonUp("Fire1"))
            {
                OnABtnUp();
            }
            if (Input.GetButtonDown("Fire2"))
            {
                OnBBtnClick();
            }
            if (Input.GetButtonDown("Fire3"))
            {
                OnXBtnClick();
            }

            if (IsWinPlatform())
            {
                if (Input.GetMouseButtonDown(0) && !Input.GetButtonDown("Fire1"))
                {
                    OnABtnDown();
                }
                if (Input.GetMouseButtonUp(0) && !Input.GetButtonUp("Fire1"))
                {
                    OnABtnUp();
                }
                // Any nonzero wheel movement, up or down, fires X once for each frame in which it
                // scrolls.
                if (Mathf.Abs(Input.mouseScrollDelta.y) > 0)
                {
                    OnXBtnClick();
                }
            }
        }
    }
}
