/*
 * Option bits for the picker init structure; ADPicker sets only the DC-check skip bit.
 */
namespace ActiveDirectory.ObjectBrowser
{
    public class DSOP_INIT_INFO_FLAGS
    {
        public const uint DSOP_FLAG_MULTISELECT = 0x00000001;
        public const uint DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK = 0x00000002;
    }
}
