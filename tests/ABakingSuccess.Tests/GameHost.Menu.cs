using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess.Tests
{
    public sealed partial class GameHost
    {
        /// <summary>
        /// An SDL keycode: keys without a character carry the 0x40000000 scancode bit.
        /// </summary>
        public const int LeftAlt = 0x400000E2;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_PushEvent(byte[] sdlEvent);

        /// <summary>Queues an SDL key event (SDL_KEYDOWN/SDL_KEYUP with the key's SDL keycode), as the keyboard would.</summary>
        public static void PushKey(int keycode, bool down)
        {
            // 56 bytes is the size of SDL_Event. The keyboard event's state byte is at offset 12
            // and keysym.sym at offset 20.
            byte[] e = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(e, 0);
            e[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(keycode).CopyTo(e, 20);
            SDL_PushEvent(e);
        }

        /// <summary>Types lower-case letters; '\n' is Enter. Each key is held until the game has seen it down, then up.</summary>
        public IEnumerable<Func<bool>> TypeText(string text)
        {
            foreach (char c in text)
            {
                // SDL keycodes for letters are their lower-case character codes, and Enter is 13.
                // Other characters map to wrong keys.
                int keycode = c == '\n' ? 13 : c;
                Keys key = c == '\n' ? Keys.Enter : Keys.A + (c - 'a');
                PushKey(keycode, true);
                // Waits for MonoGame to take the key from the SDL queue before the frames the
                // scene needs to read it.
                yield return () => Keyboard.GetState().IsKeyDown(key);
                yield return Frames(2);
                PushKey(keycode, false);
                yield return () => Keyboard.GetState().IsKeyUp(key);
                yield return Frames(2);
            }
        }

        /// <summary>Puts the mouse pointer at a point of the game window.</summary>
        public static void MouseTo(int x, int y)
        {
            Mouse.SetPosition(x, y);
        }
    }
}
