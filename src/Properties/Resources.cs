/*
 * Hands out fixed message texts and images through static read-only properties; each read builds
 * its value afresh, with nothing cached.
 */
using System.Drawing;

namespace SelveDor.Properties
{
    /// <summary>
    /// The program's texts and images. The images are blank placeholders of the size their
    /// controls show; each call hands out a new Bitmap, since callers change them.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Used as message box captions, as in the Filters window's bad-pattern error.
        /// </summary>
        internal static string ErrorBoxTitle { get { return "GalteMex Monitor 2 Error"; } }
        internal static string WarningBoxTitle { get { return "GalteMex Monitor 2 Warning"; } }
        internal static string BadHexString { get { return "The message is not a valid hex string. Enter bytes as two hex digits separated by spaces, for example 50 01 23."; } }
        /// <summary>
        /// Starts with a newline so that, when Filters appends it to BadHexString, the wild-card
        /// help sits on its own line.
        /// </summary>
        internal static string WildCards { get { return "\nWild cards: X stands for any hex digit, a byte of 8 binary digits may use x for any bit, and a trailing $ means the message ends there."; } }
        internal static string ResetWorkspace { get { return "The following changes reset the workspace:"; } }
        /// <summary>
        /// Also starts with a newline, so it sits on its own line after any text it follows.
        /// </summary>
        internal static string InformationLoss { get { return "\nThe messages currently held will be lost. Continue?"; } }
        internal static string RestoreDefaultSettings { get { return "All settings will be restored to their default values."; } }

        /// <summary>
        /// Each image read returns a new Bitmap that the caller owns and should dispose. Most are
        /// 32 by 32; paused, ready and the two status images are 16 by 16; the splash is 374 by
        /// 117.
        /// </summary>
        internal static Bitmap periodic { get { return Blank(32, 32); } }
        internal static Bitmap emulation { get { return Blank(32, 32); } }
        internal static Bitmap filters { get { return Blank(32, 32); } }
        internal static Bitmap send_message { get { return Blank(32, 32); } }
        internal static Bitmap triggered_logging { get { return Blank(32, 32); } }
        internal static Bitmap definition_file { get { return Blank(32, 32); } }
        internal static Bitmap group_file { get { return Blank(32, 32); } }
        internal static Bitmap find_message { get { return Blank(32, 32); } }
        internal static Bitmap script_file { get { return Blank(32, 32); } }
        internal static Bitmap display_raw { get { return Blank(32, 32); } }
        internal static Bitmap display_decoded { get { return Blank(32, 32); } }
        internal static Bitmap display_scale { get { return Blank(32, 32); } }
        internal static Bitmap display_short { get { return Blank(32, 32); } }
        internal static Bitmap display_ascii { get { return Blank(32, 32); } }
        internal static Bitmap paused { get { return Blank(16, 16); } }
        internal static Bitmap ready { get { return Blank(16, 16); } }
        internal static Bitmap save_buffer { get { return Blank(32, 32); } }
        internal static Bitmap clear { get { return Blank(32, 32); } }
        internal static Bitmap message_file { get { return Blank(32, 32); } }
        internal static Bitmap options { get { return Blank(32, 32); } }
        internal static Bitmap SBE2 { get { return Blank(32, 32); } }
        internal static Bitmap Saint_2_Logo_Splash { get { return Blank(374, 117); } }
        internal static Bitmap status_good { get { return Blank(16, 16); } }
        internal static Bitmap status_bad { get { return Blank(16, 16); } }

        /// <summary>
        /// new Bitmap(width, height) uses the 32-bit ARGB pixel format and throws ArgumentException
        /// for a width or height of zero or less.
        /// </summary>
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }
    }
}
