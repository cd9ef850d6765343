/*
 * Names the ordered stages of a staged UI reveal: platform, scroll, list texts, then clock,
 * reaching Visible, followed by the same stages undone in reverse.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        enum UIState {
            Hidden,
            PlatformAppears,
            ScrollOpens,
            ListTextsAppear,
            ClockAppears,
            ClockOpens,
            Visible,
            ClockCloses,
            ClockDisappears,
            ListTextsDisappear,
            ScrollCloses,
            PlatformDisappears
        }
    }
}
