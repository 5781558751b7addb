/*
 * Lists four unit kinds, numbered 0 to 3, for input values.
 */
using System.Windows.Controls;

namespace NicoHeehaw.View.Controls
{
    public enum InputCommonType
    {
        秒 = 0,
        ミリ秒 = 1,
        パーセント = 2,
        文字 = 3
    }
}
