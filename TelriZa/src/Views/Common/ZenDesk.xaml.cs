/*
 * Builds a page whose only content is a WebView rendering inline HTML that loads jQuery and a
 * Zendesk widget snippet, hides the widget on load, then toggles and shows it ten seconds later.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZenDesk : ContentPage
    {
        public ZenDesk()
        {
            // This runs before Content is set, so whatever the XAML declares is built first and
            // then replaced below.
            InitializeComponent();

            var web = new WebView();
            // The inline script calls zE hide in window.onload, then after a 10000 ms timer calls
            // toggle and show, so the widget reappears about ten seconds after loading.
            web.Source = new HtmlWebViewSource
            {
                Html = @"<html>
                            <head>            
                            <script src='https://code.jquery.com/jquery-3.5.1.min.js' type='text/javascript'></script>
                            <script id=""ze-snippet"" src=""https://static.zdassets.com/ekr/snippet.js?key=YOUR_ZENDESK_KEY""> </script>
                            
                            </head>
                            <body>  
                                 <script>  
                                    let a = 0;
                                    window.onload = () => {
                                            zE('webWidget', 'hide');
                                         setTimeout(() => {
                                            zE('webWidget', 'toggle');
                                            zE('webWidget', 'show');
                                        }, 10000)
                                    }
                                </script>
                            </body>
                            </html>"
            };

            // This assignment replaces any XAML-declared content with the WebView.
            Content = web;
        }
    }
}
