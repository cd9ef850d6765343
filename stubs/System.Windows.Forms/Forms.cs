// Stand-in for the two Windows Forms members Program.cs calls (MessageBox.Show, Application.Exit):
// Windows Forms can't load in a .NET process on Linux. The message is shown in a real dialog by
// SDL_ShowSimpleMessageBox from the SDL2 library MonoGame loads.
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    public static class MessageBox
    {
        [DllImport("libSDL2-2.0.so.0", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SDL_ShowSimpleMessageBox(uint flags, byte[] title, byte[] message, IntPtr window);

        private const uint SDL_MESSAGEBOX_ERROR = 0x10;

        public static void Show(string text, string caption)
        {
            Console.Error.WriteLine(caption + ": " + text);
            SDL_ShowSimpleMessageBox(SDL_MESSAGEBOX_ERROR, Text.Encoding.UTF8.GetBytes(caption + "\0"), Text.Encoding.UTF8.GetBytes(text + "\0"), IntPtr.Zero);
        }
    }

    public static class Application
    {
        // Nothing to end: there is no Windows Forms message loop; Main returns after this call.
        public static void Exit()
        {
        }
    }
}
