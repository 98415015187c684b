/*
 * Base for WPF user controls that keep a visible flag, calling UserKeyboard.DisabledAll when shown
 * and UserKeyboard.EnableAll when hidden.
 */
using System.Windows.Controls;

namespace ixroto

{
    #region 全局面板

    public abstract class GlobalPanel : UserControl
    {
        public bool visible = false;

        public virtual void Show()
        {
            UserKeyboard.DisabledAll();//按键冲洗
            visible = true;
        }

        public virtual void Hide()
        {
            UserKeyboard.EnableAll();
            visible = false;
        }

        /// <summary>
        /// Chooses only by the flag, so an override of Show or Hide that skips the base call leaves
        /// visible unchanged, and Toggle repeats that same call.
        /// </summary>
        public virtual void Toggle()
        {
            if (visible)
                Hide();
            else
                Show();
        }
    }
    #endregion

}
