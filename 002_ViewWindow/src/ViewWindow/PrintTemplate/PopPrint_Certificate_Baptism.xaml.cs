/*
 * Shows a baptism certificate as a print preview. The constructor lays a background image under
 * the certificate canvas and blanks its text fields. On load, the canvas is copied into a
 * DataTemplate that a SimpleLink renders into the preview on A4 paper. The copy is taken when the
 * window loads, so field text must be set before then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Printing;

namespace ChurchManager.ViewWindow.PrintTemplate
{
    /// <summary>
    /// PopPrint_Certificate_Baptism.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopPrint_Certificate_Baptism : Window
    {
        public PopPrint_Certificate_Baptism()
        {
            InitializeComponent();

            // 화면 숨김 처리
            grid_ShowCanvas.Visibility = Visibility.Hidden;

            // The path is built from App.StrImageUrl, which Application_Startup sets to the Images
            // folder under the current working directory.
            image_root_Background.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(App.StrImageUrl + @"\Certificate_Baptism.jpg", UriKind.RelativeOrAbsolute));

            // 초기화 화면
            textBlock_Number.Text = "";
            textBlock_Name.Text = "";
            textBlock_Birth_Year.Text = "";
            textBlock_Birth_Month.Text = "";
            textBlock_Birth_Day.Text = "";
            textBlock_Grade_Year.Text = "";
            textBlock_Grade_Month.Text = "";
            textBlock_Grade_Day.Text = "";
            textBlock_Out_Year.Text = "";
            textBlock_Out_Month.Text = "";
            textBlock_Out_Day.Text = "";
            textBlock_Out_Church.Text = "";
            textBlock_Out_Pastor.Text = "";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The second argument, 1, is the detail count, so the template is rendered once.
            SimpleLink link = new SimpleLink(GetElementAsTemplate(canvas_Certificate_Baptism), 1);
            this.documentPreview1.Model = new LinkPreviewModel(link); // Create a document based on the generated template

            link.PaperKind = System.Drawing.Printing.PaperKind.A4;
            link.Margins.Left = 2;
            link.Margins.Right = 2;
            link.Margins.Top = 2;
            link.Margins.Bottom = 2;

            // Paper size and margins are set before this call so the generated document uses them.
            link.CreateDocument(true);
        }

        // DataTemplate에 제고 된 코드
        private DataTemplate GetElementAsTemplate(FrameworkElement element)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // XamlWriter.Save turns the live canvas, with its current values, into markup.
            // Wrapping it in a DataTemplate with the WPF presentation namespace lets XamlReader
            // parse it back as a template.
            builder.AppendFormat("<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">{0}</DataTemplate>", System.Windows.Markup.XamlWriter.Save(element));

            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
                {
                    writer.Write(builder.ToString());
                    writer.Flush();
                    // The stream is rewound after writing; otherwise XamlReader would start at the
                    // end and read nothing.
                    stream.Position = 0;
                    DataTemplate retTemplate = (DataTemplate)System.Windows.Markup.XamlReader.Load(stream);

                    return retTemplate;
                }
            }
        }
    }
}
