/*
 * Tracks key state with remapping. Static KeyDown and KeyUp record pressed keys in shared arrays
 * indexed by key code. Each instance holds its own mapping table, which isKeyDown applies before
 * checking the disabled and pressed flags. Codes must lie from 0 to 299.
 */
using System.Windows.Input;

namespace ixroto
{
    /// <summary>
    /// 用户自定义键盘
    /// </summary>
    public class UserKeyboard
    {
        public int[] keys = new int[300];

        public UserKeyboard()
        {

        }
        public static bool[] keysDown = new bool[300];
        public static bool[] isDisabled = new bool[300];

        public static void DisabledAll()
        {
            for (int j = 0; j < isDisabled.Length; j++)
            {
                isDisabled[j] = true;

            }
        }
        public static void EnableAll()
        {
            for (int j = 0; j < isDisabled.Length; j++)
            {
                isDisabled[j] = false;
            }
        }

        /// <summary>
        /// An entry of 0 means unmapped and returns the code itself, e.g. with keys[5]==0 this[5]
        /// is 5, and with keys[5]==12 it is 12.
        /// </summary>
        public int this[int i]
        {
            get
            {
                if (keys[i] == 0) return i;
                return keys[i];
            }
            set
            {
                keys[i] = value;
            }
        }

        public bool isKeyDown(int keyCode)
        {
            // Both checks use the mapped code, so what counts is whether the target key is
            // disabled or pressed.
            return (isDisabled[this[keyCode]])?false: keysDown[this[keyCode]];
        }
        public static void KeyUp(int keyCode)
        {
            keysDown[(keyCode)] = false;
        }
        public static void KeyDown(int keyCode)
        {
            keysDown[(keyCode)] = true;
        }

        public bool isKeyDown(System.Windows.Input.Key key)
        {
            return isKeyDown((int)key);
        }
    }

   
}
