/*
 * Shows a title above a collapsible body whose open state is the bindable IsOpen property. Any
 * change to IsOpen, from a binding or from TitleTapped, runs IsOpenChanged, which moves the view
 * to the "Open" or "Closed" visual state and starts the matching animation. Open and Close are not
 * awaited by their callers, so quick toggles can overlap their animations.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using TelriZa.Resources;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ContentProperty(nameof(AccordionContentView))]
    public partial class EPAccordianView : ContentView
    {

        #region Static

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(propertyName: "Title",
                                    returnType: typeof(string),
                                    declaringType: typeof(EPAccordianView),
                                    defaultValue: null);

        /// <summary>
        /// Content written inside the element in XAML is assigned here, because the class names
        /// this property as its ContentProperty.
        /// </summary>
        public static readonly BindableProperty AccordionContentViewProperty =
            BindableProperty.Create(propertyName: "AccordionContentView",
                                    returnType: typeof(View),
                                    declaringType: typeof(EPAccordianView),
                                    defaultValue: null);

        /// <summary>
        /// IsOpenChanged runs only when the stored value actually changes.
        /// </summary>
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(propertyName: "IsOpen",
                                    returnType: typeof(bool),
                                    declaringType: typeof(EPAccordianView),
                                    defaultValue: false,
                                    propertyChanged: IsOpenChanged);


        #endregion


        #region Lifecycle

        public EPAccordianView()
        {
            InitializeComponent();

            // IsOpen already defaults to false, so the assignment below fires no handler; calling
            // Close directly is what hides the body at construction.
            Close();
            IsOpen = false;
            SizeChanged += OnSizeChanged;
        }

        private void OnSizeChanged(Object sender, EventArgs e)
        {
        }

        #endregion

        #region Public Properties

        public string Title
        {
            set { SetValue(TitleProperty, value); }
            get { return (string)GetValue(TitleProperty); }
        }

        public View AccordionContentView
        {
            set { SetValue(AccordionContentViewProperty, value); }
            get { return (View)GetValue(AccordionContentViewProperty); }
        }

        public bool IsOpen
        {
            set { SetValue(IsOpenProperty, value); }
            get { return (bool)GetValue(IsOpenProperty); }
        }

        #endregion

        #region Methods

        // Property changed handler
        static void IsOpenChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            if (bindable != null && newValue != null)
            {
                EPAccordianView accordion = (EPAccordianView)bindable;

                // By the time the handler runs, the property already holds newValue.
                if (!accordion.IsOpen)
                {
                    VisualStateManager.GoToState(accordion, "Closed");
                    accordion.Close();
                }
                else
                {
                    VisualStateManager.GoToState(accordion, "Open");
                    accordion.Open();
                }
            }
        }

        async void Close()
        {
            // The rotation and the 50 ms fade to opacity 0 run together, and the body is hidden
            // only after both finish, so the fade-out is seen.
            await Task.WhenAll(ImageIndicator.RotateTo(0), 
                               AccordianContent.FadeTo(0, 50));
            AccordianContent.IsVisible = false;
        }

        async void Open()
        {
            // The body is made visible first, or the fade from 0 to 1 would not show.
            AccordianContent.IsVisible = true;
            await Task.WhenAll(ImageIndicator.RotateTo(90), 
                               AccordianContent.FadeTo(1, 50, Easing.SinIn));
        }

        void TitleTapped(Object sender, EventArgs e)
        {
            // Toggling the property, not calling Open or Close, keeps bindings and visual state in
            // step through IsOpenChanged.
            IsOpen = !IsOpen;
        }

        #endregion


    }
}
