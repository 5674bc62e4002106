/*
 * Subclasses the Xamarin.Forms multi-line Editor without adding members, so it behaves exactly
 * like Editor.
 */
using Xamarin.Forms;

namespace LorraRo
{
    public class CustomEditor : Editor
    {
        public CustomEditor()
        {
        }
    }
}
