// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 용지 종류 목록 막대 항목: 코드는 XAML 태그 말고는 건드리지 않는 자리표시다.
namespace DevExpress.Xpf.RichEdit.UI
{
    public class PaperKindBarListItem : DevExpress.Xpf.Bars.BarItem { }
}
