// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 도킹: 코드는 DocumentPanel 의 Content 와 Visibility 만 바꾼다. 그룹은 패널을 한 자리에 겹쳐 놓아
// 보이는 패널이 영역을 다 채운다.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Decorator
    {
        public LayoutGroup LayoutRoot
        {
            get { return (LayoutGroup)Child; }
            set { Child = value; }
        }
    }

    /// <summary>자식 항목(Items)을 Grid 한 칸에 겹쳐 놓는다.</summary>
    public class LayoutGroup : ItemsControl
    {
        public LayoutGroup()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(System.Windows.Controls.Grid)));
        }
    }

    public class DocumentGroup : LayoutGroup { }

    public class DocumentPanel : ContentControl
    {
        /// <summary>제목 줄 표시 여부 (이 프로젝트는 제목을 주지 않으므로 보일 것이 없다).</summary>
        public bool ShowCaption { get; set; } = true;
    }
}
