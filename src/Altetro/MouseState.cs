/*
 * Defines four named mouse states; Enter is zero, the enum's default value.
 */
using System.Windows.Forms;

namespace Altetro {
    public enum MouseState {
        Enter,
        Leave,
        Down,
        Up
    }
}
