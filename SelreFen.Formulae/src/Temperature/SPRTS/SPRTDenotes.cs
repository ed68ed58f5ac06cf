/*
 * Two enums give byte-sized codes for platinum resistance thermometer coefficient forms, low and
 * high range, each ending with None as 0xff.
 */
namespace SelreFen.Formulae.Temperature.SPRTS
{
    /// <summary>
    /// 铂电阻LR型式多级
    /// </summary>
    public enum SPRT_LR_Type
    {
        A4B4 = 0,

        A5B5 = 0x01,
        None = 0xff
    }

    /// <summary>
    /// 铂电阻温度计HR型式多级
    /// </summary>
    public enum SRPT_HR_Type
    {
        A6B6C6DW660_323 = 0,
        A7B7C7 = 1,
        A8B8 = 2,
        A9B9 = 3,
        A10 = 4,
        A11 = 5,
        /// <summary>
        /// A5B5 is 6 here but 1 in the low-range enum, so a code means something only with its own
        /// enum.
        /// </summary>
        A5B5 = 6,
        None = 0xff
    }
}
