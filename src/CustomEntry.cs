/*
 * Subclasses the Xamarin.Forms single-line Entry with no added state or behavior.
 */
using Xamarin.Forms;

namespace LorraRo
{
  public class CustomEntry : Entry
  {
    public CustomEntry()
    {

    }
  }
}
