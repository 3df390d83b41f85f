// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 리본: 코드는 XAML 태그 말고는 건드리지 않으므로 자리표시로 두고, DXRibbonWindow 는 WPF Window 그대로다.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : Window { }

    [ContentProperty("Categories")]
    public class RibbonControl : Control
    {
        public Collection<RibbonDefaultPageCategory> Categories { get; } = new Collection<RibbonDefaultPageCategory>();
    }

    [ContentProperty("Pages")]
    public class RibbonDefaultPageCategory : FrameworkContentElement
    {
        public Collection<RibbonPage> Pages { get; } = new Collection<RibbonPage>();
    }

    [ContentProperty("Groups")]
    public class RibbonPage : FrameworkContentElement
    {
        public string Caption { get; set; }
        public Collection<RibbonPageGroup> Groups { get; } = new Collection<RibbonPageGroup>();
    }

    [ContentProperty("ItemLinks")]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public Collection<BarItemLink> ItemLinks { get; } = new Collection<BarItemLink>();
    }
}
