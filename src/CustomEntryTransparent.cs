/*
 * Another Entry subclass whose code matches CustomEntry and adds no behavior.
 */
using Xamarin.Forms;

namespace LorraRo
{
  public class CustomEntryTransparent : Entry
  {
    public CustomEntryTransparent()
    {

    }
  }
}
