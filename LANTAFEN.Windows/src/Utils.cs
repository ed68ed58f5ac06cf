/*
 * Static helpers shared across the UI. Sound hooks are Actions that the host assigns; each does
 * nothing while its Action is null. Two global flags control touch and splash blocking.
 * LockControls sets the Locked flag down a control tree. IsClickEventHandled combines these flags
 * with the screen locker to decide whether a click is consumed before it reaches its handler.
 */
using System;

using System.Security.Cryptography;
using System.Windows.Forms;

using SelreFen.OS;

using System.Resources;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Windows
{
    /// <summary>
    /// 系统工具类
    /// </summary>
    public sealed class Utils
    {
        public static string StartupPath
        {
            get { return Utility.StartupPath; }
        }

        /// <summary>
        /// Assigned by the host; TouchingSound does nothing while it is null.
        /// </summary>
        public static Action TouchingAction = null;
        /// <summary>
        /// 触控音效
        /// </summary>
        public static void TouchingSound()
        {
            if (TouchingAction != null)
                TouchingAction();
        }


        /// <summary>
        /// Assigned by the host; PromptSound does nothing while it is null.
        /// </summary>
        public static Action PromptAction = null;
        /// <summary>
        /// 提示音效
        /// </summary>
        internal static void PromptSound()
        {
            if (PromptAction != null)
                PromptAction();
        }

        private static bool touchEnabled = true;

        /// <summary>
        /// 是否系统触控启用
        /// </summary>
        public static bool TouchEnabled
        {
            get { return Utils.touchEnabled; }
            set { Utils.touchEnabled = value; }
        }

        private static bool splashParentUnEnable = false;

        /// <summary>
        /// 是系统启动或其他提示界面挂起的窗口阻止单击
        /// </summary>
        public static bool SplashParentUnEnable
        {
            get { return Utils.splashParentUnEnable; }
            set { Utils.splashParentUnEnable = value; }
        }

        /// <summary>
        /// Recurses into every control that has children. A container is itself locked only if it
        /// is a ucPanel or ucUserControl, and a leaf only if it is a ucBaseControl. The control
        /// passed in is not changed.
        /// </summary>
        public static void LockControls(Control form, bool locked)
        {
            foreach (Control ctrl in form.Controls)
            {
                if (ctrl.Controls.Count > 0)
                {
                    if (ctrl is ucPanel)
                        ((ucPanel)ctrl).Locked = locked;

                    if (ctrl is ucUserControl)
                        ((ucUserControl)ctrl).Locked = locked;

                    LockControls(ctrl, locked);
                }
                else
                {
                    if (ctrl is ucBaseControl)
                        ((ucBaseControl)ctrl).Locked = locked;
                }
                    
            }
        }

        /// <summary>
        /// Returns true when the click is consumed here. The splash flag is checked first. If touch
        /// is disabled, it is switched back on and this one click is consumed. If the screen is
        /// locked, the click is consumed only when locked is true and a prompt handler exists,
        /// which is invoked. Otherwise the method returns false.
        /// </summary>
        public static bool IsClickEventHandled(bool locked)
        {
            if (SplashParentUnEnable)
                return true;

            if (Utils.TouchEnabled)
            {
                if (ScreenLocker.Entity.Locked)
                {
                    if (locked && ScreenLocker.Entity.OnScreentLockPrompt != null)
                    {
                        ScreenLocker.Entity.OnScreentLockPrompt();
                        return true;
                    }
                }
            }
            else
            {
                Utils.TouchEnabled=true;
                return true;
            }

            return false;
        }
    }
}
