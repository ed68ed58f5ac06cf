/*
 * Builds the uppercase on-screen keyboard layout as a dictionary of four rows of ucKeyButton
 * objects, each placed by a rectangle computed from the base class's key-size constants. The
 * constructor fills the layout after the base constructor has received the language flags. The
 * layout then adds one or two function keys to the front of rows 3 and 4, depending on
 * IsSupportLanguageChange and IsChineseInput. RefreshPanelKey later swaps only the first key of
 * row 3, so it depends on this layout keeping that key at index 0.
 */
namespace LANTAFEN.Windows.Forms.Keyboard
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class ucUppercaseKeyPanel : ucKeyPanel
    {
        public ucUppercaseKeyPanel(bool isSupportCH, bool isChinese, Image normal, Image active, Image disable)
            : base(isSupportCH, isChinese, normal, active, disable)
        {
            // Runs after the base constructor has received isSupportCH and isChinese;
            // InitialPanelKeys reads IsSupportLanguageChange and IsChineseInput, and
            // RefreshPanelKey needs the rows created here to exist.
            InitialPanelKeys();
        }

        protected override void InitialPanelKeys()
        {
            // Keys 1 to 4 are row numbers counted from the top, and each row's y is (key − 1) ×
            // ALPHAKEYBTN_HEIGHT; later code reaches rows 3 and 4 through these keys.
            Dictionary<int, List<ucKeyButton>> dic = new Dictionary<int, List<ucKeyButton>>();

            // Ten keys of equal width placed edge to edge, so the key at position n starts at n ×
            // ALPHAKEYBTN_WIDTH; with a width of 50, 'P' spans 450 to 500.
            dic.Add(1, new List<ucKeyButton>()
            {
                new ucKeyButton(ucKeyType.Alpha,'Q',new Rectangle(0,0,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'W',new Rectangle(ALPHAKEYBTN_WIDTH, 0 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'E',new Rectangle(ALPHAKEYBTN_WIDTH * 2, 0,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'R',new Rectangle(ALPHAKEYBTN_WIDTH * 3, 0 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'T',new Rectangle(ALPHAKEYBTN_WIDTH * 4, 0,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'Y',new Rectangle(ALPHAKEYBTN_WIDTH * 5, 0 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'U',new Rectangle(ALPHAKEYBTN_WIDTH * 6, 0,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'I',new Rectangle(ALPHAKEYBTN_WIDTH * 7, 0 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'O',new Rectangle(ALPHAKEYBTN_WIDTH * 8, 0,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'P',new Rectangle(ALPHAKEYBTN_WIDTH *9, 0,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
            });
            // ALPHAKEYBTN_WIDTH2 is used for both key width and step, so these nine keys stay
            // contiguous whatever that width is relative to row 1.
            dic.Add(2, new List<ucKeyButton>()
            {
                new ucKeyButton(ucKeyType.Alpha,'A',new Rectangle(0,ALPHAKEYBTN_HEIGHT,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'S',new Rectangle(ALPHAKEYBTN_WIDTH2, ALPHAKEYBTN_HEIGHT ,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'D',new Rectangle(ALPHAKEYBTN_WIDTH2 * 2, ALPHAKEYBTN_HEIGHT,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'F',new Rectangle(ALPHAKEYBTN_WIDTH2 * 3, ALPHAKEYBTN_HEIGHT ,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'G',new Rectangle(ALPHAKEYBTN_WIDTH2 * 4, ALPHAKEYBTN_HEIGHT,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'H',new Rectangle(ALPHAKEYBTN_WIDTH2 * 5, ALPHAKEYBTN_HEIGHT ,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'J',new Rectangle(ALPHAKEYBTN_WIDTH2 * 6, ALPHAKEYBTN_HEIGHT,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'K',new Rectangle(ALPHAKEYBTN_WIDTH2 * 7, ALPHAKEYBTN_HEIGHT ,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'L',new Rectangle(ALPHAKEYBTN_WIDTH2 *8, ALPHAKEYBTN_HEIGHT,ALPHAKEYBTN_WIDTH2,ALPHAKEYBTN_HEIGHT)),
            });
            // The row starts at 1.5 key widths, leaving room at x 0 for the function key inserted
            // below. Multiplying before dividing truncates only once, so with a width of 45 'Z'
            // starts at 135 / 2 = 67. With a width of 50 the row runs from 75 to the backspace key
            // ending at 425 + 75 = 500, the same right edge as row 1.
            dic.Add(3, new List<ucKeyButton>()
            {

                new ucKeyButton(ucKeyType.Alpha,'Z',new Rectangle(ALPHAKEYBTN_WIDTH*3/2,ALPHAKEYBTN_HEIGHT*2,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'X',new Rectangle(ALPHAKEYBTN_WIDTH*5/2, ALPHAKEYBTN_HEIGHT*2 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'C',new Rectangle(ALPHAKEYBTN_WIDTH*7/2, ALPHAKEYBTN_HEIGHT*2,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'V',new Rectangle(ALPHAKEYBTN_WIDTH*9/2, ALPHAKEYBTN_HEIGHT*2 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'B',new Rectangle(ALPHAKEYBTN_WIDTH*11/2, ALPHAKEYBTN_HEIGHT*2,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'N',new Rectangle(ALPHAKEYBTN_WIDTH*13/2, ALPHAKEYBTN_HEIGHT*2 ,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.Alpha,'M',new Rectangle(ALPHAKEYBTN_WIDTH*15/2, ALPHAKEYBTN_HEIGHT*2,ALPHAKEYBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.BackgroundFunction,'\b', new Rectangle(ALPHAKEYBTN_WIDTH*17/2,ALPHAKEYBTN_HEIGHT*2, ALPHAKEYBTN_WIDTH*3/2,ALPHAKEYBTN_HEIGHT)),

            });
            // The space key starts at BIGFUNCBTN_WIDTH and the return key at seven key widths; the
            // gap left of the space key is filled by the function keys inserted below.
            dic.Add(4, new List<ucKeyButton>()
            {
                new ucKeyButton(ucKeyType.BackgroundFunction,' ',new Rectangle(BIGFUNCBTN_WIDTH,ALPHAKEYBTN_HEIGHT*3,SPACE_WIDTH,ALPHAKEYBTN_HEIGHT)),
                new ucKeyButton(ucKeyType.BackgroundFunction,'\r', new Rectangle(ALPHAKEYBTN_WIDTH*7, ALPHAKEYBTN_HEIGHT*3,BIGFUNCBTN_WIDTH,ALPHAKEYBTN_HEIGHT)),    
            });
            // Must be assigned before the inserts below, because they reach rows through
            // KeyButtons just as RefreshPanelKey does.
            KeyButtons = dic;

            //Add State informstion keys(Uppercase、Lowercase、Chinese、English)
            if (IsSupportLanguageChange)
            {
                // The row-3 function key differs by input mode only in its character and in the y
                // of its first rectangle (0 for Chinese input, one key height otherwise). Its
                // second rectangle, at (0, 2 × height) and 1.5 widths wide, fills the space left
                // before 'Z'.
                if (IsChineseInput)
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u0007', new Rectangle(
                       ALPHAKEYBTN_WIDTH * 6, 0, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                       new Rectangle(0, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));
                }
                else
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u000F', new Rectangle(
                      ALPHAKEYBTN_WIDTH * 6, ALPHAKEYBTN_HEIGHT, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                      new Rectangle(0, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));
                }

                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, '\u0011', new Rectangle(
                   ALPHAKEYBTN_WIDTH * 15 / 2, 0, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                   new Rectangle(ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT * 3, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));

                // Its second rectangle starts at x 0 and the previous key's at 1.5 widths, so the
                // two 1.5-width keys sit side by side at the start of row 4.
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, '\u0010', new Rectangle(
                  BIGFUNCBTN_WIDTH, 0, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                  new Rectangle(0, ALPHAKEYBTN_HEIGHT * 3, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));
            }
            else
            {
                // Without language switching, row 3 receives the key used for non-Chinese input
                // whatever IsChineseInput is.
                KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u000F', new Rectangle(
                       ALPHAKEYBTN_WIDTH * 6, ALPHAKEYBTN_HEIGHT, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                       new Rectangle(0, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));

                // A single key BIGFUNCBTN_WIDTH wide takes the start of row 4, ending exactly
                // where the space key begins.
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, '\u0010', new Rectangle(
                        0,0, BIGFUNCBTN_WIDTH, ALPHAKEYBTN_HEIGHT),
                        new Rectangle(0, ALPHAKEYBTN_HEIGHT * 3, BIGFUNCBTN_WIDTH, ALPHAKEYBTN_HEIGHT)));
            }
        }

        /// <summary>
        /// Stores the new flag and rebuilds just the row-3 function key in place by removing index
        /// 0 and inserting the replacement there; row 4 and every letter key keep their instances.
        /// It relies on InitialPanelKeys having run: a missing row 3 throws KeyNotFoundException
        /// and an empty row throws ArgumentOutOfRangeException.
        /// </summary>
        public override void RefreshPanelKey(bool isChineseInput)
        {
            IsChineseInput = isChineseInput;
            if (IsSupportLanguageChange)
            {
                KeyButtons[3].RemoveAt(0);
                if (IsChineseInput)
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u0007', new Rectangle(
                       ALPHAKEYBTN_WIDTH * 6, 0, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                       new Rectangle(0, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));
                }
                else
                {
                    KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u000F', new Rectangle(
                        ALPHAKEYBTN_WIDTH * 6, ALPHAKEYBTN_HEIGHT, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                      new Rectangle(0, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));
                }
            }
            else
            {
                // The replacement is the same non-Chinese key as before, so the new flag value
                // does not change this layout.
                KeyButtons[3].RemoveAt(0);
                KeyButtons[3].Insert(0, new ucKeyButton(ucKeyType.Function, '\u000F', new Rectangle(
                       ALPHAKEYBTN_WIDTH * 6, ALPHAKEYBTN_HEIGHT, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT),
                       new Rectangle(0, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH * 3 / 2, ALPHAKEYBTN_HEIGHT)));
            }
        }
    }
}
