using TelriZa.Helpers.Log;
using TelriZa.LocalizedResource;
using TelriZa.ViewModels.Pdf;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TelriZa.Views.Settings
{
    /// <summary>
    /// 締結報告書PDFプレビュー用 ContentPage
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfViewPage : ContentPage
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="viewModel">ビューモデル</param>
        public PdfViewPage(PdfViewPageViewModel viewModel)
        {
            InitializeComponent();

            // Pageレベルで設定
            On<iOS>().SetUseSafeArea(true);
            BindingContext = viewModel;

            //呼び出し元のNavigationストアを使用する
            //閉じる処理を行う為
            viewModel.Navigation = Navigation;
            //非同期処理ではなく、ContentPageのコンストラクター内にViewModelの呼び出し処理を行う
            //締結報告書 の生成
            PdfGeneration(viewModel);
        }
        #endregion
    }
}
