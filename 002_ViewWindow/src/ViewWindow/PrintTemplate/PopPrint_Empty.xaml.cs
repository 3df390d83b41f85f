/*
 * Shows a print preview with one detail area for each day name of the current culture, such as
 * seven. Each area uses the "dayNameTemplate" resource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Printing;
using System.Globalization;

namespace ChurchManager.ViewWindow.PrintTemplate
{
    public partial class PopPrint_Empty : Window
    {
        string[] strList;
        public PopPrint_Empty()
        {
            InitializeComponent();
            this.strList = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;

            SimpleLink link = new SimpleLink();
            link.DetailTemplate = (DataTemplate)Resources["dayNameTemplate"];
            link.DetailCount = this.strList.Length;
            this.documentPreview1.Model = new LinkPreviewModel(link);
            // The handler is attached before CreateDocument, which raises it for each detail and
            // sets every area's data to an empty string.
            link.CreateDetail += new EventHandler<CreateAreaEventArgs>(link_CreateDetail);
            link.CreateDocument(true);
        }

        private void link_CreateDetail(object sender, CreateAreaEventArgs e)
        {
            e.Data = "";
        }

    }
}
