// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 막대(bar) 항목: 코드는 XAML 태그와 x:Name, BarItemName 말고는 건드리지 않으므로 아무 일도 하지 않는 자리표시로 둔다.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>항목 목록(Items)을 들고, 내용(Child) 하나를 보여 준다.</summary>
    public class BarManager : Decorator
    {
        public Collection<BarItem> Items { get; } = new Collection<BarItem>();
    }

    /// <summary>
    /// These items have no Content or ItemClick event, unlike DevExpress bar items.
    /// </summary>
    public abstract class BarItem : FrameworkContentElement { }
    public class BarButtonItem : BarItem { }
    public class BarCheckItem : BarButtonItem { }
    public class BarEditItem : BarItem { }

    [ContentProperty("ItemLinks")]
    public class BarSubItem : BarItem
    {
        public Collection<BarItemLink> ItemLinks { get; } = new Collection<BarItemLink>();
    }

    /// <summary>BarManager.Items 의 항목을 이름(BarItemName)으로 가리킨다.</summary>
    public abstract class BarItemLink : FrameworkContentElement
    {
        public string BarItemName { get; set; }
    }
    public class BarButtonItemLink : BarItemLink { }
    public class BarCheckItemLink : BarButtonItemLink { }
    public class BarListItemLink : BarItemLink { }
    public class BarSubItemLink : BarItemLink { }
}

namespace DevExpress.Xpf.Office.UI
{
    public class BarSplitButtonColorEditItem : DevExpress.Xpf.Bars.BarEditItem { }
}
