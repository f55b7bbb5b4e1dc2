/*
 * Displays a PIN of up to five characters across five label views, one per position. Setting Pin
 * runs OnPinChanged, which rewrites every label and then calls SetFocus to show the cursor at the
 * next empty slot. SetUnFocus hides every cursor.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using TelriZa.Views.Common;

namespace TelriZa.Views
{
    public partial class PinView : ContentView
    {
        Dictionary<int, PinLabelView> pinViewMap;

        public PinView()
        {
            InitializeComponent();

            this.pinViewMap = new Dictionary<int, PinLabelView>();

            // Keys must run from 0 to Count-1 with no gaps, because UpdatePin and SetFocus index
            // the map directly.
            this.pinViewMap.Add(0, PinLabelView1);
            this.pinViewMap.Add(1, PinLabelView2);
            this.pinViewMap.Add(2, PinLabelView3);
            this.pinViewMap.Add(3, PinLabelView4);
            this.pinViewMap.Add(4, PinLabelView5);
        }

        static void OnPinChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (PinView)bindable;
            view.UpdatePin();
        }

        public static BindableProperty PinProperty =
            BindableProperty.Create("Pin", typeof(string), typeof(PinView), null, BindingMode.OneWay, null, OnPinChanged);

        public string Pin
        {
            set { SetValue(PinProperty, value); }
            get { return (string)GetValue(PinProperty); }
        }

        void UpdatePin()
        {
            for (int i = 0; i < pinViewMap.Count; i++)
            {
                var item = pinViewMap[i];
                // Characters beyond the fifth are ignored, and a null or shorter Pin blanks the
                // remaining slots.
                if (this.Pin != null && i < this.Pin.Length)
                {
                    item.Code = Pin[i];
                    item.SetBorder();
                }
                else
                {
                    item.Code = ' ';
                    item.ResetBorder();
                }
                // Every cursor is hidden first so that SetFocus leaves at most one shown.
                item.HideCursor();
            }
            SetFocus();
        }

        public void SetFocus()
        {
            var index = 0;
            if (this.Pin != null && this.Pin.Length > 0)
            {
                // For example, Pin "123" puts the cursor on index 3, the fourth label.
                index = this.Pin.Length;
            }
            // A Pin of five or more characters gives an index of at least 5, so no cursor is
            // shown.
            if (index < pinViewMap.Count)
            {
                pinViewMap[index].ShowCursor();
            }
        }

        public void SetUnFocus()
        {
            for (int i = 0; i < pinViewMap.Count; i++)
            {
                pinViewMap[i].HideCursor();
            }
        }
    }
}
