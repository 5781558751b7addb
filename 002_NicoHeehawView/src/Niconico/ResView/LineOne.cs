/*
 * LineMulti variant that sets ModeOne to true at construction.
 */
using System.Windows;
using System.Windows.Controls;
namespace NicoHeehaw.View.Niconico.ResView
{
	public class LineOne : LineMulti
	{


		public LineOne(NicoLiveModule n) : base(n)
		{
			ModeOne = true;
		}
	}
}
