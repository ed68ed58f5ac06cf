namespace LANTAFEN.Windows.Forms.Keyboard
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Symbol layout, laid out as the numeric one: ten keys in row 1, nine in row 2, seven and
    /// backspace in row 3, space and enter in row 4. The row-3 function key goes back to the
    /// numeric layout, row 4 to the letters (and the language key with language switching).
    /// </summary>
    public class ucSymbolKeyPanel : ucKeyPanel
    {
        private const string Row1 = "[]{}#%^~|\\";
        private const string Row2 = "<>$&@;`€£";
        private const string Row3 = "¥§±µ²³·";

        public ucSymbolKeyPanel(bool isSupportCH, bool isChinese, Image normal, Image active, Image disable)
            : base(isSupportCH, isChinese, normal, active, disable)
        {
            InitialPanelKeys();
        }

        protected override void InitialPanelKeys()
        {
            KeyButtons = new Dictionary<int, List<ucKeyButton>>();
            KeyButtons.Add(1, Keys(Row1, 0, 0, ALPHAKEYBTN_WIDTH));
            KeyButtons.Add(2, Keys(Row2, 0, ALPHAKEYBTN_HEIGHT, ALPHAKEYBTN_WIDTH2));
            KeyButtons.Add(3, Keys(Row3, FUNCBTN_WIDTH, ALPHAKEYBTN_HEIGHT * 2, ALPHAKEYBTN_WIDTH));
            KeyButtons[3].Add(new ucKeyButton(ucKeyType.BackgroundFunction, '\b', new Rectangle(986, 240, FUNCBTN_WIDTH, 120)));
            KeyButtons[3].Insert(0, NumericKey());
            KeyButtons.Add(4, new List<ucKeyButton>
            {
                new ucKeyButton(ucKeyType.BackgroundFunction, ' ', new Rectangle(BIGFUNCBTN_WIDTH, 360, SPACE_WIDTH, 120)),
                new ucKeyButton(ucKeyType.BackgroundFunction, '\r', new Rectangle(812, 360, BIGFUNCBTN_WIDTH, 120))
            });
            if (IsSupportLanguageChange)
            {
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)KeyChar.ENKc, new Rectangle(BIGFUNCBTN_WIDTH, 120, FUNCBTN_WIDTH, 120),
                                                        new Rectangle(0, 360, FUNCBTN_WIDTH, 120)));
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)KeyChar.CNKc, new Rectangle(870, 0, FUNCBTN_WIDTH, 120),
                                                        new Rectangle(FUNCBTN_WIDTH, 360, FUNCBTN_WIDTH, 120)));
            }
            else
            {
                KeyButtons[4].Insert(0, new ucKeyButton(ucKeyType.Function, (char)KeyChar.ENKc, new Rectangle(0, 120, BIGFUNCBTN_WIDTH, 120),
                                                        new Rectangle(0, 360, BIGFUNCBTN_WIDTH, 120)));
            }
        }

        public override void RefreshPanelKey(bool isChineseInput)
        {
            IsChineseInput = isChineseInput;
            KeyButtons[3].RemoveAt(0);
            KeyButtons[3].Insert(0, NumericKey());
        }

        private static ucKeyButton NumericKey()
        {
            return new ucKeyButton(ucKeyType.Function, (char)KeyChar.NumKc, new Rectangle(696, 120, FUNCBTN_WIDTH, 120),
                                   new Rectangle(0, 240, FUNCBTN_WIDTH, 120));
        }

        private static List<ucKeyButton> Keys(string chars, int left, int top, int width)
        {
            List<ucKeyButton> row = new List<ucKeyButton>();
            for (int i = 0; i < chars.Length; i++)
                row.Add(new ucKeyButton(ucKeyType.Alpha, chars[i], new Rectangle(left + width * i, top, width, ALPHAKEYBTN_HEIGHT)));
            return row;
        }
    }
}
