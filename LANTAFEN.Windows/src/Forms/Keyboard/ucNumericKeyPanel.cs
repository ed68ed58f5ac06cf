/*
 * Builds the key layout of an on-screen number and symbol keyboard on top of ucKeyPanel. The
 * layout is four rows of ucKeyButton stored in KeyButtons under keys 1 to 4, and each key gets its
 * character and a pixel rectangle. The constructor fills the rows through InitialPanelKeys after
 * the base constructor has run. Function keys are inserted at the front of rows 3 and 4 once the
 * table is built, so they sit at index 0. RefreshPanelKey depends on this when it replaces the
 * first key of row 3 after the input-language flag changes.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LANTAFEN.Windows.Forms.Keyboard
{
    public class ucNumericKeyPanel : ucKeyPanel
    {
        public ucNumericKeyPanel(bool isSupportCH, bool isChinese, Image normal, Image active, Image disable)
            : base(isSupportCH, isChinese, normal, active, disable)
        {
            // The layout is built after base construction, so the IsSupportLanguageChange check
            // inside InitialPanelKeys reads whatever the base constructor has already set.
            InitialPanelKeys();
        }

        protected override void InitialPanelKeys()
        {
            // Rows are 120 pixels tall and stacked at y = 0, 120, 240 and 360. Row 1 has ten
            // 116-wide keys, which span up to x = 1160. Row 2 has nine 129-wide keys, which end at
            // 1161. Row 3 starts at x = 174, which leaves room for the function key inserted
            // below.
            KeyButtons = new Dictionary<int, List<ucKeyButton>>
            {
                { 1, new List<ucKeyButton>{ 
                            new ucKeyButton(ucKeyType.Alpha, '1', new Rectangle(0, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '2', new Rectangle(116, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '3',  new Rectangle(232, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '4', new Rectangle(BIGFUNCBTN_WIDTH, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '5', new Rectangle(SPACE_WIDTH, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '6', new Rectangle(580, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '7', new Rectangle(696, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '8', new Rectangle(812, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '9', new Rectangle(928, 0, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '0', new Rectangle(1044, 0, 116, 120)) 
                        } }, 
                { 2, new List<ucKeyButton> {
                            new ucKeyButton(ucKeyType.Alpha, '-', new Rectangle(0, 120, 129, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '+', new Rectangle(129, 120, 129, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '*',  new Rectangle(258, 120, 129, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '/', new Rectangle(387, 120, 129, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, '(', new Rectangle(516, 120, 129, 120)),
                            new ucKeyButton(ucKeyType.Alpha, ')', new Rectangle(645, 120, 129, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '=',  new Rectangle(774, 120, 129, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '\"', new Rectangle(903, 120, 129, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '\'', new Rectangle(1032, 120, 129, 120))
                        } }, 
                { 3, new List<ucKeyButton> {
                            new ucKeyButton(ucKeyType.Alpha, '°', new Rectangle(174, 240, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, ':', new Rectangle(290, 240, 116, 120)), 
                            new ucKeyButton(ucKeyType.Alpha, ',',  new Rectangle(406, 240, 116, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '?', new Rectangle(522, 240, 116, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '!', new Rectangle(638, 240, 116, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '.',  new Rectangle(754, 240, 116, 120)),
                            new ucKeyButton(ucKeyType.Alpha, '_', new Rectangle(870, 240, 116, 120)),
                            new ucKeyButton(ucKeyType.BackgroundFunction, '\b', new Rectangle(986, 240, 174, 120))
                        } }, 
                { 4, new List<ucKeyButton> {
                            new ucKeyButton(ucKeyType.BackgroundFunction, ' ', new Rectangle(BIGFUNCBTN_WIDTH, 360,  SPACE_WIDTH, 120)), 
                            new ucKeyButton(ucKeyType.BackgroundFunction, '\r', new Rectangle(812, 360, BIGFUNCBTN_WIDTH, 120))
                  }
                }
            };

            // 特殊功能按键
            KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)0x14, new Rectangle(522,120, 174, 120), 
                                                        new Rectangle(0, 240, 174, 120)));
            // With language switching, row 4 gets two 174-wide function keys. Without it, a single
            // function key BIGFUNCBTN_WIDTH wide takes the left slot.
            if (IsSupportLanguageChange)
            {
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)0x12, new Rectangle(BIGFUNCBTN_WIDTH, 120, 174, 120),
                                                        new Rectangle(0, 360, 174, 120)));
                // This insert also goes to index 0, so it ends up before the 0x12 key. Row 4 then
                // reads 0x11, 0x12, space, enter, and the second rectangles are (174,360) for 0x11
                // and (0,360) for 0x12.
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)0x11, new Rectangle(870, 0, 174, 120), 
                                                        new Rectangle(174, 360, 174, 120)));
            }
            else
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)0x12, new Rectangle(0, 120, BIGFUNCBTN_WIDTH, 120),
                                                        new Rectangle(0, 360, BIGFUNCBTN_WIDTH, 120)));
        }

        /// <summary>
        /// Stores the new input-language flag, then replaces the key at index 0 of row 3 with a
        /// fresh 0x14 function key that has the same two rectangles. This depends on
        /// InitialPanelKeys having put that key at index 0. If row 3 were empty, RemoveAt would
        /// throw.
        /// </summary>
        public override void RefreshPanelKey(bool isChineseInput)
        {
            IsChineseInput = isChineseInput;

            KeyButtons[3].RemoveAt(0);

            KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, (char)0x14, new Rectangle(522, 120, 174, 120), 
                                                        new Rectangle(0, 240, 174, 120)));
        }

    }
}
