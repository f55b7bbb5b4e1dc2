/*
 * Shows a string as a row of seven character cells, one per PinLabelView, and marks the cell where
 * the next character would go with a cursor. Setting LeaseID triggers OnLeaseIDChanged, which
 * calls UpdateLeaseID to refill every cell and then SetFocus to place the cursor, while SetUnFocus
 * hides the cursor in all cells. The cell map built in the constructor is the shared state all
 * three methods index by position.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    public partial class LeaseIDView : ContentView
    {
        public static BindableProperty LeaseIDProperty =
            BindableProperty.Create(nameof(LeaseID), typeof(string), typeof(LeaseIDView), default(string),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnLeaseIDChanged);

        static void OnLeaseIDChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((LeaseIDView)bindable).UpdateLeaseID();
        }

        public string LeaseID
        {
            get { return (string)GetValue(LeaseIDProperty); }
            set { SetValue(LeaseIDProperty, value); }
        }

        /// <summary>
        /// Keys 0 to 6 map to the cells from left to right, and the loops below depend on the keys
        /// running without gaps from 0.
        /// </summary>
        private Dictionary<int, PinLabelView> leaseIDViewMap;

        public LeaseIDView()
        {
            this.InitializeComponent();
            leaseIDViewMap = new Dictionary<int, PinLabelView>();
            leaseIDViewMap.Add(0, PinLabelView1);
            leaseIDViewMap.Add(1, PinLabelView2);
            leaseIDViewMap.Add(2, PinLabelView3);
            leaseIDViewMap.Add(3, PinLabelView4);
            leaseIDViewMap.Add(4, PinLabelView5);
            leaseIDViewMap.Add(5, PinLabelView6);
            leaseIDViewMap.Add(6, PinLabelView7);
        }
        private void UpdateLeaseID()
        {
            // A null value is treated as empty, so all seven cells are blanked and lose their
            // border.
            string leaseID = LeaseID ?? string.Empty;
            int len = leaseID.Length;
            for (int i = 0; i < leaseIDViewMap.Count; i++)
            {
                PinLabelView pinLabelView = leaseIDViewMap[i];
                string text = leaseID.ToUpper();
                // Characters past the seventh are never shown; for example, "ab12" fills cells 0
                // to 3 with "AB12" and blanks cells 4 to 6.
                if (i < len)
                {
                    pinLabelView.Code = text[i];
                    pinLabelView.SetBorder();
                }
                else
                {
                    pinLabelView.Code = ' ';
                    pinLabelView.ResetBorder();
                }
                // Every cursor is hidden first, so the SetFocus call that follows leaves at most
                // one cursor visible.
                pinLabelView.HideCursor();
            }
            SetFocus();
        }

        public void SetFocus()
        {
            int len = 0;
            if (LeaseID != null && LeaseID.Length > 0)
            {
                len = LeaseID.Length;
            }

            // With seven or more characters no cell gets the cursor; with "AB" the cursor goes to
            // cell 2.
            if (len < leaseIDViewMap.Count)
            {
                leaseIDViewMap[len].ShowCursor();
            }
        }

        public void SetUnFocus()
        {
            for (int i = 0; i < leaseIDViewMap.Count; i++)
            {
                leaseIDViewMap[i].HideCursor();
            }
        }
    }
}
