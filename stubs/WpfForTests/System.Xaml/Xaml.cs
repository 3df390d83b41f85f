// 대역(stand-in): WPF System.Xaml, 테스트 프로세스 전용 (PresentationFramework 대역과 같은 까닭).
// XAML 로 만든 창(MainFrameWindow)이 구현하는 인터페이스만 있다. 테스트는 창을 만들지 않으므로 아무도 부르지 않는다.
namespace System.Windows.Markup
{
    public interface IComponentConnector
    {
        void Connect(int connectionId, object target);
        void InitializeComponent();
    }
}
