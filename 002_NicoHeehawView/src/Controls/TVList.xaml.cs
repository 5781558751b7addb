/*
 * Declares a user control that exposes a list of iEPG items as the ItemSource dependency property.
 * A change to that property goes through a static callback to the owning instance, which calls
 * Refresh.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using NicoHeehaw.Framework;
using NicoHeehaw.Framework.Utility;
using NicoHeehaw.Model.DataModels;

namespace NicoHeehaw.View.Controls
{
    public partial class TVList : UserControl
    {

        public IEnumerable<iEPG> ItemSource
        {
            get { return (IEnumerable<iEPG>)GetValue(ItemSourceProperty); }
            set { SetValue(ItemSourceProperty, value); }
        }

        /// <summary>
        /// The default value is one empty list created once at registration, and WPF shares a
        /// dependency property default across every TVList instance.
        /// </summary>
        public static readonly DependencyProperty ItemSourceProperty = DependencyProperty.Register("ItemSource", typeof(IEnumerable<iEPG>), typeof(TVList), new FrameworkPropertyMetadata(new List<iEPG>() { }, new PropertyChangedCallback(OnPropertyChanged)));
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it casts the owner back to TVList to reach instance
            // members.
            TVList cp = (TVList)d;
            cp.OnChanged(d, e);
        }

        public TVList()
        {
            InitializeComponent();
        }

        public void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only the ItemSource property triggers a refresh, matched by its registered name
            // string.
            if (e.Property.Name == "ItemSource")
            {
                Refresh();
            }
        }

        public void Refresh()
        {

        }
    }
}
