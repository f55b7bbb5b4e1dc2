/*
 * Displays a code as four pin labels and redraws them whenever the bindable Pin string changes.
 * The constructor maps positions 0–3 to the labels, OnPinChanged calls UpdatePin to fill or clear
 * each label, and SetFocus then shows a cursor on the next empty slot. SetUnFocus hides every
 * cursor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelriZa.Views.Common;
using System.Collections.Generic;

namespace TelriZa.Views.AccountSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CodeView : ContentView
    {
		/// <summary>
		/// Keys 0–3 are each label's position in the code, so the loops can index it directly by i.
		/// </summary>
		private Dictionary<int, PinLabelView> pinViewMap = null;

		public CodeView ()
		{
			InitializeComponent();

			// This must follow InitializeComponent, because the named labels are only assigned
			// there.
			this.pinViewMap = new Dictionary<int, PinLabelView>();
			this.pinViewMap.Add(0, this.PinLabelView1);
			this.pinViewMap.Add(1, this.PinLabelView2);
			this.pinViewMap.Add(2, this.PinLabelView3);
			this.pinViewMap.Add(3, this.PinLabelView4);
		}

		public static BindableProperty PinProperty = 
			BindableProperty.Create(
				"Pin", 
				typeof(string), 
				typeof(CodeView), 
				default(string), 
				propertyChanged: OnPinChanged);

		private static void OnPinChanged(BindableObject bindable, object oldValue, object newValue)
		{
			CodeView codeView = (CodeView)bindable;
			codeView.UpdatePin();
		}

		public string Pin
		{
			get
			{
				return (string)GetValue(PinProperty);
			}
			set
			{
				SetValue(PinProperty, value);
			}
		}

        private void UpdatePin()
		{
			for (int i = 0; i < this.pinViewMap.Count; i++)
			{
				PinLabelView pinLabel = this.pinViewMap[i];
                
				// A null Pin clears all four labels, and characters past the fourth are ignored;
				// for example, "12" fills labels 0 and 1 and blanks labels 2 and 3.
				if (this.Pin != null && i < this.Pin.Length){
					pinLabel.Code = this.Pin[i];
					pinLabel.SetBorder();
				}else{
					pinLabel.Code = ' ';
					pinLabel.ResetBorder();
				}

				// Every cursor is hidden first, so SetFocus leaves at most one visible.
				pinLabel.HideCursor();
			}

			this.SetFocus();
        }

		public void SetFocus(){
			int index = 0;
            
			if (this.Pin != null && this.Pin.Length > 0)
			{
				// The cursor goes to the first unfilled slot: "12" gives index 2, while a full
				// four-character Pin gives index 4, so no cursor is shown.
				index = this.Pin.Length;
			}
            
			if (index < this.pinViewMap.Count)
            {
				PinLabelView pinLabel = this.pinViewMap[index];

				pinLabel.ShowCursor();
			}
		}


		public void SetUnFocus()
		{
			for (int i = 0; i < this.pinViewMap.Count; i++)
			{
				PinLabelView pinLabel = this.pinViewMap[i];

				pinLabel.HideCursor();
			}
		}
    }
}
