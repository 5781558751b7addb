/*
 * Tab header for the programme list with no loading of its own; it only sets fixed header values.
 */
using NicoHeehaw.Framework;
using System.Windows.Media;
using NicoHeehaw.Framework.Utility;

namespace NicoHeehaw.ViewModel.Main
{
    /// <summary>
    /// Tab for the programme list; Select, UnSelect and Refresh have no effect.
    /// </summary>
    public class TVListTabPart : TabPart
    {
        /// <summary>
        /// Starts unselected, unlike ChTabPart, with its close button hidden.
        /// </summary>
        public TVListTabPart() 
            : base()
        {
            this.Title = "番組表";
            this.Enabled = true;
            this.Selected = false;
            this.ForeColor = new SolidColorBrush(Colors.Black);
            this.CloseVisible = System.Windows.Visibility.Hidden;
            
        }

        public override void Select()
        {
        }

        public override void UnSelect()
        {
        }

        public override void Refresh()
        {
        }

        
    }
}
