using System.Drawing;

namespace SylaVex
{
    /// <summary>
    /// The images that the core library's objects show in the console's lists. The art is not part of
    /// the sources: each is a blank placeholder of its size.
    /// </summary>
    public static class SCSResources
    {
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        public static Bitmap Compatible_P1_Active__13x15_ { get { return Blank(13, 15); } }
        public static Bitmap Compatible_P1_Inactive__13x15_ { get { return Blank(13, 15); } }
        public static Bitmap Compatible_P2_Active__13x15_ { get { return Blank(13, 15); } }
        public static Bitmap Compatible_P2_Inactive__13x15_ { get { return Blank(13, 15); } }
        public static Bitmap inactive { get { return Blank(13, 15); } }
        public static Bitmap Log_Alert { get { return Blank(16, 16); } }
        public static Bitmap Log_Error { get { return Blank(16, 16); } }
        public static Bitmap scs_log_info { get { return Blank(16, 16); } }
    }
}
