/*
 * Holds ESC/POS control bytes and builds the byte sequences for printer commands. A prefix byte
 * (ESC, GS, FS or DLE) is followed by a command byte and, where the command takes them, the
 * caller's argument bytes, in the order the arguments are passed. Commands without arguments are
 * stored as ready-made arrays. Commands with arguments are lambdas that return a new array on
 * every call.
 */
using System;

namespace TalteZa.Printing.EscPos
{
    internal class Command
    {
        public Command() { }

        public static Byte ESC = 0x1B;
        public static Byte FF = 0x0C;
        public static Byte FS = 0x1C;
        public static Byte GS = 0x1D;
        public static Byte DC1 = 0x11;
        public static Byte DC4 = 0x14;
        public static Byte DLE = 0x10;
        public static Byte NL = 0x0A;
        public static Byte SP = 0x20;
        public static Byte US = 0x1F;

        /// <summary>
        /// Yields three bytes. The argument n is appended unchecked, so any byte value reaches the
        /// printer exactly as given.
        /// </summary>
        public static Func<Byte, Byte[]> DLE_EOT = (n) => new Byte[] { DLE, 0x04, n};

        /// <summary>
        /// ESC @ (printer initialization) is one shared array instance. Every caller gets the same
        /// object, so writing into it would change what all later sends emit.
        /// </summary>
        public static Byte[] ESC_init = new byte[] { ESC, 0x40 };
        public static Func<Byte, Byte[]> ESC_exclamation = (n) => new Byte[] { ESC, 0x21, n };
        public static Func<Byte, Byte[]> ESC_minus = (n) => new Byte[] { ESC, 0x2D, n };
        public static Func<Byte, Byte[]> ESC_rev = (n) => new Byte[] { ESC, 0x7B, n };
        public static Func<Byte, Byte[]> ESC_a = (n) => new Byte[] { ESC, 0x61, n };
        public static Func<Byte, Byte[]> ESC_d = (n) => new Byte[] { ESC, 0x64, n };
        public static Func<Byte, Byte[]> ESC_E = (n) => new Byte[] { ESC, 0x45, n };
        public static Func<Byte, Byte[]> ESC_G = (n) => new Byte[] { ESC, 0x47, n };
        public static Func<Byte, Byte[]> ESC_J = (n) => new Byte[] { ESC, 0x4A, n };
        public static Func<Byte, Byte[]> ESC_M = (n) => new Byte[] { ESC, 0x4D, n };
        public static Func<Byte, Byte[]> ESC_t = (n) => new Byte[] { ESC, 0x74, n };
        /// <summary>
        /// The three arguments are appended in the order m, n, k after the two command bytes,
        /// giving a five-byte array.
        /// </summary>
        public static Func<Byte,Byte, Byte, Byte[]> ESC_Z = (m, n, k) => new Byte[] { ESC, 0x5A, m, n, k };

        public static Byte[] FS_and = new byte[] { FS, 0x40 };

        public static Func<Byte, Byte[]> GS_exclamation = (n) => new Byte[] { GS, 0x21, n };
        public static Func<Byte, Byte[]> GS_B = (n) => new Byte[] { GS, 0x42, n };
        public static Func<Byte, Byte[]> GS_f = (n) => new Byte[] { GS, 0x66, n };
        public static Func<Byte, Byte[]> GS_h = (n) => new Byte[] { GS, 0x68, n };
        public static Func<Byte, Byte[]> GS_H = (n) => new Byte[] { GS, 0x48, n };
        public static Func<Byte,Byte, Byte[]> GS_K = (m,n) => new Byte[] { GS, 0x6B, m ,n};
        /// <summary>
        /// Emits only the four header bytes GS 'v' '0' m. Any width, height and image data that
        /// follow must be appended by the caller.
        /// </summary>
        public static Func<Byte, Byte[]> GS_v0 = (m) => new Byte[] { GS, 0x76, 0x30, m };
        public static Func<Byte, Byte[]> GS_w = (n) => new Byte[] { GS, 0x77, n };
        public static Func<Byte, Byte[]> GS_x = (n) => new Byte[] { GS, 0x78, n };
        public static Func<Byte, Byte[]> GS_v = (n) => new Byte[] { GS, 0x56, n };

        /// <summary>
        /// A one-element array holding the newline byte. Like ESC_init and FS_and, it is a single
        /// shared instance.
        /// </summary>
        public static Byte[] LF = {NL};

    }
}
